/*
 * Shows a word as five stacked TextMeshPro layers, styled from a source text object, and then
 * flies it to the diary object. config fills the layers and resets the timer. startMoving fixes
 * the start point, end point and speed. Update moves the object each frame until it arrives, then
 * puts it at x 50000 under addWordTlpPool.
 */
using UnityEngine;
using TMPro;

[System.Serializable]
public class addWord : MonoBehaviour
{
	public string word;

	public string id;

	public float fontSize;

	public bool isMoving;

	private float isMovingTime;

	private Vector3 isMovingStartPosition;

	private Vector3 isMovingEndPosition;

	/// <summary>
	/// Progress per second of elapsed time; it stays 1 until startMoving sets it.
	/// </summary>
	private float multiply;

	public addWord()
	{
		multiply = 1f;
	}

	public virtual void Start()
	{
	}

	public virtual bool startMoving()
	{
		isMoving = true;
		isMovingStartPosition = base.transform.position;
		int num = -900;
		Vector3 localPosition = base.transform.localPosition;
		float num2 = (localPosition.z = num);
		Vector3 vector2 = (base.transform.localPosition = localPosition);
		isMovingEndPosition = main.getObject("diary").transform.position;
		// Dividing 400 by the distance makes the word travel at 400 units per second whatever the
		// distance. For a distance of 200, multiply is 2 and the trip takes 0.5 seconds.
		multiply = 400f / Vector3.Distance(isMovingStartPosition, isMovingEndPosition);
		return true;
	}

	public virtual void Update()
	{
		if (isMoving)
		{
			// Accumulates main's unscaled delta. Mathf.Lerp clamps progress to 1, so x and y land
			// on the diary's position while z keeps the value startMoving gave it.
			isMovingTime += main.@object.getUnscaledDelta();
			float num = isMovingTime * multiply;
			float num2 = Mathf.Lerp(isMovingStartPosition.x, isMovingEndPosition.x, num);
			Vector3 vector = base.transform.position;
			float num3 = (vector.x = num2);
			Vector3 vector2 = (base.transform.position = vector);
			float num4 = Mathf.Lerp(isMovingStartPosition.y, isMovingEndPosition.y, num);
			Vector3 vector3 = base.transform.position;
			float num5 = (vector3.y = num4);
			Vector3 vector4 = (base.transform.position = vector3);
			// Once progress reaches 1, movement stops, the word goes to x 50000 and is reparented
			// under addWordTlpPool.
			if (num >= 1f)
			{
				isMoving = false;
				int num6 = 50000;
				Vector3 vector5 = base.transform.position;
				float num7 = (vector5.x = num6);
				Vector3 vector6 = (base.transform.position = vector5);
				base.transform.parent = main.getObject("addWordTlpPool").transform;
			}
		}
	}

	/// <summary>
	/// Copies the creator's font and alignment to five child texts. Child 0 is white; children 1 to
	/// 4 are black and also take the creator's scale. A null or empty word becomes the empty
	/// string.
	/// </summary>
	public virtual void config(string word, GameObject creator)
	{
		isMovingTime = 0f;
		if (string.IsNullOrEmpty(word))
		{
			word = string.Empty;
		}
		TextMeshPro textMesh = (TextMeshPro)base.transform.GetChild(0).gameObject.GetComponent(typeof(TextMeshPro));
		TextContainer textContainer = (TextContainer)base.transform.GetChild(0).gameObject.GetComponent(typeof(TextContainer));
		TextMeshPro text = (TextMeshPro)base.transform.GetChild(1).gameObject.GetComponent(typeof(TextMeshPro));
		TextContainer textContainer2 = (TextContainer)base.transform.GetChild(1).gameObject.GetComponent(typeof(TextContainer));
		TextMeshPro text2 = (TextMeshPro)base.transform.GetChild(2).gameObject.GetComponent(typeof(TextMeshPro));
		TextContainer textContainer3 = (TextContainer)base.transform.GetChild(2).gameObject.GetComponent(typeof(TextContainer));
		TextMeshPro text3 = (TextMeshPro)base.transform.GetChild(3).gameObject.GetComponent(typeof(TextMeshPro));
		TextContainer textContainer4 = (TextContainer)base.transform.GetChild(3).gameObject.GetComponent(typeof(TextContainer));
		TextMeshPro text4 = (TextMeshPro)base.transform.GetChild(4).gameObject.GetComponent(typeof(TextMeshPro));
		TextContainer textContainer5 = (TextContainer)base.transform.GetChild(4).gameObject.GetComponent(typeof(TextContainer));
		textMesh.text = word;
		TextMeshPro textMeshPro = (TextMeshPro)creator.GetComponent(typeof(TextMeshPro));
		textMesh.font = textMeshPro.font;
		textMesh.renderer.material.SetFloat("_StencilComp", 0f);
		textMesh.fontSize = textMeshPro.fontSize;
		// Size of child 0: 60 when the creator is tplitemTextContainer; else this component's
		// fontSize when it is above 1; else the creator's size when that is above 1; else the
		// creator's size times 100, so 0.45 becomes 45. Children 1 to 4 copy the result.
		if (((Object)creator).name == "tplitemTextContainer")
		{
			textMesh.fontSize = 60f;
		}
		else if (fontSize > 1f)
		{
			textMesh.fontSize = fontSize;
		}
		else if (textMeshPro.fontSize * 100f > 100f)
		{
			textMesh.fontSize = textMeshPro.fontSize;
		}
		else
		{
			textMesh.fontSize = textMeshPro.fontSize * 100f;
		}
		textMesh.enableWordWrapping = false;
		textMesh.color = Color.white;
		textMesh.alignment = textMeshPro.alignment;
		text.text = word;
		text.transform.localScale = textMeshPro.transform.localScale;
		text.font = textMeshPro.font;
		text.alignment = textMeshPro.alignment;
		text.renderer.material.SetFloat("_StencilComp", 0f);
		text.fontSize = textMesh.fontSize;
		text.enableWordWrapping = false;
		text.color = Color.black;
		text2.text = word;
		text2.transform.localScale = textMeshPro.transform.localScale;
		text2.alignment = textMeshPro.alignment;
		text2.font = textMeshPro.font;
		text2.renderer.material.SetFloat("_StencilComp", 0f);
		text2.fontSize = textMesh.fontSize;
		text2.enableWordWrapping = false;
		text2.color = Color.black;
		text3.text = word;
		text3.transform.localScale = textMeshPro.transform.localScale;
		text3.alignment = textMeshPro.alignment;
		text3.font = textMeshPro.font;
		text3.renderer.material.SetFloat("_StencilComp", 0f);
		text3.fontSize = textMesh.fontSize;
		text3.enableWordWrapping = false;
		text3.color = Color.black;
		text4.text = word;
		text4.transform.localScale = textMeshPro.transform.localScale;
		text4.alignment = textMeshPro.alignment;
		text4.font = textMeshPro.font;
		text4.renderer.material.SetFloat("_StencilComp", 0f);
		text4.fontSize = textMesh.fontSize;
		text4.enableWordWrapping = false;
		text4.color = Color.black;
	}

	public virtual void Main()
	{
	}
}
