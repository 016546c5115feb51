/*
 * Closes the fridge door two seconds after fridgeDoorOpen is set, then shows the mouse object
 * again and unlocks the cursor. The timer uses unscaled delta time, so a changed timeScale does
 * not slow it.
 */
using UnityEngine;

[System.Serializable]
public class ShowFridgeController : MonoBehaviour {
  public bool fridgeDoorOpen;
  private float fridgeDoorOpenWaitTime;
  public ShowFridgeController() {}
  public virtual void Update()
  {
    if(fridgeDoorOpen==false)return;
    fridgeDoorOpenWaitTime+=Time.unscaledDeltaTime;
    if(fridgeDoorOpenWaitTime<2)return;
    fridgeDoorOpen = false;
    fridgeDoorOpenWaitTime = 0;
    (main.getObject("fridgeDoorClose").GetComponent(typeof(fridgeDoorClick)) as fridgeDoorClick).close();
    main.getObject("mouse").SetActive(true);
    Cursor.lockState = CursorLockMode.None;
  }
  public virtual void Main()
  {
    
  }
  
}
