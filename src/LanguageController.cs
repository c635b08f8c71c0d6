/*
 * Maps the device's system language to a locale code and passes it to SmartLocalization, then
 * serves localized strings and textures. Awake sets the static Instance and chooses the language,
 * and GetString and GetImage repeat that choice if it has not happened yet. Unsupported languages
 * fall back to English.
 */
using UnityEngine;
using SmartLocalization;

public class LanguageController : MonoBehaviour {

    public static LanguageController Instance;

	private string lang;
	
	// Use this for initialization
	void Awake () {
        Instance = this;
		CheckLanguage();
		
		if (lang != null)
		    SmartLocalization.LanguageManager.Instance.ChangeLanguage(lang);

	}
	
	void Start () {

	}
	
	public string GetLanguage() { 
		return lang;
	}
	
	private void CheckLanguage() {
		// Enum names are lowercased before matching, e.g. SystemLanguage.ChineseSimplified becomes
		// chinesesimplified and maps to zh-CHS. Every branch sets a code, so lang is never null
		// after this.
		lang = Application.systemLanguage.ToString().ToLower();
		
		switch (lang) {
		case "russian":
			lang = "ru";
			break;
		case "english":
			lang = "en";
			break;
        case "french":
            lang = "fr";
            break;
        case "german":
            lang = "de";
            break;
        case "italian":
            lang = "it";
            break;
        case "japanese":
            lang = "ja";
            break;
        case "korean":
            lang = "ko";
            break;
        case "portuguese":
            lang = "pt";
            break;
        case "spanish":
            lang = "es";
            break;
        case "ukrainian":
            lang = "uk";
            break;
        case "dutch":
            lang = "nl";
            break;
        case "chinesetraditional":
            lang = "zh-CHT";
            break;
        case "schinese":
        case "chinese":
        case "chinesesimplified":
            lang = "zh-CHS";
            break;
        case "arabic":
            lang = "ar";
            break;
        case "czech":
            lang = "cs";
            break;
        case "polish":
            lang = "pl";
            break;
        case "turkish":
            lang = "tr";
            break;
        case "vietnamese":
            lang = "vi";
            break;
        default:
			lang = "en";
			break;
		}
		
		NortevikUtils.NortevikDebugOut("TIMETRAP LanguageController : systemLanguage - " + Application.systemLanguage.ToString() + " | lang - " + lang);
	}
	
    public string GetString(string key) {
		
		// Covers calls made before this object's Awake. CheckLanguage always sets lang, so the
		// inner check always passes.
		if (lang == null) {
			CheckLanguage();
			if (lang != null)
			    SmartLocalization.LanguageManager.Instance.ChangeLanguage(lang); 
		}
		
        // In debug builds a missing key returns the marker text wrong key. In other builds it
        // falls through, and a null or empty value returns the key itself.
        if (SmartLocalization.LanguageManager.Instance.HasKey(key) == false && Debug.isDebugBuild) {
            Debug.LogWarning("Exeption: key " + key + " doesn't exists");
            return "wrong key";
        }

        string text = SmartLocalization.LanguageManager.Instance.GetTextValue(key);
		
        if (text == null || text.Equals(string.Empty))
            return key;

        
        // For Japanese and Chinese, a space is added after each full-width comma, full stop and
        // enumeration comma, so the text has spaces where line wrapping can break.
        if( lang.Equals("ja") || lang.Equals("zh-CHT") || lang.Equals("zh-CHS") )
        {
            text = text.Replace("，", ", ");
            text = text.Replace("。", "。 ");
            text = text.Replace("、", "、 ");
        }
        

        return text;
    }
    
    /// <summary>
    /// Returns whatever texture SmartLocalization holds for the key, without the missing-key check
    /// that GetString makes.
    /// </summary>
    public Texture GetImage(string key) {
		
		if (lang == null) {
			CheckLanguage();
			if (lang != null)
			    SmartLocalization.LanguageManager.Instance.ChangeLanguage(lang); 
		}
        
        return SmartLocalization.LanguageManager.Instance.GetTexture(key);
    }
}
