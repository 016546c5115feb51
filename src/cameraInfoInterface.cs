/*
 * Shows a message on a TextMesh and clears it once more than 3 seconds of myTime.deltaTime have
 * built up; each setText call restarts that countdown.
 */
using UnityEngine;

[System.Serializable]
public class cameraInfoInterface : MonoBehaviour
{
	private float initTime;
	private bool _active;
	
	public virtual void Start (){}
	
	public virtual void Update ()
	{
		if(!_active)
			return;
		
		initTime+=myTime.deltaTime;
		
		if(initTime>3)
		{
			_active = false;
			((TextMesh)GetComponent(typeof(TextMesh))).text = string.Empty;
		}
	}
	
	public virtual void setText(string t)
	{
		((TextMesh)GetComponent(typeof(TextMesh))).text = t;
		
		initTime = 0;
		_active = true;
	}
	public virtual void Main() { }
}
