/*
 * Makes a diary question a clickable element that expands into its answer options. A left-button
 * release over it only sets a flag, and the next Update calls openOptions. openOptions refreshes
 * and reveals every sibling under the same parent, repositions them, closes any other open
 * question through the diaryController, plays a pop sound, hides itself and registers itself as
 * the open question. closeSelector reverses this by hiding sibling questions and keyword entries,
 * showing this object again and clearing the open question.
 */
using UnityEngine;
using TMPro;

[System.Serializable]

public class keywordInterfaceDiaryShow : MonoBehaviour
{

	private Color disableColor; /* Setted to a disabled color */
	bool ownStart = false;
	bool showNextFrame = false;

	public keywordInterfaceDiaryShow(){
		disableColor = new Color (0.7f, 0.7f, 0.7f);
	}


	/* Opens the options of the question one frame after the mouse click was released over it. */
	public void Update() {

		if (ownStart == false) {
			ownStart = true;
		}

		if (showNextFrame == true) {
			showNextFrame = false;
			openOptions ();
		}
	
	}

	/* Sets disabled color and stops its beat effect */

	public virtual void setDisable(){
		(GetComponent(typeof(TextMeshProUGUI)) as TextMeshProUGUI).color = disableColor;
		// redimText is optional, so the beat is stopped only when that component is present.
		if ((GetComponent(typeof(redimText)) as redimText)) {
			(GetComponent(typeof(redimText)) as redimText).noBeat();
		}
	}

	public virtual void closeSelector (){
		for (int i = 0; i < transform.parent.transform.childCount; i++) {
			GameObject hijo = transform.parent.transform.GetChild (i).gameObject;
			if (hijo.name.Contains ("_question")) {
				hijo.SetActive (false);
			}
			if ((hijo.GetComponent(typeof(keywordInterfaceDiary)) as keywordInterfaceDiary)) {
				hijo.SetActive (false);
			}
		}
		// Re-activates this object after the loop in case one of the hide rules matched it, since
		// it is a child of the same parent.
		gameObject.SetActive (true);
		((diaryController)main.getObject ("diaryObject").GetComponent(typeof(diaryController))).setOpenQuestion ((keywordInterfaceDiaryShow)null);
	}
	public virtual void openOptions(){
		for (int i = 0; i < transform.parent.transform.childCount; i++) {
			GameObject hijo = transform.parent.transform.GetChild (i).gameObject;
			if ((hijo.GetComponent(typeof(keywordInterfaceDiary)) as keywordInterfaceDiary)) {
				((keywordInterfaceDiary)(hijo.GetComponent(typeof(keywordInterfaceDiary)) as keywordInterfaceDiary)).updateText ();
			}

			// Every child is activated here, this question included, before it hides itself
			// further down.
			hijo.SetActive (true);
		}
		((selectorPositioner)transform.parent.GetComponent(typeof(selectorPositioner))).reposition ();
		((diaryController)main.getObject ("diaryObject").GetComponent(typeof(diaryController))).closeOpenQuestion ();
		main.playSoundFromResources ("alpha/POP");
		// Hiding happens only after the loop, because the loop has just re-activated this object
		// along with its siblings.
		gameObject.SetActive (false);

		((diaryController)main.getObject ("diaryObject").GetComponent(typeof(diaryController))).setOpenQuestion (this);
	}

	public virtual void OnMouseOver(){
		if (Input.GetMouseButtonUp (0)) {
			showNextFrame = true;
		}
	}


	public virtual void Main (){
	}

}
