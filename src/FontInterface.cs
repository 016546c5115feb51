/*
 * Holds a single TextMeshPro font asset assigned in the inspector.
 */
using UnityEngine;

[System.Serializable]
public class FontInterface : MonoBehaviour{
public TMPro.TMP_FontAsset font;

public virtual void Main(  ){
}

}
