/*
 * Runs the apartment door: a queue of notes stuck on it, one knocking visitor event at a time, and
 * the open-door view. setKnocking stores the visitor and plays the first knock. Update plays up to
 * three knocks, then hands an unanswered visitor to dismissDoor, which reschedules, converts or
 * forces it according to its "image" value. Clicking opens the door. With a visitor, openDoorGuest
 * shows it; with none, Update closes the door after waitToClose seconds and nextNote pops the
 * oldest note. collectData and setData persist the notes, the scars index and the mailman retry
 * counts.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class doorController : MonoBehaviour {
    /// <summary>
    /// Set by ownStart so that Start does not hide the door objects again when setData has already
    /// run ownStart.
    /// </summary>
    private bool started;
    private bool open = false;
    private bool knocking = false;
    /// <summary>
    /// Seconds counted for two timers: the silence between knocks, which must exceed 3 before the
    /// next knock, and the time an empty open door stays open, compared with waitToClose.
    /// </summary>
    private float knockingTime = 0;
    /// <summary>
    /// Knocks played for the current visitor; it indexes audios before being incremented, and
    /// reaching 3 ends the knocking in Update.
    /// </summary>
    private int knockingCount = 0;
    /// <summary>
    /// The current visitor event, or null. Keys read from it include image, events, onStart,
    /// overwriteDoor, endless, repeatCount and storyController.
    /// </summary>
    private Hashtable knockEvent;
    /// <summary>
    /// Event parked by clickWork. Update re-arms it with setKnocking on the first frame the door is
    /// closed.
    /// </summary>
    private Hashtable knockEventWork;
    private storyController knockEventSC;
    /// <summary>
    /// Grows each Update once waitTime has run out, and is reset to 0 whenever a visitor is
    /// resolved or rescheduled.
    /// </summary>
    public float lastKnock = 0;
    public bool disableCursor = true;
    private Hashtable waitKnockEvent;
    /// <summary>
    /// True while the note popup is showing; nextNote sets and clears it.
    /// </summary>
    private bool noteOpen = false;
	/// <summary>
	/// Copies of the last visitor shown through openDoorGuest and its story controller.
	/// </summary>
	private Hashtable lastKnockEvent;
	private storyController lastKnockEventSC;
    public AudioClip[] audios;
    /// <summary>
    /// Notes as hashtables, in first-in-first-out order: addNote appends and nextNote shows and
    /// removes element 0. The count drives up to three note sprites on the door.
    /// </summary>
    private Array noteArray = new Array();
    /// <summary>
    /// Failed mailman deliveries, keyed by the id of the first addPrize event in the mailman's
    /// events; saved by collectData.
    /// </summary>
    private Hashtable mailmainRetries = new Hashtable();
    /// <summary>
    /// Unanswered visitors that carry an overwriteDoor key, kept in arrival order. openDoorGuest
    /// puts the earliest one ahead of the next visitor who is let in.
    /// </summary>
    private Array sustituteDoors = new Array();
    /// <summary>
    /// Seconds an empty open door waits before closing. Only the default 1 makes the close pop the
    /// next note, and it is reset to 1 after every close.
    /// </summary>
    private float waitToClose = 1;
    public Sprite[] scars;
	/// <summary>
	/// Index into scars of the damage sprite currently shown.
	/// </summary>
	private  int scarsCount = 0;
	/// <summary>
	/// While positive, Update only counts this down and skips all other door logic; click sets it
	/// to 1 when notes are waiting.
	/// </summary>
	public  float waitTime;
    public Sprite popUpBackground1;
    public Sprite popUpBackground2;
    public Sprite popUpBackground3;

    /// <summary>
    /// Boo runtime truthiness, used for optional hashtable keys: a missing key reads as null, which
    /// tests false.
    /// </summary>
    private static bool isSet(object value) {
        return Boo.Lang.Runtime.RuntimeServices.ToBool(value);
    }

    /// <summary>
    /// Stores the scar index, plays the tearing sound and swaps the sprite; n must be a valid index
    /// into scars.
    /// </summary>
    public virtual void modScars(int n) {
        scarsCount= n;
        
        main.@object.playSound("rasganPuerta");
        (main.getObject("doorScars").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = scars[n];
    }

	/// <summary>
	/// Builds the save table from the live objects, not from copies, so the saved notes and retries
	/// are the same instances this controller keeps editing.
	/// </summary>
	public virtual Hashtable collectData() {
		Hashtable d = new Hashtable();
		
		d["noteArray"] = noteArray;
		d["scarsCount"]= scarsCount;
		d["mailmainRetries"] = mailmainRetries;
		return d;
	}
    /// <summary>
    /// After a load, puts back each note's storyController by looking up its scName, so note events
    /// can run with the right story. Every note must therefore carry scName.
    /// </summary>
    public virtual void saveEnd() {
        foreach (Hashtable n in noteArray) {
            n["storyController"] = main.@object.getStory((string)n["scName"]);
        }
    }
	/// <summary>
	/// Restores the saved state. ownStart runs after the note array is set and before lightDoor:
	/// ownStart hides every door object, then lightDoor shows the note sprites again for the loaded
	/// count. When the save has no retries table, the current one is kept.
	/// </summary>
	public virtual void setData(Hashtable d) {
		doorController self = this;
		self.noteArray = (Array)d["noteArray"];
		self.saveEnd();
		// Convert.ToInt32 accepts whatever boxed number type the deserialized data holds.
		scarsCount = System.Convert.ToInt32(d["scarsCount"]);
		if (isSet(d["mailmainRetries"]))
		mailmainRetries = (Hashtable)d["mailmainRetries"];

		(main.getObject("doorScars").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite = scars[scarsCount];
		ownStart();
		self.lightDoor();
		
	}

    /// <summary>
    /// True only when the current visitor's image is one of the six listed values and
    /// LandlordController.lastPayment() returns true; with no visitor it is false.
    /// </summary>
    public virtual bool isLandlordKnocking() {
        if (knockEvent != null && (object.Equals(knockEvent["image"], "Policia") || object.Equals(knockEvent["image"], "Policia3") || object.Equals(knockEvent["image"], "PoliciaCasera") || object.Equals(knockEvent["image"], "PoliciaCasera3") || object.Equals(knockEvent["image"], "Casera3") || object.Equals(knockEvent["image"], "Casera"))) {
            return ((LandlordController)main.getObject("LandlordController").GetComponent(typeof(LandlordController))).lastPayment();
        } else {
            return false;
        }
    }

    /// <summary>
    /// Hides the open-door view, scars and note objects, and marks the controller as started.
    /// </summary>
    public virtual void ownStart()
    {
        started = true;
        main.getObject("openDoor").SetActive(false);
        main.getObject("openDoorNumber").SetActive(false);
        main.getObject("openDoorImage").SetActive(false);
        main.getObject("doorFeedback").SetActive(false);
        main.getObject("doorScars").SetActive(false);
        main.getObject("doorNotes1").SetActive(false);
        main.getObject("doorNotes2").SetActive(false);
        main.getObject("doorNotes3").SetActive(false);
        main.getObject("doorNotes").SetActive(false);
    }
    public virtual void Start() {
        if(!started) {
            ownStart();
        }
        // The popup and knock animations start hidden even when ownStart ran earlier from setData.
        main.getObject("doorFeedback").SetActive(false);

        main.getObject("knockingDoor").SetActive(false);
        main.getObject("knockingDoorRight").SetActive(false);
        // Guards against a missing retries table, since dismissDoor indexes it directly.
        if (mailmainRetries == null) {
            mailmainRetries = new Hashtable();
        }
    }
    public virtual bool isNoteOpen() {
        return noteOpen;
    }
    /// <summary>
    /// Shows the oldest note in the popup and removes it from the queue; with an empty queue it
    /// closes the popup instead. Each call advances by exactly one note, so repeated calls page
    /// through the queue.
    /// </summary>
    public virtual void nextNote() {
        // Between this check and the one below, the pop sound plays once for each note shown: here
        // when the popup is still closed, below when it is already open.
        if(!main.getObject("doorFeedback").activeInHierarchy && noteArray.length > 0) {
            main.playSoundFromResources("alpha/Suck Pop Message1");
        }
        
        if (noteArray.length > 0) {
            if (main.getObject("doorFeedback").activeInHierarchy) {
                main.playSoundFromResources("alpha/Suck Pop Message1");
            }

            noteOpen = true;
            ((main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI))) as popUpBlockUI).block();
            main.getObject("doorFeedback").SetActive(true);
            // The background shows how many notes remain, the one being shown included: 3 or more
            // gives popUpBackground3, 2 gives popUpBackground2 and 1 gives popUpBackground1.
            if(noteArray.length >= 3) {
               ((main.getObject("doorFeedback/popUpBg").GetComponent(typeof(SpriteRenderer))) as SpriteRenderer).sprite = popUpBackground3;
            }
            if (noteArray.length == 2) {
                 ((main.getObject("doorFeedback/popUpBg").GetComponent(typeof(SpriteRenderer))) as SpriteRenderer).sprite = popUpBackground2;
            }
             if (noteArray.length == 1) {
                 ((main.getObject("doorFeedback/popUpBg").GetComponent(typeof(SpriteRenderer))) as SpriteRenderer).sprite = popUpBackground1;
            }
            if (!string.IsNullOrEmpty(noteArray[0].ToString())) {
                string newText = (noteArray[0] as Hashtable)["text"].ToString();
                // The first landlord note swaps its text key by day: day 0, 1 and 2 each get their
                // own variant, and any other day keeps the original key.
                if (newText == "initGameTexts_landlordFirstNote") {
                    
                    if (main.day == 0) {
                        newText = "initGameTexts_landlordFirstNote2~";
                    }
                        
                    if (main.day == 1) {
                        newText = "initGameTexts_landlordFirstNote1~";
                    }
                        
                    if (main.day == 2) {
                        newText = "initGameTexts_landlordFirstNote3~";
                    }
            
                }
               
                string t = main.@object.getString(newText);
                Hashtable replaces = null;
                // rep holds placeholder replacements; when a note has none, an empty table is used
                // so the debt entry can still be added.
                if (isSet((noteArray[0] as Hashtable)["rep"])) {
                replaces = (Hashtable)(noteArray[0] as Hashtable)["rep"];
                } else {
                    replaces = new Hashtable();
             }
                 // Mailman notes built by dismissDoor carry hourFrom and added, and they book the
                 // mailman on the calendar. aux picks the day: a note added on day 3 and opened on
                 // day 3 books day 4, while one opened on day 5 books day 5. hourFrom 12 or less
                 // books the morning: for example hour 13 gives hourFrom "12", which books the
                 // morning.
                 if (isSet((noteArray[0] as Hashtable)["rep"]) && isSet(((noteArray[0] as Hashtable)["rep"] as Hashtable)["hourFrom"])) {
                    
                    int hourFrom= int.Parse((string)((noteArray[0] as Hashtable)["rep"] as Hashtable)["hourFrom"]);
                    int added= int.Parse((string)((noteArray[0] as Hashtable)["rep"] as Hashtable)["added"]);
                    int aux = 1;
                    if (added < main.day) {
                        aux = 0;
                    }
                    if ( hourFrom <= 12) {
                        (main.getObject("Calendar").GetComponent(typeof(CalendarController)) as CalendarController).addEvent(main.day + aux,"misc2_cartero~Cartero","morning");
                    } else {
                         (main.getObject("Calendar").GetComponent(typeof(CalendarController)) as CalendarController).addEvent(main.day + aux,"misc2_cartero~Cartero","afternoon");
                    }
                    
                }
				// A note's own events run with the note's stored storyController, which saveEnd
				// restores after a load.
				if (isSet((noteArray[0] as Hashtable)["events"])) {
                    Debug.Log("NOta tiene events");
					main.@object.events.processEvents((Array)(noteArray[0] as Hashtable)["events"],(storyController)(noteArray[0] as Hashtable)["storyController"]);
				}
                 // Every note can use a debt placeholder, always filled from the landlord's
                 // current debtPayment.
                 replaces["debt"] = ((LandlordController)main.getObject("LandlordController").GetComponent(typeof(LandlordController))).debtPayment.ToString() ;

                t = TextController.replaceText(main.@object.getString(t),main.@object.getStory("empty"),replaces);

                (main.getObject("doorFeedbackText").GetComponent(typeof(TextController)) as TextController).setText(t,main.@object.getStory("empty"));
            }
            	
			// onOpen events run before the note is removed, so the next call shows the following
			// note.
			main.@object.events.processEvents((Array)(noteArray[0] as Hashtable)["onOpen"], main.@object.getStory("empty"));
            noteArray.RemoveAt(0);
        }
        else {
            if (main.getObject("doorFeedback").activeInHierarchy) {
                  main.playSoundFromResources("alpha/Suck Pop Message2", 0.85f);
            }
            // With the queue empty, the popup closes and the closing pop sound plays only if it
            // was open.
            noteOpen = false;
            main.getObject("doorFeedback").SetActive(false);
        }
        // The door's note sprites are hidden after any call, even though notes may remain queued.
        main.getObject("doorNotes1").SetActive(false); 
        main.getObject("doorNotes2").SetActive(false);
        main.getObject("doorNotes3").SetActive(false);        
    }
    /// <summary>
    /// Closes the door at once, unlike the timed close in Update. It clears the visitor, blanks the
    /// visitor sprite, shows the mouse sprite and brings Works back.
    /// </summary>
    public virtual void closeDoor()
    {
        
        main.playSoundFromResources("alpha/Cerrarcasa",0.7f);
        open = false;
        knocking = false;
        main.getObject("openDoorImage").SetActive(false);
        (main.getObject("mouse").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
        main.getObject("openDoor").SetActive(false);
        main.getObject("openDoorNumber").SetActive(false);
        main.getObject("Works").SetActive(true);
          main.getObject("doorNotes").SetActive(false);
        main.getObject("doorScars").SetActive(false);
        knockEvent = null;
        knockEventSC = null;
        ((main.getObject("openDoorImage").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).sprite) = null;
    }
    /// <summary>
    /// True while the door is open or a visitor is knocking.
    /// </summary>
    public virtual bool isBusy() {
        return open || knocking;
    }
    /// <summary>
    /// Hides all three note sprites, then shows one for each queued note up to three. Unlike
    /// lightDoor it can reduce the count shown, which the removal methods need.
    /// </summary>
    private void enableNotes() {
        main.getObject("doorNotes1").SetActive(false);
        main.getObject("doorNotes3").SetActive(false); 
        main.getObject("doorNotes2").SetActive(false);
        if(noteArray.length >= 1) {
            main.getObject("doorNotes1").SetActive(true);
        }
        if (noteArray.length >= 2) {
            main.getObject("doorNotes2").SetActive(true);
        }
        if (noteArray.length >= 3) {
            main.getObject("doorNotes3").SetActive(true);
        }
    }
    /// <summary>
    /// Only turns note sprites on, one for each note up to three, and lights the door; it never
    /// hides a sprite, so it suits adding notes.
    /// </summary>
    private void lightDoor() {
        if(noteArray.length >= 1) {
            main.getObject("doorNotes1").SetActive(true);
        }
        if (noteArray.length >= 2) {
            main.getObject("doorNotes2").SetActive(true);
        }
        if (noteArray.length >= 3) {
            main.getObject("doorNotes3").SetActive(true);
        }
        (main.getObject("door").GetComponent(typeof(changeNotifyInterface)) as changeNotifyInterface).setLight();
    }

    /// <summary>
    /// Rebuilds the queue without notes whose landlord key is truthy, keeping the others in order,
    /// then refreshes the sprites.
    /// </summary>
    public virtual void removeLandlordNotes() {
        doorController self = this;
        Array s = new Array();
		for(int i=0;i<noteArray.length;i++) {
			if (isSet((noteArray[i] as Hashtable)["landlord"])) {
                continue;
            }
            s.push(noteArray[i]);
		}
        noteArray = s;
        self.enableNotes();
    }
    /// <summary>
    /// Drops every note whose giftId equals gift, so a new mailman note replaces the earlier one
    /// for the same prize.
    /// </summary>
    private void removeGiftNote(string gift) {
        doorController self = this;
        Array s = new Array();
		for(int i=0;i<noteArray.length;i++)
		{
			if (isSet((noteArray[i] as Hashtable)["giftId"])  && object.Equals((noteArray[i] as Hashtable)["giftId"], gift)) {
                continue;
            }
            s.push(noteArray[i]);
		}
        noteArray = s;
        self.enableNotes();
    }
    /// <summary>
    /// The new note goes to the end of the queue and is shown after the notes already waiting.
    /// </summary>
    public virtual void addNote(Hashtable note) {
        doorController self = this;
        noteArray.push(note);
         self.lightDoor();
    }
    /// <summary>
    /// Plays one knock. The sound is skipped while the player sleeps, works or buys, but the
    /// counter, the timer reset and both animations always happen, so a silent knock still counts
    /// toward the three. audios needs at least three clips, since indexes 0 to 2 are used.
    /// </summary>
    private void playAudio() {
        
        if (!((bedController)main.getObject("bed").GetComponent(typeof(bedController))).isSleeping && !((WorksController)main.getObject("Works").GetComponent(typeof(WorksController))).isWorking && !((FridgeController)main.getObject("fridge").GetComponent(typeof(FridgeController))).isBuying) {
            AudioClip audio = audios[knockingCount];
            (GetComponent(typeof(AudioSource)) as AudioSource).clip = audio;
            (GetComponent(typeof(AudioSource)) as AudioSource).Play();
        }
        knockingCount ++;
        knockingTime = 0;
        main.getObject("knockingDoor").SetActive(true);
        (main.getObject("knockingDoor").GetComponent(typeof(Animator)) as Animator).Play("knocking",-1,0);
        main.getObject("knockingDoorRight").SetActive(true);
        (main.getObject("knockingDoorRight").GetComponent(typeof(Animator)) as Animator).Play("knocking",-1,0);

    }
    /// <summary>
    /// Starts a visitor knocking: it stores the event, resets the count, plays the first knock
    /// immediately and then runs any onStart events with the given story controller.
    /// </summary>
    public virtual void setKnocking(Hashtable ev, storyController sc) {
        doorController self = this;
        if (object.Equals(ev["image"], "Policia") || object.Equals(ev["image"], "Policia3")) {
            main.@object.coquePolice = true;
        }
        knockEvent = ev;
        knockEventSC = sc;
        knocking = true;
        knockingCount = 0;
        self.playAudio();
        	
        if(isSet(knockEvent["onStart"])) {
			main.@object.events.processEvents((Array)knockEvent["onStart"] ,knockEventSC);
		}
    }
    /// <summary>
    /// Runs the current visitor's events list; this needs a current visitor that has an events key.
    /// </summary>
    public virtual void consumeMailmanEvents() {
        main.@object.events.processEvents((Array)knockEvent["events"],knockEventSC);
    }
	
    /// <summary>
    /// Shows the visitor once the door is open. If an overwritten visitor is waiting and the
    /// current image is not one of the three excluded values, the current visitor is rescheduled
    /// half an hour later, outside the hour limits and with repeatCount lowered by one. The
    /// earliest waiting visitor then takes its place, and its pending overwriteDoor event is
    /// removed.
    /// </summary>
    public virtual void openDoorGuest() {
        int auxint;
        if (sustituteDoors.length > 0 && !object.Equals(knockEvent["image"], "Policia") && !object.Equals(knockEvent["image"], "PoliciaCasera") && !object.Equals(knockEvent["image"], "FbiFin")) {
            knockEvent["hour"] = "+0.5";
            knockEvent["ignoreHourLimit"] = true;
            if (isSet(knockEvent["repeatCount"])) {
                auxint = System.Convert.ToInt32(knockEvent["repeatCount"]);
                knockEvent["repeatCount"] = auxint - 1;
            }

            main.@object.events.addFutureEvent(knockEvent);
            Debug.Log("Configuro this.knockEvent");
            knockEvent =(Hashtable) sustituteDoors[0];
            sustituteDoors.RemoveAt(0);
            main.@object.events.removeEvent("overwriteDoor",(string)knockEvent["overwriteDoor"]);
            Debug.Log("Priorizo evento puerta anterior");
        }

        
        if (object.Equals(knockEvent["image"], "Vecino")) {
            NeighbourController sc = (NeighbourController)main.getObject("NeighbourController").GetComponent(typeof(NeighbourController));
            // isFood must hold a boxed bool, or the cast throws.
            Hashtable conv = sc.getConversation((bool)knockEvent["isFood"]);
           
            knockEvent["conversation"] = conv;
        }
        // The landlord gets a conversation carrying the current debt. If lastPayment() is true,
        // the image becomes PoliciaCasera and is lowered to y -1.11. Otherwise Random.Range(0,100)
        // returns 0 to 99, so each test passes 49 times in 100: about 24% CaseraBebe, 25%
        // CaseraBebe2, and 51% stays Casera. Landlord notes are removed from the door either way.
        if (object.Equals(knockEvent["image"], "Casera")) {
            LandlordController l = (LandlordController)main.getObject("LandlordController").GetComponent(typeof(LandlordController));
            knockEvent["conversation"] = l.getLandlordConversation();
            ((knockEvent["conversation"]) as Hashtable)["debt"] = l.getLandlordDebt();
            if ((bool)l.lastPayment()) {
                float offset = -1.11f;
                Vector3 pos = main.getObject("openDoorImage").transform.localPosition;
                main.getObject("openDoorImage").transform.localPosition = pos = new Vector3(pos.x, offset, pos.z);
                knockEvent["image"] = "PoliciaCasera";
            } else {
                if (Random.Range(0,100)> 50) {
                    if (Random.Range(0,100)> 50) {
                        knockEvent["image"] = "CaseraBebe";   
                    }
                    else {
                        knockEvent["image"] = "CaseraBebe2";   
                    }
                    
            }

            }
            removeLandlordNotes();
        }
        
        // Image path example: "door/Vecino". When endPlant is set, a "3" suffix is added and the
        // baby variants first map back to Casera, so CaseraBebe2 loads "door/Casera3".
        string imageName  = "door/" + knockEvent["image"];
        if (main.@object.endPlant) {
            if (object.Equals(knockEvent["image"], "CaseraBebe") || object.Equals(knockEvent["image"], "CaseraBebe2")) {
                knockEvent["image"] = "Casera";
            }
            imageName  = "door/" + knockEvent["image"] + "3";
        }
       
        Texture2D tex = main.loadImage(imageName);
        
        Rect rect = new Rect(0, 0, tex.width, tex.height);
        GameObject object2Render = main.getObject("openDoorImage");
        // Pivot at the bottom center, 100 pixels per unit, so the visitor stands on the sprite's
        // lower edge.
        Sprite sprite  = Sprite.Create(tex,rect,new Vector2(0.5f,0),100);
        

        (((object2Render as GameObject).GetComponent(typeof(SpriteRenderer)) as SpriteRenderer) as SpriteRenderer).sprite = sprite;
        // The conversation uses the event's own storyController key, not knockEventSC.
        if (isSet(knockEvent["conversation"])) {
            (main.getObject("doorConversation").GetComponent(typeof(DoorConversationController)) as DoorConversationController).startConversation((Hashtable)knockEvent["conversation"],  (storyController) knockEvent["storyController"]);
        }
        
        lastKnockEvent = knockEvent;
        lastKnockEventSC =knockEventSC;
    }

    /// <summary>
    /// Parks the visitor and opens an empty door, which takes the timed-close path. After the
    /// close, Update restarts the knocking from zero with the same knockEventSC, which stays
    /// untouched here.
    /// </summary>
    public virtual void clickWork() {
        knockEventWork = knockEvent;
        knockEvent = null;
        click();
    }

    public virtual void click() {
        click(true);
    }

    /// <summary>
    /// Opens the door view. A real visitor, meaning any image other than "fake", goes to
    /// openDoorGuest. Otherwise the event is cleared, the cursor is locked and the close timer
    /// restarts from zero for Update. When notes are waiting, waitTime holds Update off for a
    /// second.
    /// </summary>
    public virtual void click(bool withSound) {
        
        if (withSound) {
            main.playSoundFromResources("alpha/Abrircasa",0.9f);
        }
        (main.getObject("door").GetComponent(typeof(changeNotifyInterface)) as changeNotifyInterface).setFullUnlight();
        open = true;
		main.getObject("Works").SetActive(false);
        main.getObject("doorNotes").SetActive(false);
        main.getObject("openDoor").SetActive(true);
        main.getObject("knockingDoor").SetActive(false);
        main.getObject("knockingDoorRight").SetActive(false);
        main.getObject("openDoorImage").SetActive(true);
        main.getObject("openDoorNumber").SetActive(true);
        main.getObject("doorScars").SetActive(true);
        if (noteArray.length > 0) {
            waitTime = 1;
        }
        main.getObject("doorNotes").SetActive(true);
        
        if (knockEvent != null && !object.Equals(knockEvent["image"], "fake")) {
            openDoorGuest();
        } else {
            knockEvent = null; //Solo ponerla a null si no se ha configurado try false this.
            knocking = false;
            Screen.lockCursor = true;
            (main.getObject("mouse").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = false;
            knockingTime = 0;
        }
    }
    /// <summary>
    /// Puts the current visitor back into the future events 0.1 hour later, pauses Update for 0.8
    /// seconds and clears the visitor; without a visitor it does nothing.
    /// </summary>
    public virtual void dismissDoorWork() {

        if (knockEvent == null) {
            return;
        }
        lastKnock = 0;
        knockingTime = 0;
        waitTime = 0.8f;
        knockEvent["hour"] = "+0.1";
        main.@object.events.addFutureEvent(knockEvent);
        knockEventSC = null;
        knockEvent = null;
    }
    /// <summary>
    /// Silences the knock animations and drops the visitor, only while a visitor is actually
    /// knocking.
    /// </summary>
    public virtual void stop() {
        if (knockEvent == null) {
            return;
        }

        if (knocking == false) {
            return;
        }
        knocking = false;
        knockEvent = null;
		main.getObject("knockingDoor").SetActive(false);
        main.getObject("knockingDoorRight").SetActive(false);
    }
	
    /// <summary>
    /// Handles a visitor nobody answered. Endless visitors knock again straight away. The rest may
    /// be queued as substitutes and then, by image, forced in, rescheduled, replaced by a note or
    /// dropped. Except on the forced entry, the visitor is cleared at the end.
    /// </summary>
    public virtual void dismissDoor() {
        if (knockEvent == null) {
            return;
        }
        if (isSet(knockEvent["endless"])) {
            setKnocking(knockEvent, knockEventSC);
        } else {
            // Each overwriteDoor value is queued only once; a second unanswered visitor with the
            // same value is not added.
            if (isSet(knockEvent["overwriteDoor"])) {
                bool found = false;
                foreach(Hashtable s in sustituteDoors) {
                    if (!object.Equals(s["overwriteDoor"], knockEvent["overwriteDoor"])) {
                        continue;
                    }
                    found = true;
                    break;
                }
                if (!found) {
                    sustituteDoors.push(knockEvent);
                }

            }
            if (object.Equals(knockEvent["image"], "Motorista")) {
                ((orderButton) main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton))).emptyFood();
            } 
            if (object.Equals(knockEvent["image"], "Casera")) {
                main.@object.events.processEvents(((LandlordController)main.getObject("LandlordController").GetComponent(typeof(LandlordController))).getLandlordNote(),knockEventSC);
            }
            
            // These images break in rather than leave: the background turns right, the knock audio
            // volume is set to 0, click(false) opens the door without its sound and shows the
            // visitor, and a sleeping player is woken. The early return keeps knockEvent for the
            // open door.
            if (knockEvent != null && isSet(knockEvent["image"])) {
                if (object.Equals(knockEvent["image"], "Policia") || object.Equals(knockEvent["image"], "PoliciaCasera") || object.Equals(knockEvent["image"], "FbiFin")  || object.Equals(knockEvent["image"], "Policia3") || object.Equals(knockEvent["image"], "PoliciaCasera3")) {
                    (main.getObject("door").GetComponent(typeof(changeNotifyInterface)) as changeNotifyInterface).setUnlight();
                    main cam = (main) GameObject.Find("MainCamera").GetComponent(typeof(main));
                cam.moveBackground("right");

                    ((AudioSource) GetComponent(typeof(AudioSource))).volume = 0;

                    click(false);
                     main.@object.playSound("romperPuertaSonido");
                    if (((bedController)main.getObject("bed").GetComponent(typeof(bedController))).isSleeping) {
                        ((bedController)main.getObject("bed").GetComponent(typeof(bedController))).forceEndSleep();
                    }
                    return;
                }
            }
           
            // A failed mailman delivery is dropped without a retry. Other misses count up per
            // prize id: the third miss runs endRepeatsEvents and gives up, and misses one and two
            // leave a note and reschedule the visit.
            if (knockEvent != null && object.Equals(knockEvent["image"], "Cartero"))
            {
                    if (object.Equals(knockEvent["type"], "mailmanFail")) {
                        knockEvent = null;
                        knockEventSC = null;
                        lastKnock = 0;
                        return;
                    }
                    string witnessContract = null;
                    foreach(Hashtable ev in (knockEvent["events"] as Array)) {
                        if (object.Equals(ev["type"], "addPrize")) {
                            witnessContract = (string)ev["id"];
                            break;
                        }
                    }
                    if (!isSet(mailmainRetries[witnessContract])) {
                        mailmainRetries[witnessContract] = 0;
                    }
                    int retry = System.Convert.ToInt32(mailmainRetries[witnessContract]);
                    retry++;
                    Array newevs = new Array();
                    mailmainRetries[witnessContract] = retry;
                    if (retry >= 3) {
                        if (isSet(knockEvent["endRepeatsEvents"])) {
                                main.@object.events.processEvents((Array)knockEvent["endRepeatsEvents"],knockEventSC 
                            );
                        }
                        Debug.Log("fin Llego puerta 3d " + knockEvent["image"] + "  this.knockEventSC:" +knockEventSC.getStoryId());
                        knockEvent = null;
                        knockEventSC = null;
                        lastKnock = 0;
                        return;
                    }
                    Hashtable ev2 = new Hashtable();
                    ev2["missing"] = new Array();
                    Hashtable newnote = new Hashtable();
                    float dh = 0;
                    int hour = 0;
                    Array futureEvents = main.@object.events.getFutureEvents();
                    string contractId = null;
                    if (isSet(knockEvent["events"])) {
                        foreach(Hashtable e in knockEvent["events"] as Array) {
                            if (object.Equals(e["type"], "addPrize")) {
                                contractId = (string)e["id"];
                                break;
                            }
                        }
                    }
                    
                    // Second miss: the door note gets the second text, replacing the earlier note
                    // for this prize. Example: dh 13.7 gives hour 13, so rep becomes hourFrom "12"
                    // and hourTo "14", with added set to today.
                    if (retry == 2) {
                        dh = Random.Range(10f,18f);
                        hour = (int)dh;
                        newnote["type"] = "addNote";
                        newnote["giftId"] = contractId;
                        newnote["text"] = main.@object.getString("misc","mailmainSecondNote");
                        newnote["rep"] = new Hashtable();
                        (newnote["rep"] as Hashtable)["hourFrom"] = (hour -1).ToString();
                        (newnote["rep"] as Hashtable)["added"] = main.day.ToString();
                        (newnote["rep"] as Hashtable)["hourTo"] = (hour + 1).ToString();
                        removeGiftNote(contractId);
                        newevs.push(newnote);
                    } else if (retry == 1) {
                        dh = Random.Range(10f,18f);
                        hour = (int)dh;
                        newnote["type"] = "addNote";
                        newnote["giftId"] = contractId;
                        newnote["text"] = main.@object.getString("misc","mailmainFirstNote");
                        newnote["rep"] = new Hashtable();
                        (newnote["rep"] as Hashtable)["hourFrom"] = (hour -1).ToString();
                        (newnote["rep"] as Hashtable)["added"] = main.day.ToString();
                        (newnote["rep"] as Hashtable)["hourTo"] = (hour + 1).ToString();
                        removeGiftNote(contractId);

                        newevs.push(newnote);
                    }
                    // The visit is moved to the next day at the random hour dh. It is pushed after
                    // the note, so the note event is processed first.
                    knockEvent["manuallySettedHour"] = true;
                    knockEvent["hour"] = dh.ToString();
                    knockEvent["day"] = "+1";
                    newevs.push(knockEvent);

                    main.@object.events.processEvents(newevs,knockEventSC);

            }
            else if (knockEvent != null && !object.Equals(knockEvent["image"], "Motorista") && !object.Equals(knockEvent["image"], "fake") && !object.Equals(knockEvent["image"], "Casera") && !object.Equals(knockEvent["image"], "CaseraBebe") && !object.Equals(knockEvent["image"], "CaseraBebe2"))
            {
                    // Any other visitor, apart from the excluded images, is requeued as a future
                    // event with its own story controller, and whenHome is set unless the story id
                    // is "empty".
                    if ((knockEvent["storyController"] as storyController).getStoryId()  != "empty") {
                        knockEvent["whenHome"] = true;
                    }
                    knockEvent["when"] = "future";
                    Array futureEvents = new Array();
                    futureEvents.push(knockEvent);
                    main.@object.events.processEvents(futureEvents, (storyController)knockEvent["storyController"]);
            } else if (knockEvent != null && object.Equals(knockEvent["image"], "Motorista")) { 
                    Array events = new Array();
                    Hashtable ev = new Hashtable();
                    ev["type"] ="addNote";
                    ev["text"] = main.@object.getString("misc2","deliveryManMissing");
                    events.push(ev);
                    main.@object.events.processEvents(events,(storyController)knockEvent["storyController"]);
            }
            knockEvent = null;
            knockEventSC = null;
            lastKnock = 0;
        }
    }
    /// <summary>
    /// Any value other than 1 lasts for one close only and stops that close from popping the next
    /// note.
    /// </summary>
    public virtual void changeWaitToClose(float i) {
        waitToClose = i;
    }

    /// <summary>
    /// Runs each frame in this order. First waitTime is counted down. Then an open, empty door
    /// closes after waitToClose. A parked work visitor is re-armed next. Last, a knocking visitor
    /// is advanced: the next knock starts only after the clip ends and more than 3 seconds of
    /// silence pass, and when the third knock's silence ends the visitor goes to dismissDoor.
    /// </summary>
    public virtual void Update()
    {
        if(waitTime > 0){
            waitTime -= myTime.deltaTime;
        } else {
        
        doorController self = this;
        lastKnock += myTime.deltaTime;
        if (open) {
            if (knockEvent == null) {
                // The close timer uses unscaled time, so it runs at the same pace whatever the
                // game time scale.
                knockingTime += main.@object.getUnscaledDelta();
                if (knockingTime > waitToClose) {
                    main.playSoundFromResources("alpha/Cerrarcasa",0.7f);
                    // The cursor is unlocked and the mouse shown again only when disableCursor is
                    // set.
                    if(disableCursor) {
                        Screen.lockCursor = false;
                        (main.getObject("mouse").GetComponent(typeof(SpriteRenderer)) as SpriteRenderer).enabled = true;
                        main.getObject("mouse").SetActive(true);
                    }
                    main.getObject("openDoor").SetActive(false);
                    main.getObject("openDoorNumber").SetActive(false);
                    main.getObject("Works").SetActive(true);
                    if (main.getObject("workFeedback").activeInHierarchy) {
                        main.playSoundFromResources("alpha/Suck Pop Message1");
                    }
                    main.getObject("doorNotes").SetActive(false);
                    main.getObject("doorScars").SetActive(false);

                    open = false;
                    if (waitToClose == 1) {
                        nextNote();
                    }
                    waitToClose = 1;

                }
            }
        }
        if (open) {
            return;
        }

		// Re-arms the visitor parked by clickWork. The return means knocking begins on the next
		// frame.
		if (knockEventWork != null) {
			self.setKnocking(knockEventWork, knockEventSC);
			knockEventWork = null;
			return;
        }
        

        if (!knocking ) {
            return;
        }
        // Nothing advances while a knock clip is still playing, so the 3-second silence counts
        // from the end of each clip.
        if ((GetComponent(typeof(AudioSource)) as AudioSource).isPlaying) {
            return;
        }
        main.getObject("knockingDoor").SetActive(false);
        main.getObject("knockingDoorRight").SetActive(false);
        knockingTime += myTime.deltaTime;
        // A fake visitor is cancelled once getDirection() reports "right"; dismissDoor then finds
        // no visitor and does nothing.
        if (knockEvent != null && object.Equals(knockEvent["image"], "fake") && main.@object.getDirection() == "right") {
            
            knockEvent = null;
            knocking = false;
        }
        if (knockingTime > 3) {
            if (knockingCount >= 3) {
                main.getObject("knockingDoor").SetActive(false);
                main.getObject("knockingDoorRight").SetActive(false);
                knocking = false;
                this.dismissDoor();
                return;
            }
            self.playAudio();
            
        }
    }
    }
	
    /// <summary>
    /// A left-button release opens the door only while the cursor is unlocked and the rasganPuerta
    /// audio is silent; the safety net is told before the door opens.
    /// </summary>
    public virtual void OnMouseOver() {
        if (Input.GetMouseButtonUp(0) && Cursor.lockState == CursorLockMode.None && !(main.getObject("rasganPuerta").GetComponent(typeof(AudioSource)) as AudioSource).isPlaying) {
            ((safetyNetController) main.getObject("safetyNet").GetComponent(typeof(safetyNetController))).openDoor();
            click();
        }
    }
    public virtual void Main() {
    }
}
