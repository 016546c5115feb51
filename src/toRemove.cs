/*
 * Declares two int-backed enums, Direction and redimTextStatus, and a behaviour, toRemove, whose
 * only method, Main, is empty.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public enum Direction : int {
    Up = 0,
    Down = 1,
    Bar = 2,
}

[Serializable]
public enum redimTextStatus : int {
    toBig = 0,
    toSmall = 1,
    none = 2,
}

[Serializable]
public class toRemove : MonoBehaviour {
    public virtual void Main(){}
}
