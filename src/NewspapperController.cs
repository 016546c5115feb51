/*
 * Builds a daily newspaper of up to four stories and draws it into the scene's slot objects, found
 * by name through main. Slots are filled in a fixed order: news queued for that day through
 * addNew, then one randomly drawn story item, then the key items the selected path lists for that
 * day, then generic items taken in sequence from the path's generic list. Start must run first to
 * create the sixteen per-day lists and load the generic news table. setSelectedPath or setData
 * must supply the path before generateNews runs. generateNews also moves the queueing day forward
 * and replays news that addNew deferred, while collectData and setData carry the lists, path and
 * generic position across a save.
 */
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityScript.Lang;
using System;

[System.Serializable]
public class NewspapperController : AppController
{
	/// <summary>
	/// Day whose list addNew and removeNew work on; generateNews sets it to the generated day and
	/// then to the next one, so news added after a paper is printed goes into the following paper.
	/// </summary>
	private int newsDay;
	/// <summary>
	/// Sixteen lists, one per day index 0 to 15, each holding news hashtables.
	/// </summary>
	private UnityScript.Lang.Array news;
	private int lastDay;
	/// <summary>
	/// Generic news table parsed from the newsNew resource, looked up by the ids held in the path's
	/// key and generic lists.
	/// </summary>
	private System.Collections.Hashtable genericNews = new System.Collections.Hashtable();
	private System.Collections.Hashtable keyNews = new System.Collections.Hashtable();
	/// <summary>
	/// Story news ids ("storyId_id") already picked by the random draw in generateNews, so each is
	/// printed at most once.
	/// </summary>
	private System.Collections.Hashtable oldNews = new System.Collections.Hashtable();
	/// <summary>
	/// Raised by generateNews for every day except day 0 and never cleared here.
	/// </summary>
	public bool mustShow;
	public bool recentlyGeneratedNews;
	public bool plantEnd;
	/// <summary>
	/// Path data with a "keys" table, mapping a day number string to a list of generic news ids,
	/// and a "generic" list of ids.
	/// </summary>
	private System.Collections.Hashtable selectedPath;
	/// <summary>
	/// Position of the next unused id in the path's generic list; generateNews only moves it
	/// forward.
	/// </summary>
	private int genericPointer;
	/// <summary>
	/// Value of genericPointer at the start of the last generateNews call; collectData saves this
	/// one, so after a load the same day reads the same generic ids again.
	/// </summary>
	private int lastGenericPointer;
	private UnityScript.Lang.Array currentDiary;
	/// <summary>
	/// News deferred by addNew; generateNews feeds each item back through addNew and then replaces
	/// the list with an empty one.
	/// </summary>
	private UnityScript.Lang.Array waitingNews;

	
	public override void  setSelectedPath(Hashtable data)
	{
		selectedPath = data;
	}
	
	public override void  Start()
	{
		news = new UnityScript.Lang.Array();
		int x=0;
		
		// Sixteen empty lists, matching the day limit checked in addNew.
		for(x=0;x<16;x++)
		{
			news.Push(new UnityScript.Lang.Array());
		}
		genericNews = new System.Collections.Hashtable();
		
		TextAsset parseText = ((UnityEngine.Object) Resources.Load("newsNew", typeof( TextAsset))) as TextAsset;
		System.Collections.Hashtable json = JSONUtils.ParseJSON(parseText.text);
		genericNews=json;
	}
	
	public override void  setData(Hashtable data)
	{
		selectedPath = ((data[("selectedPath")]) as System.Collections.Hashtable);
		// RuntimeServices.Coerce converts the stored value to int whatever numeric type it was
		// saved as.
		genericPointer = ((int)(RuntimeServices.Coerce(data[("genericPointer")], typeof(int))));
		waitingNews = ((data[("waitingNews")]) as UnityScript.Lang.Array);
		news = ((data[("news")]) as UnityScript.Lang.Array);
	}
	
	public override System.Collections.Hashtable collectData()
	{
		System.Collections.Hashtable data=new System.Collections.Hashtable();
		data["selectedPath"]=selectedPath;
		// Saves the pointer from before the last generation (see lastGenericPointer), not the
		// advanced one.
		data["genericPointer"]=lastGenericPointer;
		data["waitingNews"]=waitingNews;
		
		data["news"]=news;
		
		return data;
	}
	
