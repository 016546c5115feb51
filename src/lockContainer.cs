/*
 * Picks the lock background sprite that matches the matrix size passed to setMatrix.
 */
using UnityEngine;

[System.Serializable]
public class lockContainer : MonoBehaviour
{
	public Sprite Matrix3;
	public Sprite Matrix4;
	public Sprite Matrix5;
	public Sprite Matrix6;

	public lockContainer(){
	}

	public void Start(){
	
	}

	public void Update(){
	}

	public virtual void setMatrix(int n){
		// Sizes 2 and 3 share the Matrix3 sprite, and values outside 2 to 6 leave the sprite
		// unchanged.
		if (n == 2) {
			GetComponent<SpriteRenderer> ().sprite = Matrix3;
		}
		if (n == 3) {
			GetComponent<SpriteRenderer> ().sprite = Matrix3;
		}
		if (n == 4) {
			GetComponent<SpriteRenderer> ().sprite = Matrix4;
		}
		if (n == 5) {
			GetComponent<SpriteRenderer> ().sprite = Matrix5;
		}
		if (n == 6) {
			GetComponent<SpriteRenderer> ().sprite = Matrix6;
		}
	}

	public virtual void Main (){
	}

}
