/*
 * Tracks whether the clock counts as shown and drives the show and hide states of its Animator.
 * Both setters do nothing while the main menu is open or when the flag already has the requested
 * value. When main.time is 405 they change the flag but play no animation. notShowClock blocks
 * only the show animation.
 */
using UnityEngine;

[System.Serializable] public class  ClockInterface:MonoBehaviour {
	private bool meActive = false;
    private Animator meAnimator;
	private bool meAnimationPlayed = false;
    [System.NonSerialized]
    public static bool notShowClock = false;
	public virtual void Start () {
		// The Animator is fetched in Start, so setEnabled or setDisabled must not be called before
		// Start has run.
		meAnimator = GetComponent("Animator") as Animator;
	}
	public virtual void Update () {
	}
	public virtual bool isActive () {
		return meActive;
	}
	public virtual void setEnabled(){
		if(main.@object.menuOpen)
            return;
        if(meActive)
            return;
        meActive = true;
        if(main.time == 405)
            return;
        if(!notShowClock)
            meAnimator.Play ("show");
	}
	public virtual void setDisabled(){
		if(main.@object.menuOpen)
            return;
        if(!meActive)
            return;
        meActive = false;
        if(main.time == 405)
            return;
        meAnimator.Play ("hide");
	}
}
