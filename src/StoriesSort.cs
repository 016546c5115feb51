/*
 * Builds an order of story ids by how balanced their difficulty and interest are, and hands a
 * story list to callers through a shared static cursor. An instance is used in order: init loads
 * the ids and their metadata, getFirstBunch picks a starting group of four with a weighted random
 * draw, and getRest appends the remaining ids one at a time. Scores grow with the distance of
 * difficulty and interest from 50, so a lower score is more balanced. The static members work only
 * on orderedStories and orderedStoriesPointer, which setStories fills and getStories(q) reads
 * forward.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityScript;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using System.Runtime.CompilerServices;
[Serializable]
public class StoriesSort : object
{
	/// <summary>
	/// Ids not yet placed in a group; each id chosen by getFirstBunch or getRest is removed from
	/// it.
	/// </summary>
	private UnityScript.Lang.Array activeStories;

	/// <summary>
	/// Id count read by init; getRest keeps adding ids until the group holds this many.
	/// </summary>
	private int totalStartStories;

	/// <summary>
	/// Maps each id to its storyController metadata, whose "difficulty" and "interest" entries are
	/// read as numbers.
	/// </summary>
	private Hashtable storiesMetadata;

	/// <summary>
	/// The group being built, with "stories" (ids in placement order), "score", "diffMed" and
	/// "intMed", plus "cof" once getRest runs; getFirstBunch must set it before getRest.
	/// </summary>
	private Hashtable storiesOrdered;

	[NonSerialized]
	public static UnityScript.Lang.Array orderedStories;

	/// <summary>
	/// Index of the next story getStories(q) hands out; only getStories(q) advances it and only
	/// setStories() resets it.
	/// </summary>
	[NonSerialized]
	public static int orderedStoriesPointer;

	/// <summary>
	/// Must run before getFirstBunch, which reads activeStories and storiesMetadata.
	/// </summary>
	public virtual void init()
	{
		storiesMetadata = new Hashtable();
		string text = main.getResourceFile( "activeStories.json");
		Hashtable hashtable = JSONUtils.ParseJSON( text);
		this.activeStories = ((RuntimeServices.Coerce( hashtable[ "stories"], typeof( UnityScript.Lang.Array))) as UnityScript.Lang.Array);
		this.totalStartStories = (((hashtable[ "stories"] as UnityScript.Lang.Array).length));
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator( this.activeStories);
		while (enumerator.MoveNext())
		{
			// A repeated id just overwrites its own metadata entry.
			string value = RuntimeServices.Coerce( enumerator.Current, typeof( string)) as string;
			((Hashtable)this.storiesMetadata)[ value] = storyController.getStoryMetadata( value);
			UnityRuntimeServices.Update( enumerator, value);
		}
	}

	/// <summary>
	/// Sorts t in place by ascending "score" and returns the same array. Each swap restarts the
	/// scan at index 0 (num2 = -1, then the loop's ++), e.g. [3,1,2] becomes [1,3,2], then [1,2,3],
	/// then a clean pass ends it. Equal scores are not swapped. After more than 1000 swaps it logs
	/// and returns the array as it stands.
	/// </summary>
	private UnityScript.Lang.Array sort(UnityScript.Lang.Array t)
	{
		int num = 0;
		for (int num2 = 0; num2 < t.length; num2++)
		{
			float num3 = RuntimeServices.UnboxSingle( (((RuntimeServices.Coerce( t[ num2], typeof( Hashtable)) as Hashtable))[ "score"]));
			if (num2 + 1 >= t.length)
			{
				break;
			}
			float num4 = RuntimeServices.UnboxSingle( (((RuntimeServices.Coerce( t[ num2 + 1], typeof(Hashtable)) as Hashtable))[ "score"]));
			if (num > 1000)
			{
				Debug.Log( "ERROR EN EL BUCLE");
				break;
			}
			if (!(num3 > num4))
			{
				continue;
			}
			Hashtable value = RuntimeServices.Coerce( t[ num2], typeof( Hashtable)) as Hashtable;
			t[ num2] = t[ num2 + 1];
			t[ num2 + 1] = value;
			num3 = RuntimeServices.UnboxSingle( (((RuntimeServices.Coerce( t[ num2], typeof( Hashtable)) as Hashtable))[ "score"]));
			num4 = RuntimeServices.UnboxSingle( (((RuntimeServices.Coerce( t[ num2 + 1], typeof( Hashtable)) as Hashtable))[ "score"]));
			num2 = -1;
			num++;
		}
		return t;
	}

	public virtual void getFirstBunch()
	{
		StoriesSort storiesSort = this;
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		UnityScript.Lang.Array array2 = new UnityScript.Lang.Array();
		Hashtable hashtable = new Hashtable();
		// The four loops visit every ordered 4-tuple of distinct ids; the seen-set keyed on the
		// sorted, comma-joined ids keeps one entry per set of four, so 8 ids give 70 groups while
		// the loops run about n^4 times.
		for (int i = 0; i < this.activeStories.length; i++)
		{
			string value = RuntimeServices.Coerce( (this.activeStories as UnityScript.Lang.Array)[ i], typeof(string)) as string;
			for (int j = 0; j < (this.activeStories as UnityScript.Lang.Array).length; j++)
			{
				string value2 = RuntimeServices.Coerce( (this.activeStories as UnityScript.Lang.Array)[ j], typeof(string)) as string;
				if (value == value2)
				{
					continue;
				}
				for (int k = 0; k < (this.activeStories as UnityScript.Lang.Array).length; k++)
				{
					string value3 = RuntimeServices.Coerce( (this.activeStories as UnityScript.Lang.Array)[ k], typeof(string)) as string;
					if (value == value3)
					{
						continue;
					}
					if (value2 == value3)
					{
						continue;
					}
					for (int l = 0; l < (this.activeStories as UnityScript.Lang.Array).length; l++)
					{
						string value4 = RuntimeServices.Coerce( (this.activeStories as UnityScript.Lang.Array)[ l], typeof(string)) as string;
						if (value == value4)
						{
							continue;
						}
						if (value2 == value4)
						{
							continue;
						}
						if (value3 == value4)
						{
							continue;
						}
						UnityScript.Lang.Array array3 = new UnityScript.Lang.Array( new object[]
						{
							value,
							value2,
							value3,
							value4
						});
						array3.sort();
						string value5 = array3.Join(",");
						if (RuntimeServices.ToBool(hashtable[value5]))
						{
							continue;
						}
						hashtable[value5] = true;
						int num = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value], typeof( Hashtable)) as Hashtable))[ "difficulty"]));
						int num2 = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value], typeof(Hashtable)) as Hashtable))[ "interest"]));
						int num3 = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value2], typeof(Hashtable)) as Hashtable))[ "difficulty"]));
						int num4 = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value2], typeof(Hashtable)) as Hashtable))[ "interest"]));
						int num5 = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value3], typeof(Hashtable)) as Hashtable))[ "difficulty"]));
						int num6 = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value3], typeof(Hashtable)) as Hashtable))[ "interest"]));
						int num7 = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value4], typeof(Hashtable)) as Hashtable))[ "difficulty"]));
						int num8 = RuntimeServices.UnboxInt32( (((RuntimeServices.Coerce( (this.storiesMetadata as Hashtable)[value4], typeof(Hashtable)) as Hashtable))[ "interest"]));
						float num9 = (num + num3 + num5 + num7) / 4f;
						float num10 = (num2 + num4 + num6 + num8) / 4f;
						float num11 = 100f;
						// From here num9 and num10 hold distances from 50, and these distances,
						// not the means, are stored as diffMed and intMed.
						num9 = Mathf.Abs( num9 - 50f);
						num10 = Mathf.Abs( num10 - 50f);
						// num11 is 100, so the factor is (100 - 75) / 100 = 0.25. Example: means
						// 60 and 40 give distances 10 and 10, so (31.62 + 31.62) * 0.25 ≈ 15.81; a
						// 50/50 group scores 0.
						float num12 = (Mathf.Pow( num9, 1.5f) + Mathf.Pow( num10, 1.5f)) * ((100f - num11 * 0.75f) / 100f);
						Hashtable hashtable2 = new Hashtable();
						((Hashtable)hashtable2)[ "score"] = num12;
						((Hashtable)hashtable2)[ "stories"] = new UnityScript.Lang.Array( new object[]
						{
							value,
							value2,
							value3,
							value4
						});
						((Hashtable)hashtable2)[ "diffMed"] = num9;
						((Hashtable)hashtable2)[ "intMed"] = num10;
						array2.push(hashtable2);
						array.push(num12);
					}
				}
			}
		}
		// After the ascending sort, index 49 is the 50th-lowest score, so at least 50 groups
		// (eight or more distinct ids) must exist for it to hold a score.
		array.Sort();
		Debug.Log("orderedCofArray " + array.length);
		float num13 = RuntimeServices.UnboxSingle(array[49]);
		UnityScript.Lang.Array array4 = new UnityScript.Lang.Array();
		IEnumerator enumerator = UnityRuntimeServices.GetEnumerator( array2);
		// Keeps groups at or below that threshold in generation order; the Count > 50 check lets
		// the list reach 51 entries.
		while (enumerator.MoveNext())
		{
			Hashtable hashtable3 = RuntimeServices.Coerce( enumerator.Current, typeof( Hashtable)) as Hashtable;
			float num14 = RuntimeServices.UnboxSingle( hashtable3[ "score"]);
			UnityRuntimeServices.Update( enumerator, hashtable3);
			if (!(num14 <= num13))
			{
				continue;
			}
			if (array4.Count > 50)
			{
				break;
			}
			array4.push(hashtable3);
			UnityRuntimeServices.Update( enumerator, hashtable3);
		}
		// sort works in place, so array5 and array4 are the same sorted list.
		UnityScript.Lang.Array array5 = storiesSort.sort(array4);
		int num15 = 0;
		IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(array4);
		while (enumerator2.MoveNext())
		{
			Hashtable hashtable4 = RuntimeServices.Coerce( enumerator2.Current, typeof( Hashtable)) as Hashtable;
			string text = RuntimeServices.Coerce("Grupo " + num15, typeof(string)) as string;
			text = RuntimeServices.Coerce(string.Concat(new object[]
			{
				text,
				" ",
				(hashtable4[ "stories"] as UnityScript.Lang.Array).join(","),
				" score:",
				(hashtable4[ "score"])
			}), typeof(string)) as string;
			UnityRuntimeServices.Update( enumerator2, hashtable4);
			num15++;
		}
		// Draws r in [0, 100) cut to two decimals, then adds weights 3.02 - 0.04n for n = 1..50
		// (2.98 down to 1.02, total 100) until the running sum reaches r; lower-scoring slots are
		// slightly likelier. Example: r = 5.00 passes 2.98 and stops at 5.92, so n = 2 and index
		// 1.
		float num16 = UnityEngine.Random.Range((float)0, 100f) * 100;
		int num17 = (int)num16;
		float num18 = num17 * 1f / 100;
		float num19 = 0;
		int num20 = 1;
		while (num20 <= 50)
		{
			float num21 = 3.02f - num20 * 0.04f;
			num19 += num21;
			if (!(num18 > num19))
			{
				break;
			}
			num20++;
		}
		int num22 = num20 - 1;
		object obj = array4[ num22];
		// storiesOrdered now refers to the hashtable held in array4, and its four ids leave
		// activeStories so getRest never offers them.
		storiesSort.storiesOrdered = (RuntimeServices.Coerce( obj, typeof( Hashtable)) as Hashtable);
		UnityScript.Lang.Array array6 = (((array4[ num22] as Hashtable))[ "stories"]) as UnityScript.Lang.Array;
		((UnityScript.Lang.Array)this.activeStories).remove(array6[ 0]);
		((UnityScript.Lang.Array)this.activeStories).remove(array6[ 1]);
		((UnityScript.Lang.Array)this.activeStories).remove(array6[ 2]);
		((UnityScript.Lang.Array)this.activeStories).remove(array6[ 3]);
	}

	/// <summary>
	/// Starts from the current group length (four after getFirstBunch) and adds one id per pass
	/// until the group holds totalStartStories ids, then returns storiesOrdered.
	/// </summary>
	public virtual Hashtable getRest()
	{
		StoriesSort storiesSort = this;
		for (int i = ((RuntimeServices.Coerce( (this.storiesOrdered[ "stories"]), typeof( UnityScript.Lang.Array)) as UnityScript.Lang.Array)).length; i < this.totalStartStories; i++)
		{
			UnityScript.Lang.Array array = new UnityScript.Lang.Array();
			Hashtable hashtable = new Hashtable();
			int length = this.activeStories.length;
			IEnumerator enumerator = UnityRuntimeServices.GetEnumerator( this.activeStories);
			while (enumerator.MoveNext())
			{
				string value = RuntimeServices.Coerce( enumerator.Current, typeof( string)) as string;
				Hashtable hashtable2 = RuntimeServices.Coerce( (this.storiesMetadata[ value]), typeof( Hashtable)) as Hashtable;
				UnityRuntimeServices.Update( enumerator, value);
				float num = RuntimeServices.UnboxSingle( hashtable2[ "difficulty"]);
				float num2 = RuntimeServices.UnboxSingle( hashtable2[ "interest"]);
				float num3 = RuntimeServices.UnboxSingle( this.storiesOrdered[ "diffMed"]);
				float num4 = RuntimeServices.UnboxSingle( this.storiesOrdered[ "intMed"]);
				// Blends the stored diffMed and intMed with this candidate's values, weighting the
				// stored value by the count of still-active ids. Example: stored 10, five active
				// ids, difficulty 70 gives (10 * 5 + 70) / 6 = 20.
				float num5 = (num3 * (float)length + num) / (float)(length + 1);
				float num6 = (num4 * (float)length + num2) / (float)(length + 1);
				float num7 = 100f;
				num3 = Mathf.Abs( num5 - 50f);
				num4 = Mathf.Abs( num6 - 50f);
				float num8 = (Mathf.Pow( num3, 1.5f) + Mathf.Pow( num4, 1.5f)) * ((100f - num7 * 0.75f) / 100f);
				array.push(num8);
				Hashtable hashtable3 = new Hashtable();
				((Hashtable)hashtable3)[ "id"] = value;
				UnityRuntimeServices.Update( enumerator, value);
				((Hashtable)hashtable3)[ "score"] = num8;
				((Hashtable)hashtable3)[ "diffMed"] = num5;
				((Hashtable)hashtable3)[ "intMed"] = num6;
				((Hashtable)hashtable)[value] = hashtable3;
				UnityRuntimeServices.Update( enumerator, value);
			}
			float value2 = default(float);
			array.sort();
			// The threshold is the 20th-lowest score, or the highest when fewer than 20 candidates
			// remain.
			if (array.length > 19)
			{
				value2 = RuntimeServices.UnboxSingle( array[ 19]);
			}
			else
			{
				value2 = RuntimeServices.UnboxSingle( array[ array.length - 1]);
			}
			UnityScript.Lang.Array array2 = new UnityScript.Lang.Array();
			// Candidates at or below the threshold are gathered in Hashtable key order, up to 21
			// entries, before sort orders them by score.
			IEnumerator enumerator2 = UnityRuntimeServices.GetEnumerator(hashtable.Keys);
			while (enumerator2.MoveNext())
			{
				string value3 = RuntimeServices.Coerce( enumerator2.Current, typeof( string)) as string;
				float num9 = RuntimeServices.UnboxSingle( (((RuntimeServices.Coerce( hashtable[value3], typeof( Hashtable)) as Hashtable))[ "score"]));
				UnityRuntimeServices.Update( enumerator2, value3);
				if (!(num9 <= value2))
				{
					continue;
				}
				if (array2.Count > 20)
				{
					break;
				}
				array2.push(hashtable[value3]);
				UnityRuntimeServices.Update( enumerator2, value3);
			}
			array2 = storiesSort.sort(array2);
			float num10 = UnityEngine.Random.Range((float)0, 100f) * 10;
			int num11 = (int)num10;
			float num12 = num11 * 1f / 10;
			float num13 = 0;
			int num14 = 1;
			while (num14 <= 50)
			{
				float num15 = 7.1f - num14 * 0.2f;
				num13 += num15;
				if (!(num12 > num13))
				{
					break;
				}
				num14++;
			}
			int num16 = num14 - 1;
			// The lowest-scoring candidate is placed: its score goes to "cof", its id joins
			// "stories", and its blended values become diffMed and intMed for the next pass.
			Hashtable hashtable4 = array2[ 0] as Hashtable;
			this.storiesOrdered[ "cof"] = hashtable4[ "score"];
			((this.storiesOrdered[ "stories"])as UnityScript.Lang.Array).push(hashtable4[ "id"]);
			this.storiesOrdered[ "diffMed"] = hashtable4[ "diffMed"];
			this.storiesOrdered[ "intMed"] = hashtable4[ "intMed"];
			((UnityScript.Lang.Array)storiesSort.activeStories).remove(hashtable4[ "id"]);
		}
		return this.storiesOrdered;
	}

	/// <summary>
	/// q is overwritten with the remaining count, so the result holds every story from the pointer
	/// to the end; the pointer does not move.
	/// </summary>
	public static UnityScript.Lang.Array getStoriesForNews(int q)
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		q = orderedStories.length - orderedStoriesPointer;
		for (int i = 0; i < q; i++)
		{
			array.push(orderedStories[ orderedStoriesPointer + i]);
		}
		return array;
	}

	public static UnityScript.Lang.Array getStories()
	{
		// Returns the shared list itself, so a caller's changes reach every static reader.
		return orderedStories;
	}

	public static int getAvailableStoriesNumber()
	{
		return orderedStories.length - orderedStoriesPointer;
	}

	/// <summary>
	/// Case-insensitive search of the whole list, ignoring the pointer; returns the 1-based
	/// position as a boxed int, or null if none matches. Example: [A, B] with "b" returns 2.
	/// </summary>
	[Boo.Lang.DuckTyped]
	public static object getStoryPosition(string toFind)
	{
		int num = 0;
		string toUpper;
		while (num < orderedStories.length)
		{
			toUpper = orderedStories[ num] as string;
			if (toUpper.ToUpper() == toFind.ToUpper())
			{
				return num + 1;
			}
			num++;
		}
		return null;
	}

	/// <summary>
	/// All or nothing: with fewer than q stories left it returns null and keeps the pointer.
	/// Example: 10 stories, pointer 8, q 3 gives 10 &lt; 11, so null; q 2 returns items 8 and 9 and
	/// sets the pointer to 10.
	/// </summary>
	public static UnityScript.Lang.Array getStories(int q)
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		UnityScript.Lang.Array result;
		if (orderedStories.length < orderedStoriesPointer + q)
		{
			result = null;
		}
		else
		{
			for (int i = 0; i < q; i++)
			{
				array.push(orderedStories[ orderedStoriesPointer + i]);
			}
			orderedStoriesPointer += q;
			result = array;
		}
		return result;
	}

	/// <summary>
	/// Keeps orderedStoriesPointer, so the cursor resumes at its old index in the new list.
	/// </summary>
	public static void setStories(UnityScript.Lang.Array data)
	{
		orderedStories = data;
	}

	/// <summary>
	/// Restarts the cursor at 0 and reads the list from the "cams" entry of main.pathChosen.
	/// </summary>
	public static void setStories()
	{
		orderedStoriesPointer = 0;
		object value = main.pathChosen[ "cams"];
		orderedStories = (RuntimeServices.Coerce( value, typeof( UnityScript.Lang.Array)) as UnityScript.Lang.Array);
	}

	public StoriesSort()
	{
	}
}
