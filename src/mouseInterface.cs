/*
 * Empty MonoBehaviour whose Start, Update and Main hooks do nothing.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
[Serializable]
public class mouseInterface : MonoBehaviour {
	public virtual void Start(){
	}
	public virtual void Update(){
	}
	public virtual void Main(){
	}
}
