/*
 * Keeps the most recent branch ids passed to addreturnBranching, at most three of them, and places
 * its panel when opened.
 */
using UnityEngine;

[System.Serializable]
public class returnBranchingsController : AppController {

  public UnityScript.Lang.Array returnBranchings;
  
  public returnBranchingsController() {}
  public override void  Start()
  {
    // Initialize empty returnBranchings set
    returnBranchings = new UnityScript.Lang.Array();
  }
  public override void  addreturnBranching(string id) {
    Debug.Log("AÑADO GRABACION "+id+" ("+returnBranchings.Count+")");
    // Once three entries exist, the oldest id is shifted off before the new one is pushed, keeping
    // the count at three; for example [a,b,c] plus d gives [b,c,d].
    if (returnBranchings.Count >= 3)
    {
      Debug.Log("ELIMINO");
      returnBranchings.Shift();
      returnBranchings.Push(id);
    } else {
      Debug.Log("NO ELIMINO");
      returnBranchings.Add(id);
    }
  }
  public override UnityScript.Lang.Array getreturnBranchings()
  {
    return(returnBranchings);
  }
  public override void  open()
  {
    // Hide the Send button
    main.getObject("returnBranchingsSend").SetActive(false);
    // Opening sets the panel's y position to 36 and keeps its x and z.
    int var = 36;
    Vector3 loc = main.getObject("returnBranchings").transform.position;
    loc.y = var;
    main.getObject("returnBranchings").transform.position = loc;
  }
}
