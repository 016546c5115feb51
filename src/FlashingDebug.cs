/*
 * Empty component: Start does nothing and there are no other members.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable] public class  FlashingDebug:MonoBehaviour {
     public virtual void Start () {
     }
}
