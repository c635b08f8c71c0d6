/*
 * Checks start-up bookkeeping, what each level load changes in AppController and PlayerPrefs, and
 * how losing and regaining focus changes time scale and frame rate.
 */
using lannebex.domain;
using UnityEngine;
using Xunit;

public class StartUpTests : GameTest
{
    /// <summary>
    /// The objects a level scene needs for the canvas zoom and click counting to work.
    /// </summary>
    static void Level()
    {
        Scenes.Make("LevelCanvas", null, typeof(ZoomCanvas));
        Scenes.Make("GameLogic", null, typeof(GameLogicFind));
    }

    [Fact]
    public void LaunchCountsTheSessionAndLevelLoadsKeepProgressZoomInfoAdsAndPhoneZoom()
    {
        // SessionsCount 4 becomes 5 at launch, and the rate counter is 0 after the load.
        PlayerPrefs.SetInt("SessionsCount", 4);
        PlayerPrefs.SetInt("PlayedLevelsRateCount", 3);
        LoadScene(5, Level);
        AppController app = AppController.Instance;
        Assert.Equal(5, app.SessionCount);
        Assert.Equal(0, app.PlayedLevelsRateCount);
        // The default screen gets the phone zoom, so the level canvas starts scaled by 1.15.
        Assert.Equal(1.15f, GameObject.Find("LevelCanvas").transform.localScale.x);
        LoadScene(2, Level);
        // Loading level 2 after level 5 updates both last-played values while the maximum stays 5.
        Assert.Equal(2, app.LastPlayedGameLevel);
        Assert.Equal(2, app.LastPlayedLevel);
        Assert.Equal(5, app.MaxPlayedLevel);
        // Only the first level load shows the zoom info panel and pauses click counting; the next
        // load does neither.
        Assert.True(PlayerPrefs.HasKey("ZoomInfoWasShown"));
        Assert.NotNull(GameObject.Find("ZoomInfoPanel"));
        Assert.True(GameLogicFind.Instance.ignoreClickCounting);
        LoadScene(2, Level);
        Assert.Null(GameObject.Find("ZoomInfoPanel"));
        Assert.False(GameLogicFind.Instance.ignoreClickCounting);
        // With two scenes since the last ad and a close action set, showing an interstitial logs
        // the ad unit it used.
        app.ScenesPlayedFromLastAD = 2;
        app.ADsManager.onCloseAction = () => { };
        Assert.Contains("AD shown YOUR_ADMOB_GOOGLEPLAY_HIGH_AD_UNIT_ID", Output(app.ADsManager.NortevikShowInterstitial));
    }

    [Fact]
    public void FocusLossPausesAndFocusRestoresTimeAndFrameRate()
    {
        Host.LoadFirstScene();
        Host.SendFocus(true);
        // Gaining focus sets 30 fps. Losing it sets time scale 0, 1 fps and a fixed step 20 times
        // longer. Regaining it restores the 60 fps set just before, not 30.
        Assert.Equal(30, Application.targetFrameRate);
        float fixedStep = Time.fixedDeltaTime;
        Application.targetFrameRate = 60;
        Host.SendFocus(false);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1, Application.targetFrameRate);
        Assert.Equal(20 * fixedStep, Time.fixedDeltaTime);
        Host.SendFocus(true);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(fixedStep, Time.fixedDeltaTime);
    }
}
