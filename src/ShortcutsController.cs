using UnityEngine;

[System.Serializable]
public class ShortcutsController : MonoBehaviour {
  /// <summary>
  /// Set on the first Update so that the cached object lookups run only once.
  /// </summary>
  private bool ownInit;
  private GameObject chat;
  private GameObject phone;
  private GameObject door;
  private GameObject emailReplyBlock;
  public ShortcutsController() {}
  public virtual void  Start()
	{
	}
  /// <summary>
  /// In the right-facing view only the door conversation is advanced. Otherwise the chat (when it
  /// has a current chat) and the phone (when active) can both skip text on the same press.
  /// </summary>
  public virtual void  spacePressed()
  {
    if (main.@object.getDirection()=="right"){
      if(((main.getObject("doorConversation").GetComponent(typeof(DoorConversationController)) as DoorConversationController).conversationActive)==true)(main.getObject("doorConversation").GetComponent(typeof(DoorConversationController)) as DoorConversationController).skipText();
    } else {
      if(((main.getObject("Chat").GetComponent(typeof(ChatController)) as ChatController).getCurrenChat())!=null)(main.getObject("Chat").GetComponent(typeof(ChatController)) as ChatController).skipText();
      if(((main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).isActive)==true)(main.getObject("Phone").GetComponent(typeof(PhoneController)) as PhoneController).skipText();
    }
  }
  /// <summary>
  /// Tab does nothing in the right-facing view and cycles the desktop apps otherwise.
  /// </summary>
  public virtual void tabPressed()
  {
    if (main.@object.getDirection()=="right"){
    } else {
      main.winManager.nextApp();
    }
  }
    /// <summary>
    /// In the right-facing view, Return clicks the default button of the first active popup,
    /// checked in this order: fastfood, market, bed, work info, work feedback. Otherwise the key is
    /// passed to the browser.
    /// </summary>
    public virtual void enterPressed()
    {
      if (main.@object.getDirection()=="right"){
      if(main.getObject("fridgeOrderFoodFastfood").activeInHierarchy==true)(main.getObject("fridgeOrderFoodFastfood/fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton)) as orderButton).click();
      else if(main.getObject("fridgeOrderFoodMarket").activeInHierarchy==true)(main.getObject("fridgeOrderFoodMarket/fridgeOrderFoodOrderButton").GetComponent(typeof(orderButton)) as orderButton).click();

      else if(main.getObject("bedOptions").activeInHierarchy==true)(main.getObject("bedOptionStartSleep").GetComponent(typeof(bedControllerInterface)) as bedControllerInterface).sleep();
      else if(main.getObject("workInfo").activeInHierarchy==true)
      {
        // The accept button must both exist and be active before it is clicked, so Return does
        // nothing while the work info panel lacks a usable accept button.
        if((main.getObject("workInfoAccept") != false)&&(main.getObject("workInfoAccept").activeInHierarchy==true))(main.getObject("workInfoAccept").GetComponent(typeof(workButtonInterface)) as workButtonInterface).click();
      }
      else if(main.getObject("workFeedback").activeInHierarchy==true)(main.getObject("workFeedbackClose").GetComponent(typeof(workButtonInterface)) as workButtonInterface).close();
      } else {
        (main.getObject("Browser").GetComponent(typeof(BrowserController)) as BrowserController).enterPressed();
      }
  }
    public virtual void openMenu()
    {
       main.@object.showMenu();
    }
  public virtual void escapePressed()
  {
    // The menu counts as open when its x position is exactly 0, and Escape closes it before any
    // other check.
    if(main.getObject("menu").transform.position.x==0)
    {
      main.@object.hideMenu();
    }else if (main.@object.getDirection()=="right"){
      // If any one of these popups is active, Escape closes popups; otherwise it opens the menu.
      if((main.getObject("fridgeOrderFoodFastfood").activeInHierarchy==true)||(main.getObject("fridgeOrderFoodMarket").activeInHierarchy==true)||(main.getObject("workInfo").activeInHierarchy==true)||(main.getObject("workFeedback").activeInHierarchy==true)||(main.getObject("bedOptions").activeInHierarchy==true)||(main.getObject("doorFeedback").activeInHierarchy==true)||(main.getObject("itemInfoPopup").activeInHierarchy==true)||(main.getObject("prizeHolderPopup").activeInHierarchy==true)){
        // Door and work feedback are closed through their own close buttons instead of the generic
        // hide path below.
        if(main.getObject("doorFeedback").activeInHierarchy==true)(main.getObject("doorFeedbackClose").GetComponent(typeof(doorPopupButton)) as doorPopupButton).close();
        else if(main.getObject("workFeedback").activeInHierarchy==true)(main.getObject("workFeedbackClose").GetComponent(typeof(workButtonInterface)) as workButtonInterface).close();
        else{
          // Escape is ignored while the prize popup is shown during preEnding.
          if((main.getObject("prizeHolderPopup").activeInHierarchy==true)&&(main.@object.preEnding==true))return;
          // When the prize popup shows its close info, Escape clicks that button and stops there
          // instead of hiding all popups.
          if((main.getObject("prizeHolderPopup").activeInHierarchy==true)&&(main.getObject("prizeHolderPopupCloseInfo").activeInHierarchy==true)){(        main.getObject("prizeHolderPopupCloseInfo").GetComponent(typeof(prizeButtonInterface)) as prizeButtonInterface).click();return;}
          (main.getObject("popUpBlock").GetComponent(typeof(popUpBlockUI)) as popUpBlockUI).unblock();
          // Generic close path: after the popup block is released, a pop sound plays at volume
          // 0.85 and hidePopUps hides the popups.
          main.playSoundFromResources("alpha/Suck Pop Message2",0.85f);
          main.@object.hidePopUps();
        }
      } else {
        openMenu();
      }
    } else {
      // In the desktop view an open newspaper is closed first, then an open diary, and only then
      // the last opened app.
      if(((main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)) as newspapperColliderController).isOpen)==true)(main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)) as newspapperColliderController).hide();
      else if(((main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).diaryOpen)==true)(main.getObject("diaryObject").GetComponent(typeof(diaryController)) as diaryController).hide();
      else {
        AppController app = main.winManager.getLastOpen() as AppController;
        // If there is no last app, or it is not visible, Escape opens the menu instead.
        if ((!app)||((app as AppController).isVisible()==false))
        {
          openMenu();
        }else if((app as AppController).type=="Email"){
          // In Email, Escape goes back from an open message to the incoming list, and a second
          // press closes the app.
          if(main.getObject("emailOpen").activeInHierarchy==true)(app as EmailController).showIncoming();
          else main.winManager.closeApp(app.type);
        }else if((app as AppController).type=="MonitorCameras"){
          // A selected camera counts as open unless its view sits at x of -200 or less, so Escape
          // closes the camera view before closing the camera app.
          if(!(main.getObject("camsSelectedCam").transform.position.x<=-200))(main.getObject("camsSelectedCamClose").GetComponent(typeof(selectedCameraInterfaceClose)) as selectedCameraInterfaceClose).close();
          else main.winManager.closeApp(app.type);
        } else {
          main.winManager.closeApp(app.type);
        }
      }
    }
  }
  public virtual void Update()
  {
    // First frame only: the chat, phone, door and email reply block objects are looked up and
    // cached for later frames.
    if (ownInit==false)
    {
      ownInit = true;
      chat = main.getObject("Chat");
      phone = main.getObject("Phone");
      door = main.getObject("doorConversation");
      emailReplyBlock = main.getObject("emailReplyBlock");

      // If the email reply block's collider is enabled on that first frame, the rest of Update is
      // skipped for the frame.
      if((emailReplyBlock != false)&&((main.getObject("emailReplyBlock").GetComponent(typeof(BoxCollider)) as BoxCollider).enabled==true))
      {
        return;
      }
    }
    // While any conversation is running only Space is read, so Escape, Tab, Return and F10 are
    // ignored until it ends.
    if((chat.GetComponent(typeof(ChatController)) as ChatController).actives>0){
        if (Input.GetKeyDown(KeyCode.Space))spacePressed();
    } else if((phone.GetComponent(typeof(PhoneController)) as PhoneController).conversationActive==true){
      if (Input.GetKeyDown(KeyCode.Space))spacePressed();
    }else if((door.GetComponent(typeof(DoorConversationController)) as DoorConversationController).conversationActive==true){
      if (Input.GetKeyDown(KeyCode.Space))spacePressed();
    } else {
      // No keys are handled while the ending screen sits at the origin in x and y, or while the
      // email reply block's collider is enabled.
      if(main.getObject("endingGame").transform.position.x==0 && main.getObject("endingGame").transform.position.y==0)return;
      if((emailReplyBlock != false)&&((main.getObject("emailReplyBlock").GetComponent(typeof(BoxCollider)) as BoxCollider).enabled==true))return;
      if (Input.GetKeyDown(KeyCode.Escape))escapePressed();
      else if (Input.GetKeyDown(KeyCode.Tab))tabPressed();
      else if (Input.GetKeyDown(KeyCode.Return))enterPressed();
      else if (Input.GetKeyDown(KeyCode.Space))spacePressed();
      else if (Input.GetKeyDown(KeyCode.F10)){
      // F10 opens the menu only when menuOpen is false.
      if(main.@object.menuOpen==true)return;
      main.@object.showMenu();
      }
    }
  }
  public virtual void Main()
  {
    
  }
}
