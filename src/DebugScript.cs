/*
 * Draws an IMGUI debug overlay: a top bar of time, speed and FPS values, plus a menu that switches
 * between panels. On every GUI pass OnGUI compares the section string with each panel name and
 * calls the matching show method. Buttons inside the panels reassign section, so navigating the
 * overlay is only a matter of setting that string. The panels inspect future and past events,
 * story controllers, game variables, cameras, sounds, achievements and a karma log. Update
 * averages the FPS and, in debug mode, toggles the overlay with K. collectData and setData save
 * and restore the karma log.
 */
using UnityEngine;
using System.Collections;

[System.Serializable] public class  DebugScript:MonoBehaviour {
	public bool showGUI = true;
	/// <summary>
	/// Name of the panel to show; empty means the main menu. Matching is by exact string, so a
	/// value with no matching branch shows only the top bar.
	/// </summary>
	private string section = string.Empty;
	/// <summary>
	/// Event picked in either queue panel. showEvent lists it and edits it in place.
	/// </summary>
	private Hashtable selectedEvent = null;
	/// <summary>
	/// Position of the picked event in the future-events list, used by the delete button in
	/// showEvent.
	/// </summary>
	private int selectedEventIndex = 0;
    /// <summary>
    /// Story controller picked in the cages panel and listed by showCage.
    /// </summary>
    private storyController selectedCage = null;
    /// <summary>
    /// Length of the FPS averaging window in myTime units. At 0 the window ends every frame, so fps
    /// shows the value of that single frame.
    /// </summary>
    private float  updateInterval = 0;
	private float  accum = 0; // FPS accumulated over the interval
	private int  frames = 0; // Frames drawn over the interval
	private float  timeleft = 0; // Left time for current interval
	private float highestDelta = 0;
	private float highestUnscaleDelta = 0;
	/// <summary>
	/// Last averaged FPS, formatted with two decimals. It stays null until the first window ends.
	/// </summary>
	private string fps= null;
	/// <summary>
	/// Karma log built by addKarma. It starts null and null concatenates as empty, so the first
	/// entry "a" gives "\na".
	/// </summary>
	private string karmaString = null;
    ////////////////////////////////////////////////////////////para poder guardar set deshacerlo
public virtual Hashtable collectData(){

    // Stores the karma log under the key karma, which is where setData reads it back.
    Hashtable returnObject = new Hashtable();   
    
    returnObject["karma"] = karmaString;
                 
    return returnObject; 
}
public virtual void setData(Hashtable d){
    
// A missing key yields null and leaves the log empty. A value that is not a string makes the cast
// throw.
karmaString = (string) d["karma"];
	

}
////////////////////////////////////////////////////////////

public virtual void addKarma(string q){
// Each call appends one newline-separated line. Entries build up until setData replaces the whole
// log.
karmaString = karmaString + "\n" + q;
}
/// <summary>
/// Prints every key and value of selectedEvent, then places the Ejecutar and Eliminar buttons under
/// the last row.
/// </summary>
public virtual void showEvent(){
    UnityScript.Lang.Array events=((main)main.getObject("MainCamera").GetComponent(typeof(main))).events.getFutureEvents();
    int posy = 40;
    foreach(string k in selectedEvent.Keys){
        GUI.Label(new Rect(10, posy, 500, 20),k+": "+selectedEvent[k]);
        posy += 20;
    }
    if(GUI.Button(new Rect(10, posy, 80, 20),"Ejecutar")){
        // Ejecutar does not run the event directly. It overwrites startTime with 0 and returns to
        // the main menu.
        selectedEvent["startTime"]=0;
        section = string.Empty;
    }
    if(GUI.Button(new Rect(10, posy+20, 80, 20),"Eliminar")){
        // Eliminar removes the entry at selectedEventIndex from the freshly fetched future list,
        // then goes back to the queue panel.
        events.RemoveAt(selectedEventIndex);
        section = "queue";
    }
}
/// <summary>
/// Draws one button per future event, labelled with its type, so every event needs a type entry or
/// ToString throws. The running index is saved with the picked event so showEvent can delete it by
/// position.
/// </summary>
public virtual void showQueue(){
    UnityScript.Lang.Array events=((main)main.getObject("MainCamera").GetComponent(typeof(main))).events.getFutureEvents();
    int posy = 40;
    int index = 0;
    foreach(Hashtable ev in events){
        if(GUI.Button(new Rect(10, posy, 500, 20),ev["type"].ToString()))
        {
            selectedEvent=ev;
            selectedEventIndex = index;
            section = "showEvent";
        }
        posy += 20;
        index++;
    }
}
/// <summary>
/// Same listing for the events returned by getLastEvents, except that selectedEventIndex is left
/// unchanged.
/// </summary>
public virtual void showLastQueue(){
    UnityScript.Lang.Array events=((main)main.getObject("MainCamera").GetComponent(typeof(main))).events.getLastEvents();
    int posy = 40;
    foreach(Hashtable ev in events){
        if(GUI.Button(new Rect(10, posy, 500, 20),ev["type"].ToString()))
        {
            selectedEvent=ev;
            section = "showEvent";
        }
        posy += 20;
    }
}
/// <summary>
/// Rows for the debug data of selectedCage. Null values print as an empty value instead of having
/// ToString called on them.
/// </summary>
public virtual void showCage(){
    Hashtable vars=selectedCage.getDebugData();
    int posy = 40;
    foreach(string k in vars.Keys){
        if(vars[k] == null){
            GUI.Label(new Rect(10, posy, 500, 20),k+": ");
        }else{
            GUI.Label(new Rect(10, posy, 500, 20),k+": "+vars[k].ToString());
        }
        posy += 20;
    }
}
/// <summary>
/// One button per key of main.storiesControllers. Picking one stores its controller and opens
/// showCage.
/// </summary>
public virtual void showCages(){
    int posy = 40;
    foreach(string k in  main.storiesControllers.Keys){
        if(GUI.Button(new Rect(10, posy, 500, 20),k)){
            this.selectedCage = main.storiesControllers[k] as storyController;
            section = "showCage";
        }
        posy += 20;
    }
}
/// <summary>
/// Lists all game variables in 20-pixel rows. The background box is sized for a single column, 20
/// pixels per variable plus 50. Once a row pushes posy past the screen height, the next row moves
/// 300 pixels right and back to y 40. For example, on a 1080-pixel screen rows sit at y 40 through
/// 1080 and the next one starts at x 310.
/// </summary>
public virtual void showVars(){
    Hashtable vars = main.@object.getVars();
    int posy = 40;
    GUI.Box (new Rect (0,0,500,20*vars.Count+50),string.Empty);
    int posx = 10;
    foreach(string k in vars.Keys){
        GUI.Label(new Rect(posx, posy, 500, 20),k+": "+vars[k]);
        posy += 20;
        if(posy > Screen.height){
            posy = 40;
            posx += 300;
        }
    }
    
}
public virtual void showCameras(){
    // Lists every camera as a button, wrapping into 220-pixel columns like showVars.
    Camera[] cameras=(Camera[]) FindObjectsOfType (typeof(Camera));
    int posy = 20;
    int posx = 10;
    for(int i = 0;i<cameras.Length;i++)
    {
        Camera c = cameras[i] as Camera;            
        // Clicking a camera calls reconfigure on its postVHSPro component, which must exist.
        // ColorCorrectionCurves is null-checked, so it is reconfigured only when present.
        if(GUI.Button(new Rect(posx, posy, 200, 20),cameras[i].name))
        {
            (c.gameObject.GetComponent(typeof(postVHSPro)) as postVHSPro).reconfigure();
            if(c.gameObject.GetComponent(typeof(UnityStandardAssets.ImageEffects.ColorCorrectionCurves)) as UnityStandardAssets.ImageEffects.ColorCorrectionCurves != null)
                (c.gameObject.GetComponent(typeof(UnityStandardAssets.ImageEffects.ColorCorrectionCurves)) as UnityStandardAssets.ImageEffects.ColorCorrectionCurves).reconfigure();

            
        }
        posy += 20;
        if(posy > Screen.height){
            posy = 20;
            posx += 220;
        }
    }
}
public virtual void showKarma(){
    // Shows the whole karma log in a single 500 by 500 label.
    GUI.Label(new Rect(10, 30, 500, 500),karmaString);
}
/// <summary>
/// Shows NeighbourController debug data (nulls guarded), then safetyNetController data, then a
/// block of main values. It also offers buttons that flip FBI mode or set empty_ variables to true.
/// </summary>
public virtual void showVarios(){
    Hashtable vars = (main.getObject("NeighbourController").GetComponent(typeof(NeighbourController)) as NeighbourController).getDebugData();
    Hashtable cr = (main.getObject("safetyNet").GetComponent(typeof(safetyNetController)) as safetyNetController).getDebugData();
    int posy = 40;
    foreach(string k in vars.Keys){
        if(vars[k] == null){
            GUI.Label(new Rect(10, posy, 500, 20),k+": ");
        }else{
            GUI.Label(new Rect(10, posy, 500, 20),k+": "+vars[k].ToString());
        }
        posy += 20;
    }
    posy += 20;
    // Each value in the safety-net data must be non-null, because ToString is called on it
    // directly.
    foreach(object ar in cr.Keys){
        GUI.Label(new Rect(10, posy, 500, 20),ar+": "+cr[ar].ToString());
        posy += 20;
    }   
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"main.lightMod "+main.lightMod);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"Application.isFocused "+Application.isFocused);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"myTime.deltaTime "+myTime.deltaTime+ " ("+Time.deltaTime+")");
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"myTime.unscaledDeltaTime "+main.@object.getUnscaledDelta()+ " ("+highestUnscaleDelta+")"); 
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"Ending points "+main.points);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"Karma points "+KarmaController.karma);
    posy += 20;
    // The label shows the current fbi flag. Clicking inverts the flag and also sets
    // empty_enableFBI to true, whatever the new value is.
    if(GUI.Button(new Rect(10, posy, 500, 20),"fbi "+main.@object.fbi))
    {
        main.@object.fbi=!main.@object.fbi;
        main.@object.setVar("empty_enableFBI",true);
    }
    posy += 20;
    if(GUI.Button(new Rect(10, posy, 500, 20),"activar vecino "))
    {
        main.@object.setVar("empty_finalVecino",true);
        main.@object.setVar("empty_ayudaVecino",true);
    }
    posy += 20;
    if(GUI.Button(new Rect(10, posy, 500, 20),"activar karma "))
    {
        main.@object.setVar("empty_pruebaWylon",true);
    }
    posy += 20;
    if(GUI.Button(new Rect(10, posy, 500, 20),"activar alta implicación"))
    {
        main.@object.setVar("empty_altaImplicacion",true);
    }
    posy += 20;
    if(GUI.Button(new Rect(10, posy, 500, 20),"retirar cámara"))
    {
        // This button does one thing only: it calls addClubWarning on the main object.
        main.@object.addClubWarning();
    }posy+=20;
    GUI.Label(new Rect(10, posy, 500, 20),"main.points "+main.points);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"main.pointsMission "+main.pointsMission);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"main.object.userLevel "+main.@object.userLevel);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"main.sendVideos "+main.sendVideos);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"main.endingGame "+main.endingGame);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"main.object.easyMode "+main.@object.easyMode);
    posy += 20;
    GUI.Label(new Rect(10, posy, 500, 20),"ignoreSpeed "+main.@object.ignoreSpeed);
}
/// <summary>
/// Lists achievement states from index 1 to state.Length minus 1, so index 0 is skipped. Each is
/// named L plus a two-digit number, e.g. index 7 becomes L07 and index 12 stays L12. The button
/// clears that same set of names through SteamDNFTM.clearAchievement.
/// </summary>
public virtual void showAchievements(){
    int posy = 20;
    string a = null;
    int l = ((SteamDNFTM)main.getObject("MainCamera").GetComponent(typeof(SteamDNFTM))).state.Length;
    int i;
    for(i = 1;i<l;i++)
    {
        a="L"+i;
        if(i<10)a="L0"+i;
        GUI.Label(new Rect(10, posy, 500, 20),a+"-: "+((SteamDNFTM)main.getObject("MainCamera").GetComponent(typeof(SteamDNFTM))).state[i]);
        posy += 20;
    }
    if(GUI.Button(new Rect(10, posy, 500, 20), "Eliminar logros")){
        for(i = 1;i<l;i++)
        {
            a="L"+i;
            if(i<10)a="L0"+i;
            SteamDNFTM.clearAchievement(a);
        }
    }
}
/// <summary>
/// Lists every AudioSource in one unwrapped column. Each row has a play button, the isPlaying
/// state, the volume, and plus/minus buttons that move the volume by 0.05.
/// </summary>
public virtual void showSounds(){
    AudioSource[] audio=(AudioSource[]) FindObjectsOfType (typeof(AudioSource));
    int posy = 20;
    for(int i = 0;i<audio.Length;i++)
    {
        AudioSource s = audio[i] as AudioSource;            
        if(GUI.Button(new Rect(10, posy, 200, 20),audio[i].name))
            s.Play();
        GUI.Label(new Rect(220, posy, 50, 20),s.isPlaying.ToString());
        GUI.Label(new Rect(280, posy, 50, 20),s.volume.ToString());
        if(GUI.Button(new Rect(340, posy, 50, 20),"+"))
            s.volume += 0.05f;
        if(GUI.Button(new Rect(400, posy, 50, 20),"-"))
            s.volume -= 0.05f;
        posy += 20;
    }
}
/// <summary>
/// Runs on every GUI event. Inicio always returns to the main menu, the menu itself is drawn only
/// while section is empty, and then any panel whose name equals section is drawn.
/// </summary>
public virtual void OnGUI() {
        if (!showGUI) return;
        GUI.Box (new Rect (0,0,Screen.width,40),string.Empty);
        GUI.Label(new Rect(70, 10, 500, 20),"Time: "+main.time);
        GUI.Label(new Rect(180, 10, 500, 20),"Speed: "+main.speed);
		GUI.Label(new Rect(350, 10, 1920, 20),"main.day: "+main.day+" Time.timeScale: "+Time.timeScale+" Time.fixedDeltaTime:"+Time.fixedDeltaTime+" myTime.unscaledDeltaTime: "+myTime.unscaledDeltaTime+"  myTime.deltaTime:"+myTime.deltaTime);
        GUI.Label(new Rect(250, 10, 500, 20),"FPS "+fps);
        if(GUI.Button(new Rect(10, 10, 50, 20),"Inicio"))
            section = string.Empty;
        if(section== string.Empty){
            if(GUI.Button(new Rect(10, 20, 100, 20),"Queue"))
                section = "queue";
            if(GUI.Button(new Rect(10, 40, 100, 20),"Last queue"))
                section = "lastQueue";
            if(GUI.Button(new Rect(10, 60, 100, 20),"Cages"))
                section = "cages";    
            if(GUI.Button(new Rect(10, 80, 100, 20),"Varios"))
                section = "varios";   
            if(GUI.Button(new Rect(10, 100, 100, 20),"Vars"))
                section = "vars"; 
            if(GUI.Button(new Rect(10, 120, 100, 20),"Achievements"))
                 section = "achievements"; 
            if(GUI.Button(new Rect(10, 140, 100, 20),"Sounds"))
                section = "sounds";
            if(GUI.Button(new Rect(10, 160, 100, 20),"Cameras"))
                section = "cameras";
            if(GUI.Button(new Rect(10, 180, 100, 20),"savegame"))
                Application.OpenURL("file://"+Application.persistentDataPath);
            if(GUI.Button(new Rect(10, 200, 100, 20),"Karma"))
                section = "karma";
           GUI.Label(new Rect(10, 220, 400, 20),"Cursor.lockState "+Cursor.lockState);
           GUI.Label(new Rect(10, 240, 400, 20),"Application.isFocused "+Application.isFocused);
           GUI.Label(new Rect(10, 300, 400, 20),"main.day "+main.day.ToString());
        }
        // These checks come after the menu and after each other. A click that changes section
        // therefore shows the new panel in the same pass, e.g. queue to showEvent.
        if(section == "queue")
            showQueue();
        if(section == "lastQueue")
            showLastQueue();
        if(section == "showEvent")
            showEvent();
        if(section == "cages")
            showCages();
        if(section == "showCage")
            showCage();
        if(section == "varios")
            showVarios();
        if(section == "vars")
            showVars();   
        if(section == "achievements")
            showAchievements();    
        if(section == "sounds")
            showSounds();
        if(section == "cameras")
            showCameras(); 
        if(section == "karma")
            showKarma();          
     }
     public virtual void Update () {
        timeleft -= myTime.deltaTime;

        // Adds an instantaneous frame rate, timeScale divided by this frame's delta. For example,
        // timeScale 1 and delta 0.02 add 50. A zero delta adds infinity, or NaN if timeScale is
        // also 0.
        accum += Time.timeScale/myTime.deltaTime;
        ++frames;
     
        // Interval ended - update GUI text and start new interval
        if(timeleft <= 0.0) {
            // display two fractional digits (f2 format)
            fps = (accum/frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
        if(main.@object.debugMode)
            if(Input.GetKeyDown (KeyCode.K))
                showGUI = !showGUI;
     }
}
