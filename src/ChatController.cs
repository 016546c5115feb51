/*
 * Keeps the chat app's list of conversations, each made of a conversation object under
 * "chatConversations" and a selector under "chatSelectors", created together by createChatAssets.
 * startChat raises a blocking layer, counts the chat in actives, and either reuses the
 * conversation whose story id matches or creates a new pair; endConversation lowers the count and
 * removes the blocking layer once it reaches zero. Conversations that are not shown are parked at
 * x = 20000, and updateScroll shows a window of three selectors starting at selectorOffset, 22
 * units apart. collectData and setData turn the pairs into a Hashtable and back, and updateLang
 * uses both to rebuild the whole list.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ChatController : AppController
{
	/// <summary>
	/// Number of chats started by startChat and not yet ended by endConversation; while it is above
	/// zero, showChat does nothing.
	/// </summary>
	public int actives;
	private GameObject responsesRef;
	/// <summary>
	/// Set by startChat and cleared by endConversation; setChat checks it for null but skipText
	/// calls it directly.
	/// </summary>
	private ChatConversation currentChat;
	private System.Collections.Hashtable missingChats;
	/// <summary>
	/// Index of the first selector child inside the three-entry visible window; kept between 0 and
	/// childCount - 3 by scrollTo.
	/// </summary>
	private int selectorOffset;
	
	public override void  Start()
	{
    	main.getObject("chatSelectorsCurtain").SetActive(false);
    	missingChats = new System.Collections.Hashtable();
	}
	
	public override void  skipText()
	{
	    currentChat.skipText();
	}
	
	/// <summary>
	/// Example: five selectors with offset 2 hide children 0 and 1 and show children 2, 3 and 4 at
	/// y 0, -22 and -44. The up arrow is then shown (offset is not 0), and the down arrow is hidden
	/// because 2 &lt; 5 - 3 is false.
	/// </summary>
	private void  updateScroll()
	{
	    GameObject o = main.getObject("chatSelectors");
	    int visible = 0;
	    for(int i = 0; i < o.transform.childCount; i ++)
	    {
	        GameObject child = o.transform.GetChild(i).gameObject;
	        if(i < selectorOffset || i >= (selectorOffset + 3))
	            child.SetActive(false);
	        else {
	            child.SetActive(true);
	            // y counts the entries already shown, not the child index, so the top of the
	            // window always sits at y = 0.
	            float newY = -22 * visible;
	            Vector3 tmpPos = child.transform.localPosition;
	            tmpPos.y = newY;
	            child.transform.localPosition = tmpPos;
	            visible ++;
	        }
	    }
	    
	    ((SpriteRenderer) main.getObject("ChatSelectorScrollUp").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = (selectorOffset != 0);
	    ((SpriteRenderer) main.getObject("ChatSelectorScrollDown").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = (selectorOffset < (o.transform.childCount - 3));
	}
	
	/// <summary>
	/// Any value other than "up" scrolls down. With three or fewer selectors the down branch never
	/// increments, so the offset stays at 0.
	/// </summary>
	public override void  scrollTo(string dir)
	{
	    GameObject o = main.getObject("chatSelectors");
	    //lets scroll! Diary selectors
	    if(dir == "up")
	    {
	        selectorOffset--;
	        if(selectorOffset <= 0)
	            selectorOffset = 0;
	    }
	    else {
	        if(selectorOffset < (o.transform.childCount - 3))
	            selectorOffset ++;
	    }
	    updateScroll();
	}
	
	/// <summary>
	/// Shows the given chat unit in the open conversation (diaryPeopleClick opens the app first).
	/// </summary>
	public virtual void setChat(System.Collections.Hashtable chat)
	{
	    if(currentChat)
	        currentChat.setChat(chat);
	}
	
	/// <summary>
	/// Returns null between endConversation and the next startChat.
	/// </summary>
	public override ChatConversation getCurrenChat()
	{
	    return currentChat;
	}
	
	/// <summary>
	/// The data is collected before the old children are moved away, because collectData reads them
	/// from "chatSelectors". Every conversation and selector is then moved under "toRemove" and
	/// setData builds new ones from the snapshot.
	/// </summary>
	public override void  updateLang()
	{
	    System.Collections.Hashtable data = collectData();
	    
	    GameObject chats = main.getObject("chatConversations");
	    int firstActive = 0;
	    // Records the index of the first conversation that is active in the hierarchy, so the same
	    // position can be reactivated after the rebuild.
	    for(int i = 0; i < chats.transform.childCount; i ++)
	    {
	        Transform child = chats.transform.GetChild(i);
	        if((child.gameObject.activeInHierarchy == false))
	        {
	            continue;
	        }
	        firstActive = i;
	        break;
	    }
	    
	    GameObject trashCan = main.getObject("toRemove");
	    if((chats.transform.childCount > 0))
	    {
	        // Counts down because each reparented child leaves this list; GetChild(i - 1) always
	        // points at the current last child.
	        for(int i = chats.transform.childCount; i > 0; i--)
	        {
	            GameObject child = chats.transform.GetChild((i - 1)).gameObject;
	            child.transform.parent = trashCan.transform;
	            // The reference is dropped under the old name before the "REMOVE" suffix is added,
	            // so later lookups by that name no longer find the discarded object.
	            main.removeReference(child.name);
	            child.name = (child.name + "REMOVE")  ;
	        }
	    }
	    
	    GameObject diarySelectorsList = main.getObject("chatSelectors");
	    if((diarySelectorsList.transform.childCount > 0))
	    {
	        for(int i = diarySelectorsList.transform.childCount; i > 0; i--)
	        {
	            GameObject child = diarySelectorsList.transform.GetChild((i - 1)).gameObject;
	            child.transform.parent = trashCan.transform;
	            main.removeReference(child.name);
	            child.name = (child.name + "REMOVE")  ;
	        }
	    }
	    setData(data);
	    
	    // firstActive is 0 when no conversation was active, so the first rebuilt conversation is
	    // shown in that case. The rebuilt list must still hold a child at that index.
	    if((chats && chats.transform) && ((chats.transform.childCount > 0) && ((chats.transform.childCount > firstActive) && chats.transform.GetChild(firstActive))))
	    {
	        chats.transform.GetChild(firstActive).gameObject.SetActive(true);
	        chats.transform.GetChild(firstActive).gameObject.transform.localPosition = new Vector3(0, 0, 0);
	    }
	}
	
	/// <summary>
	/// Builds one Hashtable per selector, in child order, with storyId, wordChat (the name of the
	/// actionClick object, or null), texts from getChatHistory and chatId. Each selector needs a
	/// chatSelectorInterface whose chatGameObject carries a ChatConversation. The result also
	/// stores selectorOffset.
	/// </summary>
	public override System.Collections.Hashtable collectData()
	{
	     System.Collections.Hashtable tmpObject = new System.Collections.Hashtable();
	    UnityScript.Lang.Array conversationArray = new UnityScript.Lang.Array();
	    
	    //conversations
	    GameObject chatSelectorsObject = main.getObject("chatSelectors");
	    
	    GameObject tmpSelector = null;
	    for(int i = 0; i < chatSelectorsObject.transform.childCount; i++)
	    {
	        tmpSelector = chatSelectorsObject.transform.GetChild(i).gameObject;
	        System.Collections.Hashtable selectorData = new System.Collections.Hashtable();
	        
	        selectorData["storyId"] = ((chatSelectorInterface)tmpSelector.GetComponent(typeof(chatSelectorInterface))).sc.getStoryId();
	        selectorData["wordChat"] = null;
	        
	        if(((chatSelectorInterface)tmpSelector.GetComponent(typeof(chatSelectorInterface))).actionClick)
	            selectorData["wordChat"] = ((chatSelectorInterface)tmpSelector.GetComponent(typeof(chatSelectorInterface))).actionClick.name;
	        
	        selectorData["texts"] = ((ChatConversation)((chatSelectorInterface)tmpSelector.GetComponent(typeof(chatSelectorInterface))).chatGameObject.GetComponent(typeof(ChatConversation))).getChatHistory();
	        selectorData["chatId"] = ((ChatConversation)((chatSelectorInterface)tmpSelector.GetComponent(typeof(chatSelectorInterface))).chatGameObject.GetComponent(typeof(ChatConversation))).getChatId();
	        
	        conversationArray.push(selectorData);
	    }
	    
	    tmpObject["conversations"] = conversationArray;
	            
	    tmpObject["selectorOffset"] = selectorOffset;
	    
	    return tmpObject;
	}
	
	/// <summary>
	/// For each saved entry this creates a fresh pair, restores the conversation with
	/// startFromSave, and links the selector to the story controller. When wordChat is non-empty,
	/// it also links the keyword action found at "diary" + storyId + "/" + wordChat. Entries are
	/// rebuilt in saved order, so selector positions follow that order.
	/// </summary>
	public override void  setData(System.Collections.Hashtable d)
	{
	    foreach (System.Collections.Hashtable ev in d["conversations"] as UnityScript.Lang.Array)
	    {
	        System.Collections.Hashtable chatAssets = createChatAssets();
	        
	        //set chat selector position inside
	        float chatSelectorZ = -9;
	        // Sets z to -9, replacing the -50 that createChatAssets gave the new selector.
	        Vector3 tmpPos = (chatAssets["chatSelector"] as GameObject).transform.localPosition;
	        tmpPos.z = chatSelectorZ;
	        (chatAssets["chatSelector"] as GameObject).transform.localPosition = tmpPos;
	        
	        storyController sc =  main.@object.getStory(ev["storyId"] as string);
	        
	        string chatId = ev["chatId"] as string;
	        (chatAssets["chatConversation"] as GameObject).GetComponent<ChatConversation>().startFromSave(sc, ev, chatId);
	        (chatAssets["chatConversation"] as GameObject).GetComponent<ChatConversation>().setImage(chatAssets["chatSelector"] as GameObject);
	        
	        (chatAssets["chatSelector"] as GameObject).GetComponent<chatSelectorInterface>().sc = sc;
	        
	        if(!string.IsNullOrEmpty(ev["wordChat"] as string))
	            (chatAssets["chatSelector"] as GameObject).GetComponent<chatSelectorInterface>().actionClick = (KeywordActionInterface)(main.getObject("diary" + sc.getStoryId() + "/" + ev["wordChat"]).GetComponent(typeof(KeywordActionInterface)));
	
	        //position the conv away
	        float newX = 20000;
	        // Each restored conversation is parked at world x = 20000 until it is shown.
	        Vector3 tmpChatPos = (chatAssets["chatConversation"] as GameObject).transform.position;
	        tmpChatPos.x = newX;
	        (chatAssets["chatConversation"] as GameObject).transform.position = tmpChatPos;
	    }
	    
	    // A missing or zero saved offset leaves the current selectorOffset unchanged.
	    if(d["selectorOffset"] != null && System.Convert.ToInt32(d["selectorOffset"]) != 0)
	        selectorOffset = System.Convert.ToInt32(d["selectorOffset"]);
	    
	    updateScroll();
	    
	    // Runs after every restore, so the skip-text control starts hidden.
	    main.getObject("chatSkipText").SetActive(false);
	}
	
	/// <summary>
	/// Parks every conversation by setting its world x to 20000, while showChat brings one back by
	/// setting its local x to 0.
	/// </summary>
	private void  hideChats()
	{
	    main.getObject("chatSelectorsCurtain").SetActive(false);
	     //clear from behind things
	    GameObject chat = main.getObject("chatConversations");
	    for(int i = 0; i < chat.transform.childCount; i ++)
	    {
	        GameObject child = chat.transform.GetChild(i).gameObject;
	        //putback in an inactive good place where it will be reactivated when ve need it
	        float newX = 20000;
	        Vector3 tmpPos = child.transform.position;
	        tmpPos.x = newX;
	        child.transform.position = tmpPos;        
	    }
	}
	
	/// <summary>
	/// While a chat is running (actives &gt; 0), the call is ignored, so a running conversation
	/// cannot be swapped out by clicking another selector.
	/// </summary>
	public override void  showChat(GameObject chat)
	{
		if((actives > 0))
	      return;
	    
	    hideChats();
	    //set as visible
	    float newX2 = 0;
	    Vector3 tmpPos2 = chat.transform.localPosition;
	    tmpPos2.x = newX2;
	    chat.transform.localPosition = tmpPos2;
	}
	
	/// <summary>
	/// Runs once per finished chat. The blocking layer is removed only when the last running chat
	/// ends. Every selector then drops back to z = -9, and the one whose story id matches sc loses
	/// its talking icon.
	/// </summary>
	public override void  endConversation(storyController sc)
	{
		currentChat = null;
		actives--;
		if((actives == 0))
		{
		    ((SpriteRenderer) main.getObject("blockChat").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = false;
		    ((BoxCollider) main.getObject("blockChat").GetComponent(typeof(UnityEngine.BoxCollider))).enabled = false;
		    main.getObject("ChatBar/windowBar").SetActive(true);
		    main.getObject("desktopBlock").SetActive(false);
		    // chatBlock is moved to (30000, 30000), setting x and then y; startChat brings it back
		    // to (0, 0).
		    float newX = 30000;
		    Vector3 tmpPos = main.getObject("chatBlock").transform.position;
		    tmpPos.x = newX;
		    main.getObject("chatBlock").transform.position = tmpPos;
		    //return abobve
		    float newY = 30000;
		    Vector3 tmpPos2 = main.getObject("chatBlock").transform.position;
		    tmpPos2.y = newY;
		    main.getObject("chatBlock").transform.position = tmpPos2;
		}
	    //lets hide chat when he would need to be active
	    GameObject chat = main.getObject("chatSelectors");
	    for(int i = 0; i < chat.transform.childCount; i ++)
	    {
	        GameObject child = chat.transform.GetChild(i).gameObject;
	        float newZ3 = -9;
	        Vector3 tmpPos3 = child.transform.localPosition;
	        tmpPos3.z = newZ3;
	        child.transform.localPosition = tmpPos3;
	        //disable selector talking sprite in inactive
	        if(((chatSelectorInterface) child.GetComponent(typeof(chatSelectorInterface))).sc && ((chatSelectorInterface) child.GetComponent(typeof(chatSelectorInterface))).sc.getStoryId() == sc.getStoryId())
	            ((SpriteRenderer) child.transform.Find("tplchatSelectorChatIconTalking").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = false;
	    }
	    
	    main.getObject("chatSelectorsCurtain").SetActive(false);
	}
	
	/// <summary>
	/// Only the first selector with a matching story id is removed, together with its conversation;
	/// both go under "toRemove". If no selector matches, nothing else changes.
	/// </summary>
	public override void  removeChat(storyController sc)
	{
	    Transform chatSelectors = main.getObject("chatSelectors").transform;
	    GameObject toRemove = main.getObject("toRemove");
	    bool f = false;
	    for(int i = 0; i < chatSelectors.childCount; i ++)
	    {
	        // Every selector must have sc set here, since getStoryId is called without a check.
	        if(((chatSelectorInterface) chatSelectors.GetChild(i).GetComponent(typeof(chatSelectorInterface))).sc.getStoryId() != sc.getStoryId())
	            continue;
	            
	        f = true;
	        GameObject child = chatSelectors.GetChild(i).gameObject;
	        ((chatSelectorInterface)chatSelectors.GetChild(i).GetComponent(typeof(chatSelectorInterface))).chatGameObject.transform.parent = toRemove.transform;
	        chatSelectors.GetChild(i).transform.parent = toRemove.transform;
	        child.name = (child.name + "REMOVE")  ;
	        break;
	    }
	    
	    if(!f)
	            return;
	            
	    // The removed selector has already left "chatSelectors", so the remaining ones close the
	    // gap. For example, after removing the second of four, the rest sit at y 0, -22 and -44.
	    for(int i = 0; i < chatSelectors.childCount; i ++)
	    {
	        GameObject child = chatSelectors.GetChild(i).gameObject;
	        float newY = -22 * i;
	        Vector3 tmpPos = child.transform.localPosition;
	        tmpPos.y = newY;
	        child.transform.localPosition = tmpPos;
	    }
	    
	    // The list scrolls back to the top after each removal.
	    selectorOffset = 0;
	    updateScroll();
	}
	
	/// <summary>
	/// Instantiates the conversation and selector templates, parents them to their lists, and links
	/// the selector to its conversation through chatGameObject. The result is a Hashtable with the
	/// keys "chatConversation" and "chatSelector".
	/// </summary>
	private System.Collections.Hashtable createChatAssets()
	{
	     System.Collections.Hashtable cs = new System.Collections.Hashtable();
	    //new chat started
	    GameObject newChat = (GameObject) MonoBehaviour.Instantiate(main.getObject("tplChatConversation"));
	    newChat.transform.parent = main.getObject("chatConversations").transform;
	    newChat.transform.localPosition = new Vector3(0, 0, - 9);
	    
	    cs["chatConversation"] = newChat;
	    
	    GameObject newSelector = (GameObject) MonoBehaviour.Instantiate(main.getObject("tplchatSelector"));
	    ((chatSelectorInterface)(newSelector.GetComponent(typeof(chatSelectorInterface)))).chatGameObject = newChat;
	    newSelector.transform.parent = main.getObject("chatSelectors").transform;
	    // The new selector is already a child when childCount is read, so the third selector lands
	    // at y = -(3 - 1) * 22 = -44.
	    newSelector.transform.localPosition = new Vector3(0, -((main.getObject("chatSelectors").transform.childCount - 1) * 22), - 9);
	    float newZ20 = -50;
	    Vector3 tmpPos20 = newSelector.transform.localPosition;
	    tmpPos20.z = newZ20;
	    newSelector.transform.localPosition = tmpPos20;
	    
	    cs["chatSelector"] = newSelector;
	    return cs;
	}
	
	/// <summary>
	/// Looks up the chat definition by chatId in the "chats" table of the story data of ev["sc"]. A
	/// canceled event never repeats.
	/// </summary>
	public override void  dismissChat(System.Collections.Hashtable ev, storyController sController)
	{
	    string cId = ev["chatId"] as string;
	    System.Collections.Hashtable sd = (ev["sc"] as storyController).getStoryData();
	    
	    System.Collections.Hashtable chat = (((System.Collections.Hashtable)sd["chats"]) as System.Collections.Hashtable)[cId] as System.Collections.Hashtable;
	    
	    if (System.Convert.ToBoolean(ev["canceled"])) 
	        ev["repeat"] = false;
	    
	    // When not repeating, the "onMissingChat" events of chat entry "1" run if present, using
	    // sController. Otherwise the event itself is queued again.
	    if(!System.Convert.ToBoolean(ev["repeat"]))
	    {
	        if((((System.Collections.Hashtable)chat["1"])["onMissingChat"] != null))
	        {
	            main.@object.events.processEvents(((System.Collections.Hashtable)chat["1"])["onMissingChat"] as UnityScript.Lang.Array, sController);
	        }
	    }
	    else {
	        UnityScript.Lang.Array eventArray = new UnityScript.Lang.Array();
	        // Clearing "if" and "ifNot" changes the passed ev itself, so the re-queued event runs
	        // without its conditions being checked again.
	        ev["if"] = null;
	        ev["ifNot"] = null;
	        eventArray.push(ev);
	        
	        main.@object.events.processEvents(eventArray, ev["sc"] as storyController);
	    }
	}
	    
	/// <summary>
	/// If an email reply is in progress (its block collider is enabled), that reply is cancelled
	/// and the diary is hidden first. The chat block is then brought to (0, 0) and blockChat is
	/// enabled, which blocks the rest of the UI. actives is incremented on every call, whether the
	/// chat is new or reused.
	/// </summary>
	public override void  startChat(string id, storyController sController)
	{
		if((main.getObject("emailReplyBlock") 
		    && ((BoxCollider) main.getObject("emailReplyBlock").GetComponent(typeof(BoxCollider))).enabled))
		{
		    ((EmailController) main.getObject("Email").GetComponent(typeof(EmailController))).cancelResponse();
		    ((diaryController) main.getObject("diaryObject").GetComponent(typeof(diaryController))).hide();
		}
	    //block all other UI elements
	    float newX19 = 0;
	    Vector3 tmpPos19 = main.getObject("chatBlock").transform.position;
	    tmpPos19.x = newX19;
	    main.getObject("chatBlock").transform.position = tmpPos19;
	    float newY = 0;
	    Vector3 tmpPos20 = main.getObject("chatBlock").transform.position;
	    tmpPos20.y = newY;
	    main.getObject("chatBlock").transform.position = tmpPos20;
	    ((SpriteRenderer) main.getObject("blockChat").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
	    ((BoxCollider) main.getObject("blockChat").GetComponent(typeof(UnityEngine.BoxCollider))).enabled = true;
	    main.getObject("blockChat").SetActive(true);
	    actives ++;
	    //set possitiosn and unique active ones
	    ChatConversation newChat = null;
	    //show only active conversation
	    GameObject chat = main.getObject("chatConversations");
	    // The conversation whose story id matches goes to local x = 0 and all others are parked.
	    // If several match, the last one found becomes newChat.
	    for(int i = 0; i < chat.transform.childCount; i ++)
	    {
	        GameObject child = chat.transform.GetChild(i).gameObject;
	        if(((ChatConversation) child.GetComponent(typeof(ChatConversation))).getStoryController().getStoryId() == sController.getStoryId())
	        {
	            newChat = (ChatConversation)child.GetComponent(typeof(ChatConversation));
	            //show current
	            float newX = 0;
	            Vector3 tmpPos = child.transform.localPosition;
	            tmpPos.x = newX;
	            child.transform.localPosition = tmpPos;
	        }
	        else {
	            //putback in an inactive good place where it will be reactivated when ve need it
	            float newX2 = 20000;
	            Vector3 tmpPos2 = child.transform.position;
	            tmpPos2.x = newX2;
	            child.transform.position = tmpPos2;
	        }
	    }
	    
	    //take care of diary selectors
	    chatSelectorInterface newSelector = null;
	    GameObject chatS = main.getObject("chatSelectors");
	    for(int i = 0; i < chatS.transform.childCount; i ++)
	    {
	        GameObject child = chatS.transform.GetChild(i).gameObject;
	        // The matching selector is raised to z = -50 and shows its talking icon; the rest drop
	        // to z = -9.
	        if(((chatSelectorInterface) child.GetComponent(typeof(chatSelectorInterface))).sc.getStoryId() == sController.getStoryId())
	        {
	            float newZ2 = -50;
	            Vector3 tmpPos3 = child.transform.localPosition;
	            tmpPos3.z = newZ2;
	            child.transform.localPosition = tmpPos3;
	            //show current
	            newSelector = (chatSelectorInterface)child.GetComponent(typeof(chatSelectorInterface));
	            //activate talking sprite
	            ((SpriteRenderer) child.transform.Find("tplchatSelectorChatIconTalking").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
	        }
	        else {
	            float newZ = -9;
	            Vector3 tmpPos4 = child.transform.localPosition;
	            tmpPos4.z = newZ;
	            child.transform.localPosition = tmpPos4;
	        }
	    }
	    
	    // The curtain stays active until endConversation or hideChats turns it off.
	    main.getObject("chatSelectorsCurtain").SetActive(true);
	    
	    //if for id its found - set active - starts
	    if(newChat)
	    {
	        if(newSelector)
	        {
	            // An existing matching selector is brought to z = 0, in front of the other
	            // selectors.
	            float newZ3 = 0;
	            Vector3 tmpPos5 = newSelector.transform.localPosition;
	            tmpPos5.z = newZ3;
	            newSelector.transform.localPosition = tmpPos5;
	        }
	        // currentChat is assigned only after the conversation has started.
	        newChat.startChat(id, sController);
	        currentChat = newChat;
	    }
	    else {
	        // With no conversation for this story yet, a new pair is created, started, given its
	        // talking icon and linked to its selector image.
	        System.Collections.Hashtable cs = (createChatAssets());
	        (cs["chatConversation"] as GameObject).GetComponent<ChatConversation>().startChat(id, sController);
	        currentChat = (cs["chatConversation"] as GameObject).GetComponent<ChatConversation>();
	        ((SpriteRenderer) (cs["chatSelector"] as GameObject).transform.Find("tplchatSelectorChatIconTalking").GetComponent(typeof(UnityEngine.SpriteRenderer))).enabled = true;
	        (cs["chatConversation"] as GameObject).GetComponent<ChatConversation>().setImage(cs["chatSelector"] as GameObject);
	        //scroll to it if necessary
	        GameObject diaryLists = main.getObject("chatSelectors");
	        //scroll down to last element
	        if(diaryLists.transform.childCount > 3)
	            selectorOffset = diaryLists.transform.childCount - 3;
	        // With more than three selectors, the offset moves to the last window. For example,
	        // five selectors give an offset of 2, so the new selector at the bottom is visible.
	        updateScroll();
	    }
	}
	
	
}
