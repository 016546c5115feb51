/*
 * Shows the chosen user level on this sprite and on the monitor menu, and sets the matching camera
 * limit.
 */
using System;
using UnityEngine;

[Serializable]
public class levelController : MonoBehaviour
{
    public Sprite[] levelImages = new Sprite[5];

    public Sprite[] levelNumbers = new Sprite[5];

    private bool ownStart;

    [NonSerialized]
    public static int level = 1;

    /// <summary>
    /// levelImages is indexed by i and levelNumbers by i - 1, so with five-element arrays i must be
    /// 1 to 4. Levels 1, 2 and 3 set userMaxCams to 9, 16 and 25, and levels 2 and 3 also grant
    /// achievements; any other level leaves the limit unchanged.
    /// </summary>
    public virtual void setLevel(int i)
    {
        level = i;
        ((SpriteRenderer)GetComponent(typeof(SpriteRenderer))).sprite = levelImages[i];
        main.@object.userLevel = i;
        if (main.@object.userLevel == 1) main.@object.userMaxCams = 9;
        else if (main.@object.userLevel == 2)
        {
            main.@object.userMaxCams = 16;
            main.@object.setAchievement("L21");
        }
        else if (main.@object.userLevel == 3)
        {
            main.@object.userMaxCams = 25;
            main.@object.setAchievement("L22");
        }
        ((SpriteRenderer)main.getObject("MonitorRightMenuLevel").GetComponent(typeof(SpriteRenderer))).sprite = levelNumbers[i - 1];
        if (main.getObject("MonitorLeftMenuPopup")) main.getObject("MonitorLeftMenuPopup").SetActive(false);
    }

    public virtual void Start()
    {
        
    }

    public virtual void Update()
    {
        if (!ownStart) ownStart = true;
    }
}
