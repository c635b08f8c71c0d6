// Stand-in for SmartLocalization's LanguageManager: texts of a language from Resources/Localization/<code>
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

namespace SmartLocalization
{
	/// <summary>
	/// A plain class made on first use, unlike SmartLocalization's LanguageManager, which is a
	/// MonoBehaviour on a GameObject of its own.
	/// </summary>
	public class LanguageManager
	{
		static LanguageManager instance;
		public static LanguageManager Instance {
			get { if (instance == null) instance = new LanguageManager(); return instance; }
		}

		readonly Dictionary<string, string> values = new Dictionary<string, string>();

		/// <summary>Made with the default language loaded.</summary>
		LanguageManager()
		{
			ChangeLanguage("en");
		}

		public static void Reset()
		{
			instance = null;
		}

		public void ChangeLanguage(string languageCode)
		{
			TextAsset asset = Resources.Load<TextAsset>("Localization/" + languageCode);
			if (asset == null) {
				Debug.LogError("LanguageManager: no language " + languageCode);
				return;
			}
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(asset.text);
			values.Clear();
			foreach (XmlElement data in doc.GetElementsByTagName("data")) {
				XmlElement value = data["value"];
				values[data.GetAttribute("name")] = value != null ? value.InnerText : "";
			}
		}

		public bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}

		public string GetTextValue(string key)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : null;
		}

		public Texture GetTexture(string key)
		{
			string path = GetTextValue(key);
			return path != null ? Resources.Load<Texture>(path) : null;
		}
	}
}