	public override void  OnMouseOver()
	{
		// Only a left button release while the pointer is over this object closes the paper.
		if(Input.GetMouseButtonUp(0))
		{ 
			GameObject newspapper = main.getObject("newspapperClick");
			((newspapperColliderController)((newspapper.GetComponent(typeof(newspapperColliderController))) as newspapperColliderController)).hide();
			
		}
	}
	
	[DuckTyped]
	public override object getNews(int day)
	{
		
		// The day index selects one of the sixteen lists built in Start or restored by setData.
		object temp= news[day];
		if(!(temp is UnityScript.Lang.Array)) temp=RuntimeServices.Coerce(temp,typeof(UnityScript.Lang.Array));
		UnityScript.Lang.Array newsDay=(UnityScript.Lang.Array)temp;
		return news[day];
		
		
	}
	
	public override void  removeNew(string newId)
	{
		// Searches the current day's list for an entry whose "storyId_id" name equals newId.
		int length=(((news[newsDay])as UnityScript.Lang.Array).length);
		int rem=-1;
		storyController st=null;
		for(int x=0;x<length;x++)
		{
			Hashtable item=(((news[newsDay])as UnityScript.Lang.Array)[x]) as Hashtable;
			st=item["storyController"] as storyController;

			// For example, story id "story2" and item id "7" give "story2_7".
			string cname=(st.getStoryId()+"_"+item["id"]);
			
			Debug.Log(cname+"->"+newId);
			if(cname==newId)
			{
				rem=x;
				break;
			}
		}
		
		// newId is split on '_' and its second part is passed as the event id; st is the
		// controller of the matched entry, or of the last entry checked when nothing matched.
		string[] res=newId.Split("_"[0]);
		// The event removal comes before the not-found check, so it runs whether or not an entry
		// matched.
		main.@object.events.removeEvent("id", res[1], st);
		
		if(rem==-1) {return;}
		((System.Collections.CollectionBase)(((news[newsDay])as UnityScript.Lang.Array)) as System.Collections.CollectionBase).RemoveAt(rem);
		
		
		
	}
	
	public override void  addNew(Hashtable newData)
	{
		// Day indexes past 15 have no list, so news for them is dropped.
		if(newsDay>15){
			return;
		}
		// An entry with the same title already in the day's list blocks the insert.
		bool insert=true;
		foreach(object ir in (news[newsDay] as UnityScript.Lang.Array))
		{
			Hashtable item=(Hashtable)ir;
			
			if(RuntimeServices.EqualityOperator(item["title"], newData["title"]))
			{
				insert=false;
			}
		}
		
		
		if(!insert) return;
		
		// When main.hour is 9 or later and main.day is not the day last passed to generateNews,
		// the item is queued in waitingNews instead; generateNews re-adds it after moving newsDay
		// forward.
		if(main.hour>=9 && lastDay!= main.day)
		{
			if(waitingNews==null)
				waitingNews=new UnityScript.Lang.Array();
			
			waitingNews.push(newData);
		}
		else{
			// Tags the source and stores the story id, so generateNews can look the controller up
			// again by name.
			newData["addedBy"]="addNew";
			
			newData["scName"]=((storyController)newData["storyController"]).getStoryId();
			((news[newsDay]) as UnityScript.Lang.Array).push(newData);
		}
	}
	
