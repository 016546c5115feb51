/*
 * Jitters the parent object: on start the Animator gets a random speed between 0.1 and 1, and
 * every frame the parent moves by a random offset between -0.5 and 0.5 along either x or y.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityScript.Lang;

[Serializable]
public class NewBehaviourScript : MonoBehaviour {
    public virtual void Start(){
        Animator anim = (Animator)GetComponent(typeof(Animator));
        anim.speed = UnityEngine.Random.Range(0.1f,1f);
    }
    public virtual void Update(){
        float randomOffset = UnityEngine.Random.Range(- 0.5f,0.5f);
        // A draw above 1 from Range(0,2) moves x, otherwise y, so the two axes have roughly even
        // odds and z never changes.
        if (!(UnityEngine.Random.Range(0f,2f) <= 1)){
            float val = transform.parent.position.x + randomOffset;
            var c = transform.parent.position;
            c.x = val;
            transform.parent.position = c;
        }
        else {
            float val2 = transform.parent.position.y + randomOffset;
            var c2 = transform.parent.position;
            c2.y = val2;
            transform.parent.position = c2;
        }
    }
    public virtual void Main(){}
}
