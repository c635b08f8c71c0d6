// Stand-in for the Fabric SDK (Runtime, Crashlytics, Answers): each call prints one line
using System;
using System.Collections.Generic;

namespace Fabric.Runtime
{
	public static class Fabric
	{
		public static void Initialize()
		{
			Console.WriteLine("Fabric Initialize");
		}
	}
}

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		/// <summary>
		/// Only prints to the console, unlike Crashlytics, which keeps the message with the next
		/// crash report.
		/// </summary>
		public static void Log(string message)
		{
			Console.WriteLine("Crashlytics " + message);
		}
	}
}

namespace Fabric.Answers
{
	public static class Answers
	{
		public static void LogLevelStart(string levelName, Dictionary<string, object> customAttributes = null)
		{
			Console.WriteLine("Answers LevelStart " + levelName + Format(customAttributes));
		}

		public static void LogLevelEnd(string levelName, double? score = null, bool? success = null, Dictionary<string, object> customAttributes = null)
		{
			Console.WriteLine("Answers LevelEnd " + levelName + " score=" + score + " success=" + success + Format(customAttributes));
		}

		public static void LogCustom(string eventName, Dictionary<string, object> customAttributes = null)
		{
			Console.WriteLine("Answers Custom " + eventName + Format(customAttributes));
		}

		static string Format(Dictionary<string, object> attributes)
		{
			string s = "";
			if (attributes != null)
				foreach (KeyValuePair<string, object> a in attributes)
					s += " " + a.Key + "=" + a.Value;
			return s;
		}
	}
}