	public override void  reloadNewspapper()
	{
		// Slot objects are numbered 1 to 4.
		for(int x=1;x<5;x++)
		{
			(((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Title")))).GetComponent<TextController>().restart();
			(((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"TitleShadow")))).GetComponent<TextController>().restart();
			(((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Subtitle")))).GetComponent<TextController>().restart();
		}
	}
	
	public override void  generateNews(int day)
	{
		// The plant background starts hidden; only the endPlant branch below turns it on.
		main.getObject("newspapperBackgroundPlant").SetActive(false);
		newsDay = day;
		
		if(day>0)
			recentlyGeneratedNews=true;
		
		lastDay=day;
		int x=1;
		// Clears all four slots before refilling, so any slot left unfilled shows nothing.
		for(x=1;x<=4;x++)
		{
			TextController cont=((((((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Title")) as UnityEngine.GameObject)) as UnityEngine.GameObject).GetComponent(typeof(TextController))) as TextController);
			cont.setText(string.Empty, (storyController)main.storiesControllers["story4"]);
			
			cont=(((((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"TitleShadow")) as UnityEngine.GameObject)) as UnityEngine.GameObject).GetComponent(typeof(TextController))) as TextController;
			cont.setText(string.Empty, (storyController)main.storiesControllers["story4"]);
			
			cont=(((((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Subtitle")) as UnityEngine.GameObject)) as UnityEngine.GameObject).GetComponent(typeof(TextController))) as TextController;
			cont.setText(string.Empty, (storyController)main.storiesControllers["story4"]);
			
			(((((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Image")) as UnityEngine.GameObject)) as UnityEngine.GameObject).GetComponent(typeof(UnityEngine.SpriteRenderer)) as UnityEngine.SpriteRenderer).sprite=null;
			
		}
		
		// Collects the chosen entries in display order; every later step stops adding at four.
		UnityScript.Lang.Array actual=new UnityScript.Lang.Array();
		
		object temp= getNews(day);
		if(!(temp is UnityScript.Lang.Array)) temp=RuntimeServices.Coerce(temp,typeof(UnityScript.Lang.Array));
		UnityScript.Lang.Array dayNews=(UnityScript.Lang.Array)temp;
		
		// Path keys count days from 1, so day 0 reads key "1".
		string dayNumber=(day+1).ToString();
		
		// News queued for the day comes first; only the first four are used.
		for(x=0;x<dayNews.length;x++)
		{
			actual.push(dayNews[x]);
			
			if(((System.Collections.CollectionBase)actual).Count==4){
				break;
			}
		}
		
		if(((System.Collections.CollectionBase)actual).Count<4)
		{
			// The draw picks a story rank: under 50 gives 0, 50 to 75 gives 1, 75 to 87.5 gives 2,
			// 95.5 and up gives 3, and values from 87.5 up to 95.5 match no branch and keep 0. For
			// example, rand 80 gives storyNum 2, which asks getStoriesForNews(3) and uses its
			// third story.
			float rand=UnityEngine.Random.Range(0f, 100f);
			int storyNum=0;
			
			if(rand<50)
				storyNum=0;
			if(rand >=50 && rand<75)
				storyNum=1;
			if(rand >=75 && rand<87.5)
				storyNum=2;
			if(rand >=95.5)
				storyNum=3;
			
			UnityScript.Lang.Array stories=StoriesSort.getStoriesForNews(storyNum+1);
			
			if( stories.length > storyNum){
			
				string story=(string)stories[storyNum];
				UnityScript.Lang.Array storyNews=(UnityScript.Lang.Array)storyController.getStoryNews(story);
				
				if(storyNews!=null)
				{	
					int rss=(int)UnityEngine.Random.Range(0, (storyNews).Count-1);
					Hashtable selectedNews=(Hashtable)storyNews[rss];
					
					string newsId=(story+"_"+selectedNews["id"]);
					// A news id already in oldNews is not printed again; its slot is left for key
					// or generic news.
					if(!RuntimeServices.ToBool(oldNews[newsId]))
					{
						selectedNews["addedBy"]=("Noticia futura");
						actual.push(selectedNews);
						
						oldNews[newsId]=true;
					}
				}
			}
		}
		
		// For example, day 2 reads keys["3"]; the block runs only when that entry is present.
		if(RuntimeServices.ToBool(((selectedPath[("keys")]) as System.Collections.Hashtable)[dayNumber])){
			object keyListObject=((selectedPath[("keys")]) as System.Collections.Hashtable)[dayNumber];
			if(!(keyListObject is UnityScript.Lang.Array)) keyListObject=RuntimeServices.Coerce(keyListObject,typeof(UnityScript.Lang.Array));
			UnityScript.Lang.Array keyNews=(UnityScript.Lang.Array)keyListObject;
			int keyCount=((System.Collections.CollectionBase)keyNews).Count;
			for(x=0;x<keyCount;x++)
			{
				// When all four slots are full, the key id is appended to the next day's key list
				// (keyed day+2) instead of being shown.
				if(((System.Collections.CollectionBase)actual).Count>=4)
				{
					if(!RuntimeServices.ToBool(((selectedPath[("keys")]) as System.Collections.Hashtable)[(day+2).ToString()])) ((selectedPath[("keys")]) as System.Collections.Hashtable)[(day+2).ToString()]=(new UnityScript.Lang.Array());
					
					(((selectedPath[("keys")]) as System.Collections.Hashtable)[(day+2).ToString()] as UnityScript.Lang.Array).push(keyNews[x]);
				}
				else{
					(((Hashtable)genericNews[keyNews[x]]))["addedBy"]="keyNew";
					// Key entries are the shared genericNews tables themselves, so the "addedBy"
					// tag is written onto the stored table.
					actual.push(genericNews[keyNews[x]]);
				}
			}
		}
		
		
		
		UnityScript.Lang.Array genericKeys=(selectedPath[("generic")] as UnityScript.Lang.Array);
		
		lastGenericPointer=genericPointer;
		
		// Fills the remaining slots from the generic list in order. An id missing from genericNews
		// is skipped but still uses up its position, and running past the end of the list leaves
		// the rest of the slots empty.
		while(((System.Collections.CollectionBase)actual).Count<4)
		{
			if(((System.Collections.CollectionBase)actual).Count>=4)
			{
				break;
			}
			
			if(genericPointer>genericKeys.length-1){
				Debug.Log("Fin de noticias genericas!!!!!!!!!!!!!");
				break;
			}
			string currentKey=(string)genericKeys[genericPointer];

			if(!RuntimeServices.ToBool(genericNews[currentKey]))
			{
				Debug.Log("Generic no definida "+currentKey+"!!!!!!!!!!");
				
				genericPointer++;
			}
			else{
				(((Hashtable)genericNews[currentKey]))["addedBy"]="genericNew";
				actual.push(genericNews[currentKey]);
				
				genericPointer++;
			}
			
			
		}
		
		for(x=0;x<actual.length;x++)
		{
			//For each story where is controller not defined and scName defined, select this story
			
			Hashtable currentNewsData=((Hashtable)actual[x]);
			
			if(RuntimeServices.ToBool(currentNewsData["scName"]) && !RuntimeServices.ToBool(currentNewsData["storyController"]))
				currentNewsData["storyController"]=main.@object.getStory((string)currentNewsData["scName"]);
			
			storyController sc=null;
			
			if(RuntimeServices.ToBool(currentNewsData["storyController"])) sc=currentNewsData["storyController"] as storyController;
			
			if(RuntimeServices.ToBool(currentNewsData["events"]))
			{				
				UnityScript.Lang.Array newsEvents=(UnityScript.Lang.Array)currentNewsData["events"];
				foreach(object ev in newsEvents)
				{
					Hashtable eventData=(Hashtable)ev;
					// endDiary events are given a force flag before processing.
					if(RuntimeServices.EqualityOperator(eventData["type"], "endDiary"))
					{
						eventData["force"]=true;
					}
				}
				
				// Events are not run while main.isInitFromSaving is set, so loading a save redraws
				// the paper without repeating its effects.
				if(!main.isInitFromSaving)
				{
					main.@object.events.processEvents(newsEvents, sc);
				}
			}
			
			// Slot objects are named from 1, list indexes from 0.
			int realX=x+1;
			
			string title=currentNewsData["title"] as string;
			string subtitle=currentNewsData["subtitle"] as string;
			
			
			(((((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"Title")) as UnityEngine.GameObject)).GetComponent(typeof(TextController)) as TextController)).setText(title, sc);
			UnityEngine.GameObject tsh=((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"TitleShadow")));
			(((tsh).GetComponent(typeof(TextController)) as TextController)).setText(title, sc);
			// The shadow is placed on the title, then moved one unit back in z, 0.2 right and 0.2
			// down, and given the title's font size. Vector3 is a struct, so each axis change goes
			// through a copy that is written back.
			tsh.transform.position=(((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"Title")))).transform.position;
			
			Vector3 shadowPosition=tsh.transform.position;
			shadowPosition.z=(tsh.transform.position.z+1);
			tsh.transform.position=shadowPosition;
			shadowPosition=tsh.transform.position;
			shadowPosition.x=(tsh.transform.position.x+0.2f);
			tsh.transform.position=shadowPosition;
			shadowPosition=tsh.transform.position;
			shadowPosition.y=(tsh.transform.position.y-0.2f);
			tsh.transform.position=shadowPosition;
			((TMPro.TextMeshPro)(((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"TitleShadow"))).GetComponent(typeof(TMPro.TextMeshPro)))).fontSize=((TMPro.TextMeshPro)(((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"Title"))).GetComponent(typeof(TMPro.TextMeshPro)))).fontSize;
			
			(((((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"Subtitle")) as UnityEngine.GameObject)).GetComponent(typeof(TextController)) as TextController)).setText(subtitle, sc);
			(((((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"Image")) as UnityEngine.GameObject)).GetComponent(typeof(UnityEngine.SpriteRenderer)) as UnityEngine.SpriteRenderer)).sprite=null;
			
			if(RuntimeServices.ToBool(currentNewsData["image"]))
			{
				string imagePath=currentNewsData["image"] as string;
				// The image is loaded from Resources by the path in the entry; the sprite uses the
				// whole texture, a centred pivot and 100 pixels per unit.
				Texture2D texture = ((UnityEngine.Object) Resources.Load(imagePath)) as Texture2D;
				if(texture)
				{
					Rect rec =new Rect(0, 0, texture.width, texture.height);
					GameObject objectImage=((UnityEngine.GameObject)(main.getObject("newspapperNew"+realX+"Image")) as UnityEngine.GameObject);
					Sprite sprite=Sprite.Create(texture,rec,new Vector2(0.5f,0.5f),100.0f);
					((UnityEngine.SpriteRenderer)((objectImage).GetComponent(typeof(UnityEngine.SpriteRenderer))) as UnityEngine.SpriteRenderer).sprite=sprite;
					
				}
				else{
					Debug.Log("No puedo cargar imagen " +imagePath);
				}
			}
			
		}
		
		
		// newsDay still equals day here, so the paper is flagged for showing on every day except
		// day 0.
		if(newsDay!=0)
			mustShow=true;
		
		// From here on, addNew writes into the next day's list.
		newsDay=day+1;
		
		((locationText)(main.getObject("newspapperDay").GetComponent(typeof(locationText))) as locationText).extraText=" "+(day+1);
		((locationText)(main.getObject("newspapperDay").GetComponent(typeof(locationText))) as locationText).reloadText();
		((locationText)(main.getObject("newspapperInnerDay").GetComponent(typeof(locationText))) as locationText).extraText=" "+(day+1);
		((locationText)(main.getObject("newspapperInnerDay").GetComponent(typeof(locationText))) as locationText).reloadText();
		
		// At endPlant the four slots are hidden and one fixed news item from the gardenSnatchers
		// story fills the special title and subtitle. Its events run even while loading from a
		// save.
		if(main.@object.endPlant)
		{
			main.getObject("newspapperBackgroundPlant").SetActive(true);
			
			for(x=1;x<5;x++)
			{
				(((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Title")) as UnityEngine.GameObject)).SetActive(false);
				(((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"TitleShadow")) as UnityEngine.GameObject)).SetActive(false);
				(((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Subtitle")) as UnityEngine.GameObject)).SetActive(false);
				(((UnityEngine.GameObject)(main.getObject("newspapperNew"+x+"Image")) as UnityEngine.GameObject)).SetActive(false);
				
			}
			
			storyController story=main.@object.getStory("gardenSnatchers");
			
			Hashtable storyData=story.getStoryData();
			object storyNewsObject = ((Hashtable)storyData["news"])["noticia"];
			if(!(storyNewsObject is Hashtable)) storyNewsObject=RuntimeServices.Coerce(storyNewsObject,typeof(Hashtable));
			Hashtable gsNews=(Hashtable)storyNewsObject;
			
			main.@object.events.processEvents(gsNews["events"] as UnityScript.Lang.Array, story);
			
			(main.getObject("newspapperNewSpecialTitle").GetComponent(typeof(locationText)) as locationText).setText((gsNews["title"]) as string);
			(main.getObject("newspapperNewSpecialTitleShadow").GetComponent(typeof(locationText)) as locationText).setText((gsNews["title"]) as string);
			(main.getObject("newspapperNewSpecialSubtitle").GetComponent(typeof(locationText)) as locationText).setText((gsNews["subtitle"]) as string);
			plantEnd=true;
		}
		
		(main.getObject("newspapperClick").GetComponent(typeof(newspapperColliderController)) as newspapperColliderController).regenerated=true;
		
		
		// Queued items go through addNew again now that newsDay points at the next day.
		if(waitingNews!=null)
		{
			foreach(object o in waitingNews){
				Hashtable item=(Hashtable)o;
				addNew(item);
			}
		}
		waitingNews=new UnityScript.Lang.Array();
	}
	
	
	
}
