/*
 * Swaps this TextMesh among three assigned fonts and keeps its MeshRenderer material equal to the
 * current font's material. Each setter changes both together, and Update repeats the material copy
 * every frame so a font set by other code is followed too.
 */
using System;
using UnityEngine;

[Serializable()]
public class StaticLangFont : MonoBehaviour
{
	public Font latinFont;
	public Font cyrillicFont;
	public Font chineseFont;
	private int waitUpdate;
	public virtual void Start()
	{
	}

	public virtual void Update()
	{
		((Renderer)(MeshRenderer)GetComponent(typeof(MeshRenderer))).material = ((TextMesh)GetComponent(typeof(TextMesh))).font.material;
	}

	public virtual void setLatin()
	{
		((TextMesh)GetComponent(typeof(TextMesh))).font = latinFont;
		((Renderer)(MeshRenderer)GetComponent(typeof(MeshRenderer))).material = ((TextMesh)GetComponent(typeof(TextMesh))).font.material;
	}

	public virtual void setCyrillic()
	{
		((TextMesh)GetComponent(typeof(TextMesh))).font = cyrillicFont;
		((Renderer)(MeshRenderer)GetComponent(typeof(MeshRenderer))).material = ((TextMesh)GetComponent(typeof(TextMesh))).font.material;
	}

	public virtual void setChinese()
	{
		((TextMesh)GetComponent(typeof(TextMesh))).font = chineseFont;
		((Renderer)(MeshRenderer)GetComponent(typeof(MeshRenderer))).material = ((TextMesh)GetComponent(typeof(TextMesh))).font.material;
	}
}
