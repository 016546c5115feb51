/*
 * Empty behaviour: Start, Update and Main do nothing, and the enable field is never read.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;

[Serializable]
public class tmpTest : MonoBehaviour {
    private bool enable;
    public virtual void Start(){
    }
    public virtual void Update(){
    }
    public virtual void Main(){}
}
