/*
 * Base for desktop app windows, which show, hide and minimize by moving the transform's y instead
 * of deactivating objects. Open brings a window to y 30.2 and close or hide park it at y 10000;
 * hide also saves the position so the next open restores it. A child overlay found lazily by
 * _Start is shown while the app sits in the background and hidden when it opens, and isVisible
 * also requires the matching desktop installer to report the app installed. The many empty virtual
 * members give each app a common set of calls to override.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AppController : MonoBehaviour
{
    /// <summary>
    /// Set by hide and cleared by open; while true the window is parked and originalPosition holds
    /// where to put it back.
    /// </summary>
    public bool isMinimized;
    /// <summary>
    /// Set only when open brings a closed window to y 30.2 and cleared by close; hide leaves it
    /// true, so a minimized window still counts as open.
    /// </summary>
    public bool _isOpen;
    /// <summary>
    /// Stored from a Vector3 by hide, which drops z; when open writes it back, Unity's
    /// Vector2-to-Vector3 conversion gives z 0.
    /// </summary>
    public Vector2 originalPosition;
    /// <summary>
    /// Suffix appended to "desktop" to find the object whose installer component isVisible checks.
    /// </summary>
    public string type;
    /// <summary>
    /// The openApp overlay, null until _Start runs; isVisible treats null as not visible.
    /// </summary>
    private GameObject clickObject;
    /// <summary>
    /// Guards the lazy lookup so _Start's Find runs once from open, hide or background.
    /// </summary>
    private bool ownStart;
    /// <summary>
    /// Once true, isVisible no longer reaches the installer component.
    /// </summary>
    private bool installed;

    /// <summary>
    /// Base does nothing; the bank app overrides it to move its list by one row for "down" and back
    /// otherwise.
    /// </summary>
    public virtual void moveScroll(string to)
    {
    }

    public virtual bool isVisible()
    {
        // The assignment inside the condition caches installation, so the installer component is
        // queried only until it first reports installed.
        return clickObject && (installed || (main.getObject("desktop" + type).GetComponent(typeof(installAppInterface)) as installAppInterface).appInstalled) && (installed = true) && _isOpen && !isMinimized;
    }

    public virtual bool isOpen()
    {
        // Stays true while minimized, unlike isVisible.
        return _isOpen;
    }

    public virtual void open()
    {
        // Forwards a null parameter; the base open(string) does not read it.
        open(null);
    }

    public virtual System.Collections.Hashtable internalCollectData()
    {
        // Returns a new empty table on each call, whereas collectData in the base returns null.
        return new System.Collections.Hashtable();
    }

    public virtual void internalSetData(System.Collections.Hashtable q)
    {
    }

    /// <summary>
    /// Shows the click overlay so the app can be activated while it stays in the background.
    /// </summary>
    public virtual void background()
    {
        if (ownStart == false)
        {
            _Start();
        }

        // The overlay stays active until open or openQueue turns it off.
        clickObject.SetActive(true);
    }

    public virtual void openQueue()
    {
        // Only hides the overlay; position and state flags are left unchanged.
        clickObject.SetActive(false);
    }

    public virtual void open(string param)
    {
        // Lazy setup guards every entry point because open, hide or background may run before the
        // overlay lookup.
        if (ownStart == false)
        {
            _Start();
        }

        // The overlay is hidden and the desktop bar menu closed on every open, even when the
        // window is already showing.
        clickObject.SetActive(false);
        (main.getObject("desktopBar").GetComponent(typeof(desktopbarController)) as desktopbarController).closeMenu();
        // Restoring a minimized window takes priority; an already open, visible window is left
        // where it is.
        if (isMinimized)
        {
            // Restores x and y from the last hide; _isOpen is not changed here.
            transform.position = originalPosition;
            isMinimized = false;
        }
        else if (_isOpen == false)
        {
            Vector3 position = transform.position;
            // Only y changes, so x and z stay; a closed window at y 10000 returns to y 30.2 in the
            // same column.
            position.y = 30.2f;
            transform.position = position;
            _isOpen = true;
        }
    }

    public virtual void close()
    {
        // Closing parks the window far above view at y 10000 rather than deactivating it.
        Vector3 position = transform.position;
        // Leaves isMinimized and originalPosition as they are, so a later open still takes the
        // restore branch if the window was minimized.
        position.y = 10000;
        transform.position = position;
        _isOpen = false;
    }

    public virtual void hide()
    {
        if (ownStart == false)
        {
            _Start();
        }

        // A second hide would overwrite the saved position with the parked one, so it returns
        // early.
        if (isMinimized)
        {
            return;
        }

        // Saved before the y is overwritten so open can restore the exact spot.
        originalPosition = transform.position;
        isMinimized = true;
        Vector3 position = transform.position;
        // Uses the same park height as close.
        position.y = 10000;
        transform.position = position;
    }

    public virtual void _Start()
    {
        // Marked before the lookup, so later calls skip _Start even if this is the first method to
        // touch the overlay.
        ownStart = true;
        // Requires a child named openApp; every method that touches clickObject depends on this
        // lookup.
        clickObject = transform.Find("openApp").gameObject;
    }

    /// <summary>
    /// Empty in the base; the bank app overrides it to adjust money with debug keys.
    /// </summary>
    public virtual void Update()
    {
    }

    // Members the apps override; the base does nothing, each app gives its own behaviour.

    // Browser
    public virtual Hashtable collectData() { return null; }
    public virtual void setData(Hashtable d) { }
    public virtual void wordAdded(storyController sc) { }
    public virtual void enableTequila() { }
    public virtual void disableTequila() { }
    public virtual void activateHerbicide() { }
    public virtual void disableNolopaine() { }
    public virtual void goBack() { }
    public virtual void goForward() { }
    /// <summary>
    /// Unity calls this on startup, but the base leaves setup to the lazy _Start instead.
    /// </summary>
    public virtual void Start() { }
    public virtual void closeAll() { }
    public virtual void openMetayou(Hashtable data) { }
    public virtual void openWiki(Hashtable data) { }
    public virtual void openMap(Hashtable data) { }
    public virtual void openNew(Hashtable data) { }
    public virtual void openWeb(Hashtable data) { }
    public virtual void openPhoneGuide(Hashtable data) { }
    public virtual void keywordCallbak(keywordInterface kw) { }
    public virtual void enterPressed() { }
    public virtual void openSearchTerms() { }
    public virtual void openDiaryTerm(int termPosition) { }
    public virtual void openSearchScreen() { }
    public virtual void removeSearchItems() { }
    public virtual void restartSearch() { }
    public virtual void searchScreenOver(keywordInterface kw) { }
    public virtual void openSearchScreen(keywordInterface kw) { }
    public virtual void openSearchResults(Hashtable fullData) { }
    public virtual void shopIndex() { }
    /// <summary>
    /// Base returns null for both lookups, so callers must handle a missing item unless the app
    /// overrides them.
    /// </summary>
    public virtual object getShopItem(string section, string id) { return null; }
    public virtual object getShopItem(string itemToFind) { return null; }
    public virtual void shopCategory(string category) { }
    public virtual void hideItem() { }
    public virtual void buyItem(Hashtable data) { }
    public virtual void showItem(Hashtable item) { }
    public virtual void openShop(Hashtable type) { }
    public virtual void showBuyItem(Hashtable item) { }

    // Calendar
    public virtual void addDay() { }
    public virtual void removeDay() { }
    public virtual void changeDay() { }
    public virtual void addEvent(int day, string text, string hour) { }
    public virtual void removeEvent(string eventId) { }
    public virtual void addEvent(int day, string text, string hour, bool showAlert, string id) { }

    // Chat
    public virtual void skipText() { }
    public virtual void scrollTo(string dir) { }
    public virtual ChatConversation getCurrenChat() { return null; }
    public virtual void updateLang() { }
    public virtual void showChat(GameObject chat) { }
    public virtual void endConversation(storyController sc) { }
    public virtual void removeChat(storyController sc) { }
    public virtual void dismissChat(Hashtable ev, storyController sController) { }
    public virtual void startChat(string id, storyController sController) { }

    // Email
    public virtual string getLastResponse() { return null; }
    public virtual void setScroll(int to) { }
    public virtual void cancelMission(storyController sc) { }
    public virtual void keywordCallbakHover(keywordInterface kw) { }
    public virtual void closeResponse() { }
    public virtual void sendResponse() { }
    public virtual void cancelResponse() { }
    public virtual void hideRemove() { }
    public virtual void showRemove() { }
    public virtual void removeMail() { }
    public virtual void responseClicked() { }
    public virtual void writeMail(Hashtable rootHash) { }
    public virtual void sendMail(Hashtable rootHash) { }
    public virtual void openMail(Hashtable data) { }
    public virtual void showDeleted() { }
    public virtual void showSent() { }
    public virtual void showIncoming() { }
    /// <summary>
    /// Zero unread is the base answer for apps that have no mail.
    /// </summary>
    public virtual int getUnread() { return 0; }
    public virtual void addMail(Hashtable mailOriginal) { }
    public virtual void addSentMail(Hashtable mail) { }
    public virtual void saveEnd() { }

    // MonitorCameras
    public virtual void executeBuyCallback() { }
    public virtual void setTooltip(string txt) { }
    public virtual void internalSetDataNow() { }
    /// <summary>
    /// Base returns null for both arrays, and the bank and camera apps must override them to supply
    /// content.
    /// </summary>
    public virtual UnityScript.Lang.Array showBuyPopUp() { return null; }
    public virtual UnityScript.Lang.Array getRecordings() { return null; }
    public virtual void showBuyCam(string txt, float price, bool available, buyCallback callback, string errorTxt) { }
    public virtual void updateBuyButtonState() { }
    public virtual void showBuyInterface() { }
    public virtual void changeLayer(GameObject go, string layer) { }
    public virtual void updateCameraMatrix() { }
    public virtual void cancelBuyItem() { }
    public virtual void buyItem() { }
    public virtual void showAddonBuy(GameObject item) { }
    public virtual void showBuy() { }
    public virtual void showOptions() { }
    public virtual void showEnd() { }
    public virtual void fixTexts() { }
    /// <summary>
    /// Empty in the base like the other hooks; nothing here calls it.
    /// </summary>
    public virtual void Main() { }

    // Newspapper
    public virtual void setSelectedPath(Hashtable data) { }
    public virtual void OnMouseOver() { }
    public virtual object getNews(int day) { return null; }
    public virtual void removeNew(string newId) { }
    public virtual void addNew(Hashtable newData) { }
    public virtual void reloadNewspapper() { }
    public virtual void generateNews(int day) { }

    // Videoplayer
    public virtual void restart() { }
    public virtual void checkVideo(storyController sc) { }
    public virtual void hideSend() { }
    public virtual void askSend() { }
    public virtual void sendVideo() { }
    public virtual void play() { }
    public virtual void pause() { }
    public virtual void stop() { }
    public virtual void loadVideo(Hashtable originalRef, string storyName, storyController originalSC) { }
    public virtual void playVideo(Hashtable originalRef, string storyName, storyController originalSC) { }
    public virtual void clearText() { }
    /// <summary>
    /// False is the base answer, meaning no text was added.
    /// </summary>
    public virtual bool addText(string text, GameObject go, string who, string pivot) { return false; }

    // returnBranchings
    public virtual void addreturnBranching(string id) { }
    /// <summary>
    /// Null in the base, so callers get no list unless an app overrides it.
    /// </summary>
    public virtual UnityScript.Lang.Array getreturnBranchings() { return null; }
}
