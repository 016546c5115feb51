/*
 * Clickable end-game button that swaps between two sprites and, when clicked while enabled, ends
 * the game by one of two paths. setEnabled only takes effect while the button is activable, and
 * setInactivable forces the disabled sprite and blocks enabling until setActivable is called
 * again.
 */
using UnityEngine;
using System;

[Serializable()]
public class MonitorEndGame : MonoBehaviour {
    public Sprite enabledSpr;
    public Sprite disabledSpr;

    private bool isEnabled = false;
    private bool isActivable = true;

    public virtual void Start () {
        
    }

    public virtual void setEnabled() {
        if(!isActivable)
            return;

        SpriteRenderer spr = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        spr.sprite = enabledSpr;
        isEnabled = true;
    }

    public virtual void setActivable() {
        isActivable = true;
    }

    public virtual void setInactivable() {
        isActivable = false;
        setDisabled();
    }

    public virtual void setDisabled() {
        SpriteRenderer spr = GetComponent(typeof(SpriteRenderer)) as SpriteRenderer;
        spr.sprite = disabledSpr;
        isEnabled = false;
    }

    /// <summary>
    /// Acts on a left-button release over the collider; day 0 at hour 12 or earlier also grants
    /// achievement L28, then the UninstallController on "uninstallContainer" runs if main.fbi is
    /// false, otherwise preEndGame("uninstallPostFbi") is called.
    /// </summary>
    public virtual void OnMouseOver () {
        if(isEnabled) {
            if(Input.GetMouseButtonUp(0)) {
                ClockInterface.notShowClock = true;

                if(main.day==0 && main.hour <= 12)
                    main.@object.setAchievement("L28");

                //LOS ARCHIVOS QUEDAN AQUI SOLO SI NO HA PASADO EL FBI
                if(!main.@object.fbi)
                    ( main.getObject("uninstallContainer").GetComponent(typeof(UninstallController)) as UninstallController).startUninstall();
                else
                    main.@object.preEndGame("uninstallPostFbi");
            }
        }
    }
    
    public virtual void Main () {}
}
