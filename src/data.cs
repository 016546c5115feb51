/*
 * Holds seven static Hashtables that are reached through the class rather than an instance. Each
 * Start call replaces all seven with new empty tables, which discards anything stored in them
 * before.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class data : MonoBehaviour
{
	[NonSerialized]
	public static Hashtable conversations;

	[NonSerialized]
	public static Hashtable emails;

	[NonSerialized]
	public static Hashtable chats;

	[NonSerialized]
	public static Hashtable stories;

	[NonSerialized]
	public static Hashtable newStories;

	[NonSerialized]
	public static Hashtable returnBranchingData;

	[NonSerialized]
	public static Hashtable recordingData;

	public virtual void Start()
	{
		conversations = new Hashtable();
		emails = new Hashtable();
		chats = new Hashtable();
		stories = new Hashtable();
		returnBranchingData = new Hashtable();
		newStories = new Hashtable();
		recordingData = new Hashtable();
	}

	public virtual void Main()
	{
	}
}
