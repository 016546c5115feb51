/*
 * A credits arrow that pages the menuCreditsText TextMeshPro. Past the last page it asks
 * MenuController for the next credits block and shows page 1. Before page 1 it asks for the
 * previous block and shows its last page. Every click also enables the prev arrow's collider and
 * renderer.
 */
using UnityEngine;

[System.Serializable]
public class menuCreditsArrow : MonoBehaviour
{
	public string type;
	private int maxCreditsId=2;
	public int currentPage=0;
	public menuCreditsArrow theOther;
	private TMPro.TextMeshPro theText;
	
	public virtual void Start ()
	{
		theText = (TMPro.TextMeshPro)main.getObject("menuCreditsText").GetComponent(typeof(TMPro.TextMeshPro));
	}
	
	public virtual void Update (){}
	
	public virtual void OnMouseOver ()
	{
		if(Input.GetMouseButtonUp(0))
		{
			((Collider)main.getObject("menuCredits_prev").GetComponent(typeof(Collider))).enabled = true;
			((Renderer)main.getObject("menuCredits_prev").GetComponent(typeof(Renderer))).enabled = true;
			
			((AudioSource)main.getObject("menuClickSound").GetComponent(typeof(AudioSource))).Play();
			int op = ((TMPro.TextMeshPro)main.getObject("menuCreditsText").GetComponent(typeof(TMPro.TextMeshPro))).pageToDisplay;
			
			if(type == "next")
			{
				op+=1;
				
				// With 3 pages, next on page 3 gives an op of 4, which is above 3, so nextCredits
				// is called and op goes back to 1.
				if(op>((TMPro.TextMeshPro)main.getObject("menuCreditsText").GetComponent(typeof(TMPro.TextMeshPro))).textInfo.pageCount)
				{
					((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).nextCredits();
					op = 1;
				}
			}else if(type == "prev")
			{
				op-=1;
				
				// pageToDisplay counts from 1, so any value below 1 moves to the previous block.
				if(op<1)
				{
					((MenuController)main.getObject("menu").GetComponent(typeof(MenuController))).prevCredits();
					op = ((TMPro.TextMeshPro)main.getObject("menuCreditsText").GetComponent(typeof(TMPro.TextMeshPro))).textInfo.pageCount;
				}
			}
			
			((TMPro.TextMeshPro)main.getObject("menuCreditsText").GetComponent(typeof(TMPro.TextMeshPro))).pageToDisplay = op;
		}
	}
	
	public virtual void Main(){}
}
