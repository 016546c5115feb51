/*
 * Swaps a renderer's material between an outline material and its original one, on hover and on
 * selection. While the object is selected, the mouse hover callbacks leave the material alone.
 * When activeOver is false, both hover paths do nothing. emulateEnter skips the selection check.
 */
using UnityEngine;

[System.Serializable]
public partial class OnMouseOutline : MonoBehaviour
{
	public Material outline;
	public Material oldOutline;
	private bool firstFrame;
	private int firstFrameCount;
	private bool mouseOver;
	private Renderer rend;
	public bool initOnStart;
	private bool isSelected;
	public bool activeOver = true;
	
	public virtual void Start()
	{
		this.rend = (Renderer)GetComponent(typeof(Renderer));
		// Keeps an oldOutline assigned in the inspector; otherwise the material present at Start
		// is what exit and deselect restore.
		if (this.rend && !this.oldOutline)
			this.oldOutline = this.rend.material;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void off()
	{
		if (!this.oldOutline)
			return;
		if (!this.rend)
			return;
		this.rend.material = this.oldOutline;
	}
	
	public virtual void on()
	{
		if (!this.outline)
			return;
		if (!this.rend)
			return;
		this.rend.material = this.outline;
	}

	public virtual void setSelected()
	{
		if (!this.outline)
			return;
		// Set only when an outline exists, so hover events stop changing the material until
		// setDeselected.
		this.isSelected = true;
		if (this.rend)
			this.rend.material = this.outline;
	}
	
	public virtual void setDeselected()
	{
		if (!this.oldOutline)
			return;
		this.isSelected = false;
		if (this.rend)
			this.rend.material = this.oldOutline;
	}
	
	public virtual void OnMouseExit()
	{
		if (!isSelected)
			mouseExit();
	}
	
	public virtual void OnMouseEnter()
	{
		if (!isSelected)
			mouseEnter();
	}
	
	/// <summary>
	/// Unlike OnMouseEnter, this applies the hover outline even while the object is selected.
	/// </summary>
	public virtual void emulateEnter()
	{
		mouseEnter();
	}
	
	public virtual void mouseExit()
	{
		if (!activeOver)
			return;
		mouseOver = false;
		if (this.rend)
			this.rend.material = this.oldOutline;
	}

	public virtual void mouseEnter()
	{
		if (!activeOver)
			return;
		mouseOver = true;
		if (this.rend && this.outline)
			this.rend.material = this.outline;
	}

	public virtual void Main()
	{
	}
}
