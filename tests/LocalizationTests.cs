/*
 * Checks how LanguageController picks a language from Application.systemLanguage after the first
 * scene loads, and how it looks up strings and images for that language.
 */
using UnityEngine;
using Xunit;

public class LocalizationTests : GameTest
{
    [Fact]
    public void DeviceLanguageGivesItsSpacedStringsAndImages()
    {
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Host.LoadFirstScene();
        LanguageController lang = LanguageController.Instance;
        Assert.Equal("zh-CHS", lang.GetLanguage());
        // The expected text keeps a space after each punctuation mark, and the flag image for this
        // language is 36x24.
        Assert.Equal("道路继续, 越来越深、 越来越暗。 ", lang.GetString("location2_text"));
        Texture flag = lang.GetImage("flag_image");
        Assert.Equal(new[] { 36, 24 }, new[] { flag.width, flag.height });
    }

    [Fact]
    public void UnlistedLanguageIsEnglishAndMissingKeyIsWrongOnlyInDebug()
    {
        Application.systemLanguage = SystemLanguage.Unknown;
        Host.LoadFirstScene();
        LanguageController lang = LanguageController.Instance;
        Assert.Equal("OK", lang.GetString("alert_ok"));
        // A missing key comes back unchanged in a release build and as "wrong key" once
        // Debug.isDebugBuild is true.
        Assert.Equal("no_key", lang.GetString("no_key"));
        Debug.isDebugBuild = true;
        Assert.Equal("wrong key", lang.GetString("no_key"));
    }

    [Fact]
    public void DeviceLanguageThatDoesNotShipKeepsTheEnglishTexts()
    {
        Application.systemLanguage = SystemLanguage.German;
        Host.LoadFirstScene();
        LanguageController lang = LanguageController.Instance;
        // German is reported as "de", but its strings come from the English texts.
        Assert.Equal("de", lang.GetLanguage());
        Assert.Equal("OK", lang.GetString("alert_ok"));
    }
}
