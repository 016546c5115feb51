/*
 * Highlights an object by swapping its renderer material to outline and showing an optional child
 * named exclamation, then restores the material captured once by Start.
 */
using UnityEngine;

[System.Serializable]
public class changeNotifyInterface : MonoBehaviour
{
	public Material outline;
	
	private Material oldOutline;
	
	private bool started;

	public changeNotifyInterface()
	{
	}
	
	public virtual void Start()
	{
		// The guard lets setLight call Start first, so the original material is captured before it
		// is overwritten.
		if (started)
			return;
		oldOutline = ((Renderer)this.GetComponent(typeof(Renderer))).material;

		started = true;
	}
	
	public virtual void setLight()
	{
		Start();
		((Renderer)this.GetComponent(typeof(Renderer))).material = outline;
		if ((bool)this.transform.Find("exclamation"))
			this.transform.Find("exclamation").gameObject.SetActive(true);
	}

	public virtual void setFullUnlight()
	{
		Start();
		((Renderer)this.GetComponent(typeof(Renderer))).material = setUnlight();
	}

	public virtual Material setUnlight()
	{
		if ((bool)this.transform.Find("exclamation"))
			this.transform.Find("exclamation").gameObject.SetActive(false);
		// Hides the marker only; the caller must apply the returned material, as setFullUnlight
		// does.
		return oldOutline;
	}

	public virtual void Main()
	{
	}
}
