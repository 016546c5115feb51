using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the two spoken conversations, the phone call (PhoneController) and the visitor at the door
/// (DoorConversationController). Each gives its own behaviour for these steps; the base does nothing.
/// </summary>
[System.Serializable]
public class conversationInterface : AppController
{
    public virtual void keywordOverCallbak(keywordInterface kw) { }
    public virtual void setMyResponse(string text, Hashtable nextStep) { }
    public virtual void selectCallbak() { }
    public virtual void chooseDefault() { }
    public virtual void setConversation(Hashtable conversationItem) { }
    public virtual void startConversation(Hashtable data, storyController scRef) { }
    public virtual void endConversationOption() { }
    public virtual void skipText(string type) { }
    public virtual void endConversation() { }

    // Phone only
    public virtual void fakeCall() { }
    public virtual void startConversation(Hashtable data, storyController scRef, string type) { }
    public virtual void hangupPhone() { }
    public virtual void pickupPhone() { }
    public virtual void pickupPhone(string wait, storyController scw) { }
}
