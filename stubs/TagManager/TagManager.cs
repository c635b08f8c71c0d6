// Stand-in for the Google Tag Manager plugin: container values from TagManager.txt (key=value lines)
using System;
using System.Collections.Generic;
using System.IO;

public class GTM_Singleton<T> where T : new()
{
	static T instance;
	static bool made;

	public static T Instance {
		get { if (!made) { instance = new T(); made = true; } return instance; }
	}

	public static void Reset()
	{
		made = false;
	}
}

public class TagManagerObject
{
	readonly Dictionary<string, string> values = new Dictionary<string, string>();

	public TagManagerObject()
	{
		string path = Path.Combine(Environment.CurrentDirectory, "TagManager.txt");
		if (!File.Exists(path)) return;
		foreach (string line in File.ReadAllLines(path)) {
			int i = line.IndexOf('=');
			if (i > 0) values[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
		}
	}

	public string GetString(string key)
	{
		string value;
		return values.TryGetValue(key, out value) ? value : null;
	}
}
