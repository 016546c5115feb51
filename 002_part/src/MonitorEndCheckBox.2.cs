using UnityEngine;
using System;

/// <summary>
/// Holds the sprites and flag for an end-game check box; no behaviour is wired to them here.
/// </summary>
[Serializable()]
public class MonitorEndCheckBox : MonoBehaviour
{
    public bool activated=false;
    public Sprite enabledSpr;
    public Sprite disabledSpr;

    public virtual void Start()
    {
	
    }

    public virtual void OnMouseOver() {
    }

    public virtual void Main()
    {

    }
}
