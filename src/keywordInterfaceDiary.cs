using UnityEngine;
using System.Collections;
using TMPro;

[System.Serializable]
public class keywordInterfaceDiary : MonoBehaviour
{
	public string id; /* Keyword identifier used in related circles. */
	public string text; /* Word shown in diary. */
	public string zone; /* Related circle. */
	public storyController sc; /* Reference to storycontroller is used to get the keyword information and mark the keyword as found. */
	public UnityEngine.Color32 overColor; /* Color shown when cursor is over the keyword. */
	public UnityEngine.Color32 normalColor; /* Color shown when cursor is not over the keyword. */
	bool normalColorConfigured = false; /* Enabled if color is already set. */
	public bool isMain; /* Indicates if the keyword is a main one (shown big and centered) or a secondary one (centered and shown below the main keyword). */
	public int updateCollider = 0;
	public bool updatingCollider = false;
	bool ownStart = false;

	public void Start(){
	}

	/* Updates the text shown by the keyword and writes it. */
	public virtual void updateText(){
		// Keywords without an id are left untouched; getKeywordInfo is not consulted for them.
		if(string.IsNullOrEmpty(id)){ 
			return;
		}


		Hashtable data = (Hashtable)sc.getKeywordInfo (id);
		(GetComponent (typeof(TextMeshProUGUI)) as TextMeshProUGUI).SetText( main.@object.getString (data ["text"] as string));
	}

	public void Update() {
		// One-time setup runs on the first Update instead of Start, so sc and id assigned after
		// creation are in place by then.
		if (!this.ownStart) {
			Hashtable data = (Hashtable)sc.getKeywordInfo (id);

			/* Adds the dontCloseDiary component to the keyword if it is missing. */
			if (!(GetComponent (typeof(dontCloseDiary)) as dontCloseDiary)) {
				gameObject.AddComponent (typeof(dontCloseDiary));
			}
				
			(GetComponent(typeof(TextMeshProUGUI)) as TextMeshProUGUI).SetText(main.@object.getString (data["text"] as string));

			// Collider is sized to the rendered text: a preferred size of 120x30 gives extents of
			// 60 and 15.
			Vector2 mySize = (GetComponent(typeof(TextMeshProUGUI)) as TextMeshProUGUI).GetPreferredValues ();
			float hw = mySize.x / 2;
			Vector3 extents = (GetComponent (typeof(BoxCollider)) as BoxCollider).extents;
			extents.x = hw;
			(GetComponent (typeof(BoxCollider)) as BoxCollider).extents = extents;
			float hh = mySize.y / 2;
			extents = (GetComponent (typeof(BoxCollider)) as BoxCollider).extents;
			extents.y = hh;
			(GetComponent (typeof(BoxCollider)) as BoxCollider).extents = extents;

			// Left-aligned text grows rightward from the pivot, so the collider centre moves right
			// by its half width; otherwise it moves left by the same amount.
			if ((GetComponent (typeof(TextMeshProUGUI)) as TextMeshProUGUI).alignment == TextAlignmentOptions.Left) {
				float x = (GetComponent (typeof(BoxCollider)) as BoxCollider).extents.x;
				Vector3 center = (GetComponent (typeof(BoxCollider)) as BoxCollider).center;
				center.x = x;
				(GetComponent (typeof(BoxCollider)) as BoxCollider).center = center;
			} else {
				float x = -(GetComponent (typeof(BoxCollider)) as BoxCollider).extents.x;
				Vector3 center = (GetComponent (typeof(BoxCollider)) as BoxCollider).center;
				center.x = x;
				(GetComponent (typeof(BoxCollider)) as BoxCollider).center = center;
			}

			// Set last so a failure above retries the setup on the next frame.
			ownStart = true;
		}
	}

	/* Shows they keyword with low light color. */
	public virtual void setLight(){
		(GetComponent(typeof(TextMeshProUGUI)) as TextMeshProUGUI).color = new Color(0.66015625f,0.66015625f,0.66015625f);
	}

	/* Shows the keyword with dark color */
	public virtual void setDark(){
		(GetComponent(typeof(TextMeshProUGUI)) as TextMeshProUGUI).color = new Color(0.17578125f,0.3046875f,0.44921875f);
	}

	/* When mouse enters the keyword, all circle words' color isn't highlighted */
	public virtual void OnMouseEnter(){
		((keywordInterfaceDiary)transform.parent.GetChild(0).gameObject.GetComponent(typeof(keywordInterfaceDiary))).setLight();
		((keywordInterfaceDiary)transform.parent.GetChild(1).gameObject.GetComponent(typeof(keywordInterfaceDiary))).setLight();
		((keywordInterfaceDiary)transform.parent.GetChild(2).gameObject.GetComponent(typeof(keywordInterfaceDiary))).setLight();
		// Runs after the three siblings are dimmed so this keyword ends up the only dark one; the
		// parent needs at least three children holding keywordInterfaceDiary.
		setDark();
	}

	public virtual void OnMouseExit(){
	}

	/* Opens the circle related to the word when mouse click is released over it. */
	public virtual void OnMouseOver(){
		// Acts on button release over the word, not on press.
		if (Input.GetMouseButtonUp (0)) {
			// The variable name joins the story id, "_ws" and the zone, e.g. story "s1" and zone
			// "2" give "s1_ws2".
			string q = sc.getStoryId() + "_ws" + zone;
			main.@object.setVar(q, true);
			sc.addKeyword (id);

			((keywordInterface)main.getObject (transform.parent.parent.name + "/diaryWord" + id).GetComponent(typeof(keywordInterface))).relatedCircle = zone;
		}
	}

	public virtual void Main (){
	}

}
