using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Boo.Lang;

[System.Serializable]
public partial class TextController : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler 
{
	public bool	colored = true;
	public bool	shadowed	;
	public bool	isBreakLine	;
	public bool	hasText	;
	public bool	notColliders;
	public TMPro.TMP_FontAsset	originalFont;

	private int	keywordsFound	= 0;
	private System.Collections.Hashtable	keywords	;
	private System.Collections.Hashtable	words	;
	private System.Collections.Hashtable 	originalReplace;
	private bool	containsLinks;
	private storyController 	sc;
	public bool	simpleText	;
	public bool	forceCheckWords	;
	public string	cleanText;
	public string	originalText	;
	public bool	foregrounded	;
	public int	clickableWords;
	public UnityScript.Lang.Array	clickableWordsArray	;
	public string 	originalId;
	public bool	polygon	;
	private System.Collections.Hashtable	textEvents	= new System.Collections.Hashtable();
	
	public static string getText( string t )
	{
		TextController txtCtrl = new TextController(); 
		return txtCtrl.getSimpleText(t);
	}
	
	public virtual string getSimpleText( string t )
	{
		simpleText = true;
		return parseText(t);
	}
	
	public virtual void changeStoryController( storyController story )
	{
		sc = story;
	}
	
	/// <summary>
	/// Replaces each {%name} token in the text, looking it up in this order: story variables, the
	/// rep table, then main.genericVars. A variable that is not found becomes "!name". Each pass
	/// removes every copy of the matched token, so the loop ends once no tokens remain.
	/// </summary>
	public static string replaceText( string text )
	{
		return replaceText(text, null, null);
	}

	public static string replaceText( string text, storyController sc, System.Collections.Hashtable rep )
	{
		string varPattern = @"\{%(.*?)\}"; // Variables to replace are encapsulated in {% }
		while (true) {

			System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(text,varPattern);
			if (!match.Success) {
				break;
			}
			string val = match.Value; // Matched match
			// For example, "{%city}" gives varName "city".
			string varName = match.Value.Replace( "{%" , string.Empty ).Replace("}", string.Empty ); // Clean variable without symbols
			string aux = string.Empty;
			if( sc && RuntimeServices.ToBool( main.@object.getVar(varName,sc) ) )
			{
				aux = main.@object.getVar(varName,sc) as string;
				// A story value containing "string" is an id. The marker is stripped and the value
				// is looked up per story, with double quotes removed.
				if( aux.Contains( "string" ) )
				{
					aux = aux.Replace( "string", string.Empty );
					aux = ( main.@object.getString ( sc.getStoryId(), aux ) as string ).Replace( "\"", string.Empty );
				}
			}
			else if( rep != null && RuntimeServices.ToBool( rep[varName] ) )
			{
				// "reward" is stored as a boxed int, so it is unboxed instead of cast to string.
				if( varName == "reward" ){
					aux = (RuntimeServices.UnboxInt32(rep[varName]).ToString());
				}
				else aux = rep[varName] as string;
			}
			else if( RuntimeServices.ToBool( main.genericVars[varName] ) ){
				aux = main.genericVars[varName] as string;
			}
			else
			{
				aux = "!" + varName;
			}
			// A resolved value containing "_" is treated as a text id and looked up with the "~"
			// suffix.
			if( aux.Contains( "_" ) )
				text = text.Replace( val, main.@object.getString( aux + "~" ) );
			else
				text = text.Replace( val, aux );
		}
		return text;
	}
	
	public virtual void clearText()
	{
		setText(string.Empty,null);
	}

	public virtual void setText( string text, storyController story )
	{
		setText(text,story,null);
	}
	
	public virtual void setText( string text, storyController story, System.Collections.Hashtable replace )
	{
		originalId = null;

		// Text holding "~" is an id reference. Only the part before the first "~" is kept as
		// originalId, and the shown text is the string looked up as id + "~".
		if( text.Contains( "~" ) ){	
			string[] idArray = text.Split( "~"[0] );
			for (int i = 0; i < idArray.Length; i++)
			{
				if (i == 0) originalId = idArray[0];
			}
			text = main.@object.getString( originalId + "~" );
		}
		
		// originalText, originalReplace and sc are stored before parsing, so restart can rebuild
		// the same text after a keyword is collected.
		originalText = text;
		originalReplace = replace;
		sc = story;
		if( originalReplace != null )
			text = replaceText(text, null, originalReplace);
		
		parseText(text);
	}
	
