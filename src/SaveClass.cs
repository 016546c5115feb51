using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

/// <summary>
/// The save file's payload (persistentDataPath/game.save, written with BinaryFormatter by main.saveProfile):
/// one entry per saved day, holding the game as JSON, its metadata as JSON and the stories' images.
/// </summary>
[Serializable]
public class SaveClass
{
	private List<string> days = new List<string>();
	private List<string> metadata = new List<string>();
	private List<Hashtable> images = new List<Hashtable>();

	/// <summary>Stores the day at its index; a day saved again replaces the earlier save of that day.</summary>
	public void addDay(string json, int day, string metaJson, Hashtable dayImages)
	{
		if (day < days.Count) {
			days[day] = json;
			metadata[day] = metaJson;
			images[day] = dayImages;
		} else {
			days.Add(json);
			metadata.Add(metaJson);
			images.Add(dayImages);
		}
	}

	public string getDay(int i) { return days[i]; }

	public string getMetadata(int i) { return metadata[i]; }

	public Hashtable getImages(int i) { return images[i]; }

	public int getTotalDays() { return days.Count; }

	/// <summary>Drops the day at index i and every later day.</summary>
	public void removeFrom(int i)
	{
		if (i >= days.Count) return;
		days.RemoveRange(i, days.Count - i);
		metadata.RemoveRange(i, metadata.Count - i);
		images.RemoveRange(i, images.Count - i);
	}

	/// <summary>
	/// What the readers of game.save let BinaryFormatter build: the types a save holds, matched by name with
	/// their assemblies left out (the images' byte arrays need no binding). Any other type stops the read.
	/// </summary>
	public sealed class Binder : SerializationBinder
	{
		static readonly Type[] types = { typeof(SaveClass), typeof(List<string>), typeof(List<Hashtable>), typeof(Hashtable) };

		static string plain(string typeName) { return Regex.Replace(typeName, @", [^\[\]]*", ""); }

		public override Type BindToType(string assemblyName, string typeName)
		{
			foreach (Type type in types)
				if (plain(type.FullName) == plain(typeName)) return type;
			throw new SerializationException("A save holds no " + typeName);
		}
	}
}
