using UnityEngine;
using System;

/// <summary>
/// The rest of the end-game check box (MonitorEndCheckbox.cs): the sprites and flag kept beside it; no
/// behaviour is wired to them.
/// </summary>
public partial class MonitorEndCheckbox : MonoBehaviour
{
    public bool activated=false;
    public Sprite enabledSpr;
    public Sprite disabledSpr;

    public virtual void Start()
    {
	
    }
}
