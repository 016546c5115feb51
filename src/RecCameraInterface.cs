/*
 * Plays a grow, hold and shrink animation on this object's scale, then moves it to world x 5000
 * and stops. move sets the scale to zero at local position (-298, -118) and starts state 1; time
 * advances at twice the frame time, so each grow or shrink phase lasts about 0.5 s and the hold
 * about 0.35 s.
 */
using UnityEngine;
using System;

[Serializable()]
public class RecCameraInterface : MonoBehaviour {
    bool moving = true;
    float time = 0;

    /// <summary>
    /// State 0 falls into the shrink branch, so with moving initially true the object shrinks and
    /// is sent to x 5000 before any move call.
    /// </summary>
    int state = 0;

    public virtual void Start() {
    }

    public virtual void Update() {
        if(!moving)
            return;

        time += Time.deltaTime*2;
        if(state==1) {
            float val = Mathfx.Berp(0, 80, time);

            Vector3 v = transform.localScale; v.x = val; transform.localScale = v;
            val = Mathfx.Berp(0, 80, time);
            v = transform.localScale; v.y = val; transform.localScale = v;

            if(time>=1) {
                time = 0;
                state = 2;
            }
        } else if(state==2) {
            if(time>=0.7f){
                time = 0;
                state = 3;
            }
        } else {
            // Reached for state 3 and for the initial state 0; once time reaches 1, Update does
            // nothing until move is called.
            float val = Mathfx.Berp(80, 0, time);

            Vector3 v = transform.localScale; v.x = val; transform.localScale = v;
            val = Mathfx.Berp(80, 0, time);
            v = transform.localScale; v.y = val; transform.localScale = v;

            if(time>=1) {
                int val2 = 5000;
                Vector3 v2 = transform.position; v2.x = val2; transform.position = v2;
                
                moving = false;
            }
        }
    }

    public virtual void move () {
        int val = 0;
        Vector3 v = transform.localScale; v.x = val; transform.localScale = v;
        val = 0;
        v = transform.localScale; v.y = val; transform.localScale = v;

        val = -298;
        v = transform.localPosition; v.x = val; transform.localPosition = v;
        val = -118;
        v = transform.localPosition; v.y = val; transform.localPosition = v;
        
        moving = true;
        time = 0;
        state = 1;
    }

    public virtual void Main() {}
}
