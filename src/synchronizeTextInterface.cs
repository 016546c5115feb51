/*
 * Copies a TextMesh's text into this object's TextMeshPro every frame. Until setOriginal supplies
 * a source, Update does nothing.
 */
using UnityEngine;

[System.Serializable]
public class synchronizeTextInterface : MonoBehaviour {
	private TextMesh original;
	private TMPro.TextMeshPro myText;

	public void setOriginal(TextMesh o){
		original = o;
	}

	public void Start () {
		myText = (TMPro.TextMeshPro)GetComponent(typeof(TMPro.TextMeshPro));
	}

	public void Update () {
		if(!original)return;
		myText.text = original.text;
	}
}
