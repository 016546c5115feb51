/*
 * Turns a span of TextMeshPro characters into a clickable word. Update runs initFunction once,
 * which asks the TextController two levels up whether the span qualifies and caches that object's
 * TextMeshPro. Only then does hovering fade the span toward green through color(). Releasing the
 * left button over it calls addKeyword, and a refused span makes a PhoneController or
 * ChatConversation further up the hierarchy skip text.
 */
using UnityEngine;
using TMPro;
using System;

[Serializable]
public class TextControllerWordInterface : MonoBehaviour {
	/// <summary>
	/// Inclusive character indices into the TextMeshPro's characterInfo; color() tints every
	/// character from first to last.
	/// </summary>
	public int first;
	public int last;
	public int word;
	public float size;
	public int page;
	public bool colored=true;
	public bool ready;
	public bool init;
	private Boolean isCollisionable;
	private float time;
	private Color32 originalColor = new Color32(255,255,255,255);
	private Color32 selectedColor = new Color32(0,255,0,255);
	private string status="toStandard";
	private TextMeshPro m_TextMeshPro;

	public virtual void Start () {
	}

	public virtual void initFunction(){
		init=true;
		// Without a grandparent, isCollisionable stays false and m_TextMeshPro stays unset, so
		// Update returns before color() could reach the missing mesh.
		if(!transform.parent.parent)return;
		isCollisionable=((TextController)transform.parent.parent.gameObject.GetComponent(typeof(TextController))).checkInterval(first,last,false);
		m_TextMeshPro=(TextMeshPro)transform.parent.parent.GetComponent(typeof(TextMeshPro));
	}

	public virtual void addKeyword(){
		if(!((TextController)transform.parent.parent.gameObject.GetComponent(typeof(TextController))).checkInterval(first,last,true,this.gameObject)){
			if(transform.parent && transform.parent.parent && transform.parent.parent.parent && (PhoneController)transform.parent.parent.parent.GetComponent(typeof(PhoneController)))((PhoneController)transform.parent.parent.parent.GetComponent(typeof(PhoneController))).skipText();
            if (transform.parent && transform.parent.parent && transform.parent.parent.parent && transform.parent.parent.parent.parent && transform.parent.parent.parent.parent.parent && (ChatConversation)transform.parent.parent.parent.parent.parent.GetComponent(typeof(ChatConversation))) ((ChatConversation)transform.parent.parent.parent.parent.parent.GetComponent(typeof(ChatConversation))).skipText();
        }
	}
	
	public virtual void color() {
		Color32[] vertices = m_TextMeshPro.textInfo.meshInfo[0].colors32;
		int i=0;
		int index=0;
		Color32 newColor;
		for(i=first;i<=last;i++){
			// Each character owns four vertices starting at vertexIndex in the first sub-mesh, so
			// all four get the same colour.
			index=m_TextMeshPro.textInfo.characterInfo[i].vertexIndex;
			// At time 0.5 the lerp gives about (128,255,128), halfway between white and green.
			newColor = Color.Lerp(originalColor, selectedColor,time);
			vertices[index + 0] = newColor;
			vertices[index + 1] = newColor;
			vertices[index + 2] = newColor;
			vertices[index + 3] = newColor;
		}
        Mesh mesh = m_TextMeshPro.textInfo.meshInfo[0].mesh;
        // Writing the array back to the mesh is what makes the edited colours appear.
        mesh.colors32=vertices;
	}

	/// <summary>
	/// The hover tint of a clickable word of a coloured text: time runs to 1 while the pointer is
	/// over it ("toColor") and back to 0 after it leaves, over 0.25 s of real time.
	/// </summary>
	public virtual void Update () {
		if(!init)initFunction();
		if(!colored || !isCollisionable)return;
		if(status=="toColor" && time<1)time=Mathf.Min(1,time+Time.unscaledDeltaTime*4);
		else if(status=="toStandard" && time>0)time=Mathf.Max(0,time-Time.unscaledDeltaTime*4);
		else return;
		color();
	}

	public virtual void OnMouseExit () {
		mouseController mouseController = (mouseController)main.getObject("mouse").GetComponent(typeof(mouseController));
		mouseController.setMouse("standard");
		status="toStandard";
	}

	public virtual void OnMouseOver () {
		status="toColor";
		if(Input.GetMouseButtonUp(0))addKeyword();
	}

	public virtual void Main (){}
}