	public virtual void empty()
	{

		originalId = null;
		originalText = null;
		originalReplace = null;
		(GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).SetText(string.Empty);
	}
	
	
	[Boo.Lang.DuckTyped]
	public virtual object getEvent( int pos )
	{
		// Events are keyed by the position's string form.
		return RuntimeServices.ToBool( textEvents[pos.ToString()] ) ? textEvents[pos.ToString()] : null;
	}
	
	
	/// <summary>
	/// Builds one clickable object per character. Each one holds a collider (BoxCollider, or
	/// BoxCollider2D when polygon is set), a TextControllerWordInterface whose first and last are
	/// both i, an optional marker, and an optional highlight.
	/// </summary>
	private void processChinese( TMPro.TMP_TextInfo myTextInfo, TMPro.TextMeshPro shadowTM, GameObject container )
	{
		BoxCollider attrColBox = null;
		BoxCollider2D attrColBox2D = null;
		int newVertexIndex = 0;
		Color32[] shadowColors = null;
		Color32 c0 = default(Color32);
		Mesh shadowMesh = null;
		float smallestScale = 0;
		UnityScript.Lang.Array arrayOfHighlightGameObjects = new UnityScript.Lang.Array();
		int leftCloseToMeToo = 0;
		// Add one game object and controller per character
		for (int i = 0; i < (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.characterCount; i++)
		{
			float baseline = myTextInfo.lineInfo[myTextInfo.characterInfo[i].lineNumber].baseline;
			float ascender = myTextInfo.lineInfo[myTextInfo.characterInfo[i].lineNumber].ascender;
			float descender = myTextInfo.lineInfo[myTextInfo.characterInfo[i].lineNumber].descender;

			// Create shadow text for coloring if necessary (doesn't support rotation)
			if( shadowed && sc.diaryState == string.Empty ){
				if( checkInterval(i, i, false) ){
					// Each character is a quad with four vertices starting at vertexIndex, so all
					// four get the same color.
					shadowColors = shadowTM.textInfo.meshInfo[0].colors32; // read existing colors
					for( int k = i; k <= i; k++ ){	
						newVertexIndex = shadowTM.textInfo.characterInfo[k].vertexIndex;
						c0 = new Color32(153, 51, 0, 255);
						shadowColors[newVertexIndex + 0] = c0;
						shadowColors[newVertexIndex + 1] = c0;
						shadowColors[newVertexIndex + 2] = c0;
						shadowColors[newVertexIndex + 3] = c0;
					}
					shadowMesh = shadowTM.textInfo.meshInfo[0].mesh;
					shadowMesh.colors32 = shadowColors;
				}
			}
			
			// Add boxcollider and controller
			GameObject chinese = new GameObject( ("word" + i ) );
			if( !polygon )
				attrColBox = chinese.AddComponent( typeof(BoxCollider) ) as BoxCollider;
			if( polygon )
				attrColBox2D = chinese.AddComponent( typeof(BoxCollider2D) ) as BoxCollider2D;
			
			TextControllerWordInterface wordCtrl = chinese.AddComponent( typeof(TextControllerWordInterface) ) as TextControllerWordInterface;
			wordCtrl.colored = colored;
			wordCtrl.first = i;
			wordCtrl.last = i;
			wordCtrl.word = i;
			wordCtrl.ready = true;
			TMPro.TMP_CharacterInfo firstCharacterInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.characterInfo[i];
			TMPro.TMP_CharacterInfo lastCharacterInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.characterInfo[i];

			if( !checkInterval(wordCtrl.first, wordCtrl.last, false)  ){
				if( !polygon ){
					attrColBox.enabled = false;	// If it can't be clicked, disable box collider
					wordCtrl.enabled = false;		// ... and disable controller
				}
				else{
					attrColBox2D.enabled = false;	// If it can't be clicked, disable box collider
					wordCtrl.enabled = false;		// ... and disable controller
				}
			}

			wordCtrl.size = firstCharacterInfo.pointSize;
			
			// These are half the width and height of the character's box in world space. They are
			// later added to topLeft to find the box center.
			float halfY = ( transform.TransformPoint( lastCharacterInfo.bottomRight ).y - transform.TransformPoint( firstCharacterInfo.topLeft ).y ) / 2;
			float halfX = ( transform.TransformPoint( lastCharacterInfo.bottomRight ).x - transform.TransformPoint( firstCharacterInfo.topLeft ).x ) / 2;

			// The first page whose character range holds this character. When none matches, the
			// page stays 0.
			int whichPage = 0;
			for( int p = 0 ; p < (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.pageCount ; p++ ){
				TMPro.TMP_PageInfo myPageInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.pageInfo[p];
				if( i >= myPageInfo.firstCharacterIndex && i <= myPageInfo.lastCharacterIndex ){
					whichPage = p;
					break;
				}
			}
			wordCtrl.page = whichPage;
			
			bool isWorldVisible = checkInterval(i, i, false);

			// Add markers on front text meshpos
			if( transform.parent.name == "Newspapper" && checkIfWord(i, i) && (! this.name.Contains("Shadow")) && sc && sc.diaryState == string.Empty )
			{
				GameObject test5  = new GameObject();
				Vector3 markerScale = test5.transform.localScale;
				markerScale.y = 15 ;
				test5.transform.localScale = markerScale;
				markerScale = test5.transform.localScale;
				markerScale.x = 1 ;
				test5.transform.localScale = markerScale;
				test5.transform.parent = chinese.transform;
				test5.transform.localPosition = Vector2.zero;
				SpriteRenderer sp = test5.AddComponent( typeof(SpriteRenderer) ) as SpriteRenderer;
				sp.sprite = (main.getObject("markerTpl").GetComponent( typeof(SpriteRenderer) ) as SpriteRenderer).sprite;
				
				Color markerColor = sp.color;
				if(  isWorldVisible )
					markerColor.a = 0.92f;
				else
					markerColor.a = 0.18f;
				sp.color = markerColor;
			}
			
			chinese.transform.parent = container.transform;
			
			float axix = 0f;
			if( name != "textCamera" )
				chinese.layer = gameObject.layer;	// Assign to text layer
			
			// Determines text size. Mainly affects chat section but also style for main text window
			if( chinese.transform.parent.parent.name == "chatText" || chinese.transform.parent.parent.name == "phoneSoundOther" ){
				axix = 3;
			}
			else{
				axix = 2;
			}
			
			float haxix = halfX;
			float haxiy = halfY;

			halfY = this.transform.TransformPoint( firstCharacterInfo.topLeft ).y + halfY;
			halfX = this.transform.TransformPoint( firstCharacterInfo.topLeft ).x + halfX;
			
			
			Vector3 wordScale = chinese.transform.localScale;
			if( firstCharacterInfo.pointSize > 100 ){
				// Collider width is the world half-width times axix, plus padding from the point
				// size. For example, halfX 1.5, axix 2 and pointSize 40 give 3 + 2 = 5. Sizes over
				// 100 use /14 for wider padding.
				wordScale.x = ( Mathf.Abs( ( haxix * axix ) ) + firstCharacterInfo.pointSize / 14 );
			}
			else{
				wordScale.x = ( Mathf.Abs( ( haxix * axix ) ) + firstCharacterInfo.pointSize / 20 );
			}
			chinese.transform.localScale = wordScale;
			wordScale = chinese.transform.localScale;
			wordScale.y = ( Mathf.Abs( ( haxiy ) ) * axix );
			chinese.transform.localScale = wordScale;
			Vector3 wordPosition = chinese.transform.position;
			wordPosition.x = halfX;
			wordPosition.y = halfY;
			chinese.transform.position = wordPosition;
			Vector3 wordLocalPosition = chinese.transform.localPosition;
			// z = 0.5 puts the collider just behind the text plane. Chat text uses -52 instead, to
			// stay in front.
			wordLocalPosition.z = 0.5f;
			chinese.transform.localPosition = wordLocalPosition;
			
			if( chinese.transform.parent.parent.name == "chatText" ){
				wordLocalPosition = chinese.transform.localPosition;
				wordLocalPosition.z = -52; // put chat text ever on top of the rest
				chinese.transform.localPosition = wordLocalPosition;
			}

			// Buildup keywords array for future triggers
			if( checkInterval( wordCtrl.first, wordCtrl.last, false ) ){
				// Collects the first clickable entry and then only the entries that directly
				// follow it in index order.
				if( leftCloseToMeToo == 0 ){
					leftCloseToMeToo = i;
					clickableWordsArray.push( chinese );
				}
				else if( leftCloseToMeToo+1 == i ){
					clickableWordsArray.push( chinese );
					leftCloseToMeToo = i;
				}
			}
			
			chinese.AddComponent( typeof(dontCloseDiary) );

			// Pick largest word height
			if( smallestScale < chinese.transform.localScale.y )
				smallestScale = chinese.transform.localScale.y;
			
			// Size collider
			if( polygon ){}
			else if( this && this.transform.parent && this.transform.parent.name == "Newspapper" ){
				Vector3 boxExtents = attrColBox.extents;
				boxExtents.x = .55f;
				boxExtents.y = .7f;
				attrColBox.extents = boxExtents;
				Vector3 boxCenter = attrColBox.center;
				boxCenter.y = 0;
				attrColBox.center = boxCenter;
			}
			else{
				Vector3 boxExtents = attrColBox.extents;
				boxExtents.x = .55f;
				boxExtents.y = .7f;
				attrColBox.extents = boxExtents;
				Vector3 boxCenter = attrColBox.center;
				boxCenter.y = 0;
				attrColBox.center = boxCenter;
			}
			
			// Disable controller if page is different than 0
			if( wordCtrl.page > 0 )
				wordCtrl.gameObject.SetActive(false);
			
			if( checkIfWord(i, i) && foregrounded && sc.diaryState == string.Empty ){
				GameObject q = new GameObject("test");
				q.transform.parent = container.transform;
				SpriteRenderer spriteVisitable = q.AddComponent( typeof(SpriteRenderer) ) as SpriteRenderer;
				if( checkInterval(i, i, false) )
					spriteVisitable.sprite = (main.getObject("tplenabledWord").GetComponent( typeof(SpriteRenderer) ) as SpriteRenderer).sprite;
				else{
					spriteVisitable.sprite = (main.getObject("tpldisabledWord").GetComponent( typeof(SpriteRenderer) ) as SpriteRenderer).sprite;
					
					if( this.transform.parent.name == "Web" )
					{
						Color webColor = spriteVisitable.color;
						webColor.r = 0.796875f;
						webColor.g = 0.796875f;
						webColor.b = 0.796875f;
						spriteVisitable.color = webColor;
					}
				}
				arrayOfHighlightGameObjects.push( q );
				q.transform.localPosition = chinese.transform.localPosition;
				Vector3 highlightPosition = q.transform.localPosition;
				// The highlight sits on the line's descender and spans ascender minus descender,
				// so it covers the full line height whatever the glyph size.
				highlightPosition.y = descender;
				q.transform.localPosition = highlightPosition;
				q.transform.localScale = chinese.transform.localScale;
				Vector3 highlightScale = q.transform.localScale;
				highlightScale.y = ascender - descender;
				q.transform.localScale = highlightScale;
			}
			
			// initFunction runs last, after first, last, page, size and the transform are all set.
			wordCtrl.initFunction();
		}
	}
	
	/// <summary>
	/// Same as processChinese, but builds one object per TextMeshPro word, spanning
	/// firstCharacterIndex to lastCharacterIndex.
	/// </summary>
	private void processLatin( TMPro.TMP_TextInfo myTextInfo, TMPro.TextMeshPro shadowTM, GameObject container )
	{
		BoxCollider attrColBox = null;
		BoxCollider2D attrColBox2D = null;
		int newVertexIndex = 0;
		Color32[] shadowColors = null;
		Color32 c0 = default(Color32);
		Mesh shadowMesh = null;
		float smallestScale = 0;
		UnityScript.Lang.Array arrayOfHighlightGameObjects = new UnityScript.Lang.Array();
		int leftCloseToMeToo = 0;

		// Add one word game object and controller per word
		for (int i = 0; i < (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.wordCount; i++)
		{
			TMPro.TMP_WordInfo currentWord = myTextInfo.wordInfo[i];
			float baseline = myTextInfo.lineInfo[myTextInfo.characterInfo[currentWord.firstCharacterIndex].lineNumber].baseline;
			float ascender = myTextInfo.lineInfo[myTextInfo.characterInfo[currentWord.firstCharacterIndex].lineNumber].ascender;
			float descender = myTextInfo.lineInfo[myTextInfo.characterInfo[currentWord.firstCharacterIndex].lineNumber].descender;
	
			// Words with no characters are skipped before any object is created.
			if( currentWord.lastCharacterIndex < 0 )	// If empty word, there's not reason to create
				continue;

			// Create shadow text for coloring if necessary (doesn't support rotation)
			if( shadowed && sc.diaryState == string.Empty ){
				if( checkInterval(currentWord.firstCharacterIndex, currentWord.lastCharacterIndex, false) ){
					shadowColors = shadowTM.textInfo.meshInfo[0].colors32; // read existing colors
					for( int k = currentWord.firstCharacterIndex; k < currentWord.lastCharacterIndex; k++ ){	
						newVertexIndex = shadowTM.textInfo.characterInfo[k].vertexIndex;
						c0 = new Color32(153, 51, 0, 255);
						shadowColors[newVertexIndex + 0] = c0;
						shadowColors[newVertexIndex + 1] = c0;
						shadowColors[newVertexIndex + 2] = c0;
						shadowColors[newVertexIndex + 3] = c0;
					}
					shadowMesh = shadowTM.textInfo.meshInfo[0].mesh;
					shadowMesh.colors32 = shadowColors;	// Write new colors
				}
			}
			

			// Add boxcollider and controller
			GameObject go = new GameObject( ("word" + i ) );
			if( !polygon )
				attrColBox = go.AddComponent( typeof(BoxCollider) ) as BoxCollider;
			if( polygon )
				attrColBox2D = go.AddComponent( typeof(BoxCollider2D) ) as BoxCollider2D;
			
			TextControllerWordInterface wordCtrl = go.AddComponent( typeof(TextControllerWordInterface) ) as TextControllerWordInterface;
			wordCtrl.colored = colored;
			wordCtrl.first = currentWord.firstCharacterIndex;
			wordCtrl.last = currentWord.lastCharacterIndex;
			wordCtrl.word = i;
			wordCtrl.ready = true;
			if( !checkInterval(wordCtrl.first, wordCtrl.last, false)  ){
				if( !polygon ){
					attrColBox.enabled = false;	// If it can't be clicked, disable box collider
					wordCtrl.enabled = false;		// ... and disable controller
				}
				else{
					attrColBox2D.enabled = false;	// If it can't be clicked, disable box collider
					wordCtrl.enabled = false;		// ... and disable controller
				}
			}
			
			TMPro.TMP_CharacterInfo firstCharacterInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.characterInfo[currentWord.firstCharacterIndex];
			TMPro.TMP_CharacterInfo lastCharacterInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.characterInfo[currentWord.lastCharacterIndex];

			wordCtrl.size = firstCharacterInfo.pointSize;
			
			float halfY = ( transform.TransformPoint( lastCharacterInfo.bottomRight ).y - transform.TransformPoint( firstCharacterInfo.topLeft ).y ) / 2;
			float halfX = ( transform.TransformPoint( lastCharacterInfo.bottomRight ).x - transform.TransformPoint( firstCharacterInfo.topLeft ).x ) / 2;

			int whichPage = 0;
			for( int p = 0 ; p < (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.pageCount ; p++ ){
				TMPro.TMP_PageInfo myPageInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo.pageInfo[p];
				// A word is assigned to a page only if it fits entirely within that page.
				if( currentWord.firstCharacterIndex >= myPageInfo.firstCharacterIndex && currentWord.lastCharacterIndex <= myPageInfo.lastCharacterIndex ){
					whichPage = p;
					break;
				}
			}
			wordCtrl.page = whichPage;

			bool isWorldVisible = checkInterval(currentWord.firstCharacterIndex, currentWord.lastCharacterIndex, false);
			
			// Add markers on front text meshpos
			if( transform.parent.name == "Newspapper" && checkIfWord(currentWord.firstCharacterIndex, currentWord.lastCharacterIndex) && (! this.name.Contains("Shadow") && sc &&  sc.diaryState == string.Empty) )
			{
				GameObject test5  = new GameObject();
				Vector3 markerScale = test5.transform.localScale;
				markerScale.y = 15 ;
				test5.transform.localScale = markerScale;
				markerScale = test5.transform.localScale;
				markerScale.x = 1 ;
				test5.transform.localScale = markerScale;
				test5.transform.parent = go.transform;
				test5.transform.localPosition = Vector2.zero;
				SpriteRenderer sp = test5.AddComponent( typeof(SpriteRenderer) ) as SpriteRenderer;
				sp.sprite = (main.getObject("markerTpl").GetComponent( typeof(SpriteRenderer) ) as SpriteRenderer).sprite;
				
				Color markerColor = sp.color;
				if(  isWorldVisible )
					markerColor.a = 0.92f;
				else
					markerColor.a = 0.18f;
				sp.color = markerColor;
			}
			go.transform.parent = container.transform;
			
			float axis = 0f;
			if( name != "textCamera" )
				go.layer = gameObject.layer;	// Assign to text layer
			
			// Determines text size. Mainly affects chat section but also style for main text window
			if( go.transform.parent.parent.name == "chatText" || go.transform.parent.parent.name == "phoneSoundOther" ){
				axis = 3;
			}
			else{
				axis = 2;
			}
			
			float haxis = halfX;
			float haxis2 = halfY;

			halfY = this.transform.TransformPoint( firstCharacterInfo.topLeft ).y + halfY;
			halfX = this.transform.TransformPoint( firstCharacterInfo.topLeft ).x + halfX;
			
			
			Vector3 wordScale = go.transform.localScale;
			if( firstCharacterInfo.pointSize > 100 ){
				wordScale.x = ( Mathf.Abs( ( haxis * axis ) ) + firstCharacterInfo.pointSize / 14 );
			}
			else{
				wordScale.x = ( Mathf.Abs( ( haxis * axis ) ) + firstCharacterInfo.pointSize / 20 );
			}
			go.transform.localScale = wordScale;
			
			wordScale = go.transform.localScale;
			wordScale.y = ( Mathf.Abs( ( haxis2 ) ) * axis );
			go.transform.localScale = wordScale;
			Vector3 wordPosition = go.transform.position;
			wordPosition.x = halfX;
			wordPosition.y = halfY;
			go.transform.position = wordPosition;
			Vector3 wordLocalPosition = go.transform.localPosition;
			wordLocalPosition.z = 0.5f;
			go.transform.localPosition = wordLocalPosition;
			
			if( go.transform.parent.parent.name == "chatText" ){
			wordLocalPosition = go.transform.localPosition;
			wordLocalPosition.z = -52; // put chat text ever on top of the rest
			go.transform.localPosition = wordLocalPosition;
			}

			// Buildup keywords array for future triggers
			if( checkInterval( wordCtrl.first, wordCtrl.last, false ) ){
				if( leftCloseToMeToo == 0 ){
					leftCloseToMeToo = i;
					clickableWordsArray.push( go );
				}
				else if( leftCloseToMeToo+1 == i ){
					clickableWordsArray.push( go );
					leftCloseToMeToo = i;
				}
			}
			
			go.AddComponent( typeof(dontCloseDiary) );

			// Pick largest word height
			if( smallestScale < go.transform.localScale.y )
				smallestScale = go.transform.localScale.y;
				
			// Size collider
			if( polygon ){}
			else if( this && this.transform.parent && this.transform.parent.name == "Newspapper" ){
				Vector3 boxExtents = attrColBox.extents;
				boxExtents.x = .55f;
				boxExtents.y = .7f;
				attrColBox.extents = boxExtents;
				Vector3 boxCenter = attrColBox.center;
				boxCenter.y = 0;
				attrColBox.center = boxCenter;
			}
			else{
				Vector3 boxExtents = attrColBox.extents;
				boxExtents.x = .55f;
				boxExtents.y = .7f;
				attrColBox.extents = boxExtents;
				Vector3 boxCenter = attrColBox.center;
				boxCenter.y = 0;
				attrColBox.center = boxCenter;
			}
			
			// Disable controller if page is different than 0
			if( wordCtrl.page > 0 )
				wordCtrl.gameObject.SetActive(false);
			
			if( checkIfWord(currentWord.firstCharacterIndex, currentWord.lastCharacterIndex) && foregrounded && sc.diaryState == string.Empty ){
				GameObject qq = new GameObject("test");
				qq.transform.parent = container.transform; // add to correspondant textClick
				SpriteRenderer spriteVisitable2 = qq.AddComponent( typeof(SpriteRenderer) ) as SpriteRenderer;
				if( checkInterval( currentWord.firstCharacterIndex, currentWord.lastCharacterIndex, false ) )
					spriteVisitable2.sprite = (main.getObject("tplenabledWord").GetComponent( typeof(SpriteRenderer) ) as SpriteRenderer).sprite;
				else{
					spriteVisitable2.sprite = (main.getObject("tpldisabledWord").GetComponent( typeof(SpriteRenderer) ) as SpriteRenderer).sprite;
					
					if( this.transform.parent.name == "Web" )
					{
						Color webColor = spriteVisitable2.color;
						webColor.r = 0.796875f;
						webColor.g = 0.796875f;
						webColor.b = 0.796875f;
						spriteVisitable2.color = webColor;
					}
				}
				arrayOfHighlightGameObjects.push( qq );
				qq.transform.localPosition = go.transform.localPosition;
				Vector3 highlightPosition = qq.transform.localPosition;
				highlightPosition.y = descender;
				qq.transform.localPosition = highlightPosition;
				qq.transform.localScale = go.transform.localScale;
				Vector3 highlightScale = qq.transform.localScale;
				highlightScale.y = ascender - descender;
				qq.transform.localScale = highlightScale;
			}
			
			wordCtrl.initFunction();
		}
	}

	// Tag names the text mesh reads as rich text (and so does not show as characters). "<#rrggbb>"
	// colours are tags too. Any other "<...>" is shown as typed and counts as visible characters.
	private static readonly System.Collections.Generic.HashSet<string> richTextTags = new System.Collections.Generic.HashSet<string>{
		"b", "i", "u", "s", "strikethrough", "mark", "sup", "sub", "uppercase", "allcaps", "lowercase", "smallcaps",
		"color", "alpha", "size", "link", "br", "page", "noparse", "font", "material", "align", "cspace", "indent",
		"line-height", "line-indent", "margin", "margin-left", "margin-right", "mspace", "nobr", "pos", "rotate",
		"space", "style", "voffset", "width", "gradient", "sprite", "a", "font-weight", "zwsp", "zwj"
	};

	/// <summary>
	/// Turns the source text into TextMeshPro rich text and collects what the rest of the class reads
	/// about it. The source markup is:
	///  - a keyword is "[visible text=keywordId]", or "[keywordId]" when the visible text is the id
	///    itself. It becomes &lt;link="keywordId"&gt;visible text&lt;/link&gt;; words[hash of the link
	///    id] keeps the visible text and keywords[hash of the visible text] the keyword id, which is
	///    the chain checkInterval walks from a TMP link to the keyword. Every keyword is linked; if it
	///    can still be clicked is decided later (checkInterval, sc.checkKeyword). A "[" with no "]"
	///    after it, or with an empty id, stays as typed.
	///  - a character event is "{#eventName}" placed before the character it fires at. It is kept in
	///    textEvents under the number of visible characters before it (as a string, see getEvent), and
	///    shows nothing. For example "Hi.{#wait} Bye" stores "wait" under "3".
	///  - everything else passes through. Rich text tags already in the text (&lt;b&gt;, &lt;color=..&gt;,
	///    ...) stay as they are and are not visible characters; &lt;br&gt; and the typed sequences \n,
	///    \t and \r count as one character each, as the text mesh counts them.
	/// cleanText is the visible text, character for character what maxVisibleCharacters counts, so
	/// the typewriters can index it. When word objects are built from the result (not in simple
	/// mode, not with notColliders) every "@" is written as "çç", and parseText puts it back after
	/// the colliders are built; cleanText and the stored words keep "@". No component is touched, so
	/// this runs on a bare instance in simple mode.
	/// </summary>
	private string _parseText( string text )
	{
		keywordsFound = 0;
		clickableWords = 0;
		containsLinks = false;
		keywords = new System.Collections.Hashtable();
		words = new System.Collections.Hashtable();
		textEvents = new System.Collections.Hashtable();
		clickableWordsArray = new UnityScript.Lang.Array();	// processLatin/processChinese fill it
		cleanText = string.Empty;
		
		if( string.IsNullOrEmpty(text) )
			return string.Empty;
		
		bool protectAt = !simpleText && !notColliders;
		StringBuilder processed = new StringBuilder();
		StringBuilder clean = new StringBuilder();
		
		// The keyword being read: its id, its visible text so far, where its opening link tag goes,
		// the index of the "=" or "]" that ends its visible text, and the index of its "]".
		string wordId = null;
		StringBuilder word = null;
		int linkStart = 0;
		int wordEnd = -1;
		int wordClose = -1;
		bool noparse = false;
		
		for( int i = 0; i < text.Length; i++ ){
			
			// End of a keyword's visible text: link it and skip the rest of its brackets
			if( i == wordEnd ){
				string wordText = word.ToString();
				if( wordText != string.Empty ){
					// The link id is the keyword id. The same id shown with other words in this text
					// gets its own link id, so each link finds its own words.
					string linkId = wordId;
					for( int n = 1; words.ContainsKey( TMPro.TMP_TextUtilities.GetSimpleHashCode(linkId) ) && (words[TMPro.TMP_TextUtilities.GetSimpleHashCode(linkId)] as string) != wordText; n++ )
						linkId = wordId + "_" + n;
					
					processed.Insert( linkStart, "<link=\"" + linkId + "\">" );
					processed.Append( "</link>" );
					words[TMPro.TMP_TextUtilities.GetSimpleHashCode(linkId)] = wordText;
					keywords[TMPro.TMP_TextUtilities.GetSimpleHashCode(wordText)] = wordId;
					keywordsFound++;
					
					// Words the story already has can't be collected again
					if( !sc || !sc.checkKeyword(wordId) )
						clickableWords++;
				}
				word = null;
				wordId = null;
				wordEnd = -1;
				i = wordClose;
				continue;
			}
			
			char c = text[i];
			// Nothing is read inside a keyword past its own end
			int limit = ( word != null ) ? wordEnd : text.Length;
			
			// Inside <noparse> everything is shown as typed
			if( noparse ){
				if( string.Compare( text, i, "</noparse>", 0, 10, StringComparison.OrdinalIgnoreCase ) == 0 && i + 10 <= limit ){
					processed.Append( text, i, 10 );
					noparse = false;
					i += 9;
					continue;
				}
			}
			// Rich text tag: passes through, not visible
			else if( c == '<' ){
				int tagClose = text.IndexOf( '>', i + 1 );
				if( tagClose > i + 1 && tagClose < limit ){
					string inner = text.Substring( i + 1, tagClose - i - 1 );
					bool closing = inner.StartsWith("/");
					string body = closing ? inner.Substring(1) : inner;
					int eq = body.IndexOf('=');
					string tagName = ( eq >= 0 ? body.Substring(0, eq) : body.Split(' ')[0] ).Trim().ToLowerInvariant();
					if( tagName.StartsWith("#") || richTextTags.Contains(tagName) ){
						processed.Append( text, i, tagClose - i + 1 );
						if( !closing && tagName == "br" ){		// A line break character
							clean.Append('\n');
							if( word != null ) word.Append('\n');
						}
						if( !closing && tagName == "noparse" )
							noparse = true;
						i = tagClose;
						continue;
					}
				}
			}
			// Keyword
			else if( c == '[' && word == null ){
				int close = text.IndexOf( ']', i + 1 );
				int nextOpen = text.IndexOf( '[', i + 1 );
				if( close > i + 1 && ( nextOpen < 0 || nextOpen > close ) ){
					string inner = text.Substring( i + 1, close - i - 1 );
					int separator = inner.LastIndexOf('=');
					string id = ( separator >= 0 ? inner.Substring( separator + 1 ) : inner ).Trim();
					if( id != string.Empty && separator != 0 && !id.Contains("\"") ){
						wordId = id;
						word = new StringBuilder();
						linkStart = processed.Length;
						wordEnd = ( separator >= 0 ) ? i + 1 + separator : close;
						wordClose = close;
						continue;
					}
				}
			}
			// Character event
			else if( c == '{' && i + 1 < limit && text[i + 1] == '#' ){
				int close = text.IndexOf( '}', i + 2 );
				if( close > i + 2 && close < limit ){
					string eventName = text.Substring( i + 2, close - i - 2 ).Trim();
					if( eventName != string.Empty ){
						textEvents[clean.Length.ToString()] = eventName;
						i = close;
						continue;
					}
				}
			}
			// Typed control sequences are one character for the text mesh
			else if( c == '\\' && i + 1 < limit && ( text[i + 1] == 'n' || text[i + 1] == 't' || text[i + 1] == 'r' ) ){
				char control = text[i + 1] == 'n' ? '\n' : ( text[i + 1] == 't' ? '\t' : '\r' );
				processed.Append( text, i, 2 );
				clean.Append( control );
				if( word != null ) word.Append( control );
				i++;
				continue;
			}
			
			// Visible character
			if( c == '@' && protectAt )
				processed.Append( "çç" );
			else
				processed.Append( c );
			clean.Append( c );
			if( word != null ) word.Append( c );
		}
		
		cleanText = clean.ToString();
		containsLinks = keywordsFound > 0;
		return processed.ToString();
	}
	
	/// <summary>
	/// Returns the processed string early in simple mode, so no TextMeshPro component is touched.
	/// This is what lets the static getText helper work on a bare instance.
	/// </summary>
	private string parseText( string text )
	{
		string processed = this._parseText(text);
		if( simpleText )
			return processed;

		(GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).SetText(processed); // Set new text
		(GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro).ForceMeshUpdate();

		if (notColliders)
			return processed;

		// Build clickable keywords and clear previous sons

		GameObject containerObj = null;
		if( transform.Find("container") ){
			containerObj = transform.Find("container").gameObject;
			if( containerObj.transform.childCount > 0 ){
				GameObject toremove = main.getObject("toRemove");
				// Children are walked from the last index down because each reparent removes a
				// child from this container and shifts the later indices. The old word objects are
				// moved under the shared "toRemove" object and renamed with "REMOVE". This way a
				// later lookup by name does not find them.
				for( int k = containerObj.transform.childCount; k > 0 ; k-- ){
					GameObject myGameObject = containerObj.transform.GetChild(k-1).gameObject;
						myGameObject.transform.parent = toremove.transform;
						
						main.removeReference(myGameObject.name);
						
						myGameObject.name += "REMOVE";
				}
			}
		}
		else{
			containerObj = new GameObject("container");
			containerObj.transform.parent = this.transform;
			containerObj.transform.localPosition = new Vector3(0,0,0);
		}
		
		if( name != "textCamera" )
		containerObj.layer = gameObject.layer;	// Assign to text layer
		
		TMPro.TMP_TextInfo myTextInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo;
		string shadowedText  = string.Empty;
		TMPro.TextMeshPro shadowTM = null;
		if( shadowed ){
			// Create new container for shadow text
			// Does shadow text exist?
			GameObject shadowContainer = null;
			shadowTM = null;
			if( transform.Find("shadowContainer_" + name ) ){
				shadowContainer = transform.Find("shadowContainer_" + name ).gameObject;
				shadowTM = shadowContainer.GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TextMeshPro;
			}
			else{
				shadowContainer = new GameObject("shadowContainer_" + name);
				shadowTM = shadowContainer.AddComponent( typeof(TMPro.TextMeshPro) ) as TMPro.TextMeshPro;
				shadowContainer.transform.SetParent(this.transform, false);
			
				// The shadow offset scales with font size. For example, fontSize 85 gives tSize 1
				// and an offset of (0.5, -0.5), and fontSize 170 gives (1, -1). z = 1 keeps the
				// shadow behind the main text.
				float tSize = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).fontSize / 85;
				Vector3 shadowPosition = shadowContainer.transform.localPosition;
				shadowPosition.x = 0.5f * tSize;
				shadowContainer.transform.localPosition = shadowPosition;
				shadowPosition = shadowContainer.transform.localPosition;
				shadowPosition.y = -0.5f * tSize;
				shadowContainer.transform.localPosition = shadowPosition;
				shadowPosition = shadowContainer.transform.localPosition;
				shadowPosition.z = 1;
				shadowContainer.transform.localPosition = shadowPosition;
			}
			
			
			
			shadowTM.SetText( processed );
			shadowTM.font = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).font;
			shadowTM.fontSize = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).fontSize;
			(shadowTM as TMPro.TMP_Text).alignment = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).alignment;
			shadowTM.alignment = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).alignment;
			shadowTM.characterSpacing = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).characterSpacing;
			shadowTM.lineSpacing = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).lineSpacing;
			shadowTM.fontStyle = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).fontStyle;
			(shadowTM as TMPro.TMP_Text).color = new Color32(0, 0, 0, 0);
			
			// Copy  features for precise wrapping (line breaking)
			(shadowTM.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).pivot = (this.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).pivot;
			(shadowTM.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).size = (this.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).size;
			(shadowTM.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).rect = (this.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).rect;
			(shadowTM.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).width = (this.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).width;
			(shadowTM.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).height = (this.GetComponent(typeof(TMPro.TextContainer)) as TMPro.TextContainer).height;
			shadowTM.ForceMeshUpdate();
		}
		
		// Word objects are built only when keywords were found. Chinese and Korean ("ch", "ko")
		// get one object per character, because TextMeshPro word info does not split those scripts
		// into words. Other languages get one object per word.
		if( keywordsFound > 0 ){	
			// Parse through each word and create gameobject sons
			if( PlayerPrefs.GetString("lang","es") == "ch" || PlayerPrefs.GetString("lang","es") == "ko" ){
				this.processChinese( myTextInfo, shadowTM, containerObj );
			}
			else{
				this.processLatin( myTextInfo, shadowTM, containerObj );
			}
		}
		
		// The "çç" to "@" substitution runs only after the colliders are built from the unreplaced
		// text, and the text is then set again. It is skipped in simple mode and when notColliders
		// is set.
		processed = processed.Replace("çç","@");
		(GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).SetText(processed);
		
		return processed;
	}
	
	/// <summary>
	/// The page argument is 1-based, while the pages stored on the word controllers are 0-based.
	/// </summary>
	public virtual void setPage( int page )
	{
		page--;
		GameObject containerObj = transform.Find("container").gameObject;	
		for( int k = 0 ; k < containerObj.transform.childCount ; k++ ){
			GameObject myGameObject = containerObj.transform.GetChild(k).gameObject;
			TextControllerWordInterface pageWordCtrl = myGameObject.GetComponent(typeof(TextControllerWordInterface)) as TextControllerWordInterface;
			if( !pageWordCtrl )
				continue;
			if( pageWordCtrl.page != page )
				myGameObject.SetActive(false);
			else
				myGameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// True when a link's text covers the range, with the end bound inclusive: first + length &gt;=
	/// last.
	/// </summary>
	public virtual bool isCollisionable( int first, int last )
	{
		TMPro.TMP_TextInfo myTextInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo;
		
		for ( int l = 0 ; l < myTextInfo.linkInfo.Length ; l++ ){
			TMPro.TMP_LinkInfo info = myTextInfo.linkInfo[l];
			if( info.linkTextfirstCharacterIndex <= first && info.linkTextfirstCharacterIndex + info.linkTextLength >= last  ){
				return true;
			}
		}
		
		return false;
	}
	/// <summary>
	/// True only when the covering link's hash maps to a non-empty entry in words. The end bound is
	/// exclusive here: first + length &gt; last.
	/// </summary>
	public virtual bool checkIfWord( int first, int last )
	{
		TMPro.TMP_TextInfo myTextInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo;
		
		for ( int l = 0 ; l < myTextInfo.linkCount; l++ ){
			TMPro.TMP_LinkInfo info = myTextInfo.linkInfo[l];
			if( info.linkTextfirstCharacterIndex <= first && info.linkTextfirstCharacterIndex + info.linkTextLength > last ){
				// Get hashID, get associated word from words array
				string theWord = words[info.hashCode] as string;
				if( string.IsNullOrEmpty(theWord) ){
					// if no word
					return false;
				}
				else{
					// if word
					return true;
				}
			}
		}
		return false;
	}
	
	public virtual bool checkInterval( int first, int last, bool addWord )
	{
		return checkInterval(first, last, addWord, null);
	}
	
	/// <summary>
	/// A range is clickable only when a link covers it, that link maps to a word, and the story has
	/// not yet collected the word's keyword id. With addWord set, the keyword is also collected
	/// here, before the check, so that same call already returns false.
	/// </summary>
	public virtual bool checkInterval( int first, int last, bool addWord, GameObject original )
	{
		TMPro.TMP_TextInfo myTextInfo = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).textInfo;
		
		for ( int l = 0 ; l < myTextInfo.linkInfo.Length; l++ ){
			TMPro.TMP_LinkInfo info = myTextInfo.linkInfo[l];
			if( info.linkTextfirstCharacterIndex <= first && info.linkTextfirstCharacterIndex + info.linkTextLength > last ){
				// Get hashID, get associated word from words array
				string theWord = words[info.hashCode] as string;
				if( string.IsNullOrEmpty(theWord) ){
					// if no word
					return false;
				}
				else{
					// if word
					// Get hashid of theword, get variableId from keywords array
					string theWordId = keywords[TMPro.TMP_TextUtilities.GetSimpleHashCode(theWord)] as string;
					if( addWord )
						this.addKeyword( theWordId, theWord, original );
						
					if( sc.checkKeyword( theWordId ) )
						return false;		// Already has this keyword, thus, not returning visitable
					else		// if word
						return true;
				}
			}
		}
		return false;
	}

	private void addKeyword( string wordId, string wordVal )
	{
		addKeyword(wordId, wordVal, null);
	}
	
	private void addKeyword( string wordId, string wordVal, GameObject pos )
	{
		// Nothing is collected while a diary state is active.
		if( sc.diaryState != string.Empty ) return;
		
		// First check tutor
		if( this.gameObject.name == "textCamera" ){
			( main.getObject("tutorialController").GetComponent(typeof(TutorialController)) as TutorialController ).clickedWord();
			( main.getObject("safetyNet").GetComponent(typeof(safetyNetController)) as safetyNetController ).clickedWord();
		}
				
		// Keywords already in the story are not collected again.
		if( sc.checkKeyword( wordId ) )	// if has keyword, forget it, it's not actual keyword to key
			return;
		
		main.@object.disableTutorial();

		// When no word object is passed, this text's own object is used. It then needs a
		// TextControllerWordInterface, because its size is read below.
		if( !pos ){			// No word passed to addKeyword
			pos = this.gameObject;	// Use parent position as word position
		}
		
		// Set position where it has to travel
		Vector3 wPosition = pos.transform.position;
		
		GameObject addWordGameObject = main.@object.addWord.getGameObject();
		if( polygon )
			wPosition = main.getObject("mouse").transform.position;
			
		Vector3 addWordPosition = addWordGameObject.transform.position;
		addWordPosition.x = wPosition.x;
		addWordGameObject.transform.position = addWordPosition;
		addWordPosition = addWordGameObject.transform.position;
		addWordPosition.y = wPosition.y;
		addWordGameObject.transform.position = addWordPosition;
		addWordPosition = addWordGameObject.transform.position;
		// z = -401 places the flying word in front of the text.
		addWordPosition.z = -401;
		addWordGameObject.transform.position = addWordPosition;
		
		// Initialize addWord script with wordText
		addWord awComponent = addWordGameObject.GetComponent( typeof(addWord) ) as addWord;
		awComponent.fontSize = ((pos.GetComponent(typeof(TextControllerWordInterface)) as TextControllerWordInterface).size);
		awComponent.config(wordVal, this.gameObject) ;
		
		// Start movement
		if( awComponent.startMoving() ){
			// Properly enabled, add word to story history
			sc.addKeyword(wordId);
		}
		
		// Related panels are rebuilt so the collected keyword renders as no longer clickable. Wiki
		// refreshes its fixed fields, Web refreshes every TextController under the parent, and
		// anything else refreshes only itself.
		if( this.transform.parent.name == "Wiki" ){
			(main.getObject("wikiName").GetComponent( typeof(TextController) ) as TextController).restart();
			(main.getObject("wikiDataField1").GetComponent( typeof(TextController) ) as TextController).restart();
			(main.getObject("wikiDataField2").GetComponent( typeof(TextController) ) as TextController).restart();
			(main.getObject("wikiDataField3").GetComponent( typeof(TextController) ) as TextController).restart();
			(main.getObject("wikiDataField4").GetComponent( typeof(TextController) ) as TextController).restart();
			(main.getObject("wikiText").GetComponent( typeof(TextController) ) as TextController).restart();
		}
		else if( this.transform.parent.name == "Web" ){
			for( int i = 0 ; i < this.transform.parent.childCount ; i++ ){
				GameObject wgo = this.transform.parent.GetChild(i).gameObject;
				if( wgo.GetComponent( typeof(TextController) ) )
					(wgo.GetComponent( typeof(TextController) ) as TextController).restart();
			}
		}
		else{
			this.restart();
		}
	}
	

	
	public virtual void restart()
	{
		restart(false);
	}
	
	public virtual void restart( bool onlyIfLinks )
	{
		// With onlyIfLinks set, text without links is not rebuilt.
		if( onlyIfLinks && !containsLinks )
			return;

		if( String.IsNullOrEmpty(originalText) || originalText == string.Empty )
			return;
		
		// An id-based text is reloaded through its id, so it picks up the current localized
		// string.
		if( ! String.IsNullOrEmpty(originalId) )
			this.setText(originalId+"~",sc,originalReplace);
		else
			this.setText(originalText,sc,originalReplace);
	}
	
	public virtual void Awake()
	{
		// Keeps the first font saved, so later font changes do not overwrite it.
		if( originalFont )		// We can assume it's already saved
			return;

		originalFont = (GetComponent(typeof(TMPro.TextMeshPro)) as TMPro.TMP_Text).font;
	}
	
	public virtual void Update()
	{
	}
	
	public virtual void OnPointerClick (UnityEngine.EventSystems.PointerEventData eventData)
	{
	}
}
