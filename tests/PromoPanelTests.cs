/*
 * Checks the bonus panel that opens on leaving certain scenes and offers another game to download.
 * OpenAfter loads a scene, moves to the next one and finds the panel under "DialogCanvas". Each
 * test sets the installed packages, store sub-platform or network reachability first. It then
 * checks the panel's title and icon, the URL written by the download button, the reward and the
 * stored download list.
 */
using System;
using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class PromoPanelTests : GameTest
{
    /// <summary>
    /// The three package ids the panel chooses from; which ones count as installed is set per test
    /// through Host.InstalledPackages.
    /// </summary>
    const string Beauty = "com.zenvozo.hiddenobjectsfairytale.beauty", Romance = "com.zenvozo.hiddenobjectgames.loveromance", Holmes = "com.zenvozo.holmes";

    /// <summary>Plays scene `scene` and leaves it for the next one, which opens the bonus panel.</summary>
    static HintBonusPanelManager OpenAfter(int scene, Action build = null)
    {
        LoadScene(scene, build);
        AppController.Instance.MoveToLevel(scene + 1, false);
        return GameObject.Find("DialogCanvas").GetComponentInChildren<HintBonusPanelManager>();
    }

    /// <summary>
    /// Helpers reading the panel's title text, icon sprite name and the active build index.
    /// </summary>
    static string Title(HintBonusPanelManager panel) { return panel.titleText.GetComponent<Text>().text; }
    static string Icon(HintBonusPanelManager panel) { return panel.iconImage.GetComponent<Image>().sprite.name; }
    static int Scene() { return SceneManager.GetActiveScene().buildIndex; }

    [Fact]
    public void PanelsAfterScenes4And7OfferTheFirstMissingGameAndRewardEachDownloadOnce()
    {
        // The first id is installed, so the panel after scene 4 offers the second one.
        Host.InstalledPackages.Add(Beauty);
        HintBonusPanelManager panel = OpenAfter(4);
        NortevikPlayer player = AppController.Instance.nortevikPlayer;
        Assert.Equal("InstantHintBonusDialog", panel.name);
        Assert.Equal("Romance Hidden Objects", Title(panel));
        Assert.Equal("promo_icon0", Icon(panel));
        // Output captures what the button click logs; here it opens the store page and turns on
        // the fast-hint feature.
        Assert.Contains("OpenURL: market://details?id=" + Romance, Output(panel.DownloadButton));
        Assert.True(player.FeatureFastHint);
        // One frame after the download the panel is gone and the scene is still 4.
        Host.Frame();
        Assert.True(panel == null);
        Assert.Equal(4, Scene());

        // The sub-platform changes the store URL scheme. After scene 7 the photo-hint panel offers
        // the third id and adds 10 preview hints.
        AppController.Instance.subPlatform = AndroidSubPlatform.SamsungGalaxyApps;
        int hints = player.PreviewHintCount;
        panel = OpenAfter(7);
        Assert.Equal("PhotoHintBonusDialog", panel.name);
        Assert.Equal("Detective Hidden Objects", Title(panel));
        Assert.Equal("promo_icon1", Icon(panel));
        Assert.Contains("OpenURL: samsungapps://ProductDetail/" + Holmes, Output(panel.DownloadButton));
        Assert.Equal(hints + 10, player.PreviewHintCount);
        // Downloaded ids accumulate in download order, joined by commas.
        Assert.Equal(Romance + "," + Holmes, PlayerPrefs.GetString("DownloadedGamesID"));
    }

    [Fact]
    public void OfflineDownloadOnTheEndScreenShowsTheErrorGrantsNothingAndMovesToTheNextLevel()
    {
        Application.internetReachability = NetworkReachability.NotReachable;
        // Offline, pressing download logs no URL, shows the error, grants no feature and writes no
        // key.
        HintBonusPanelManager panel = OpenAfter(4, () => new GameObject("EndScreen"));
        Assert.DoesNotContain("OpenURL", Output(panel.DownloadButton));
        Assert.Equal("No Internet connection!", GameObject.Find("DialogCanvas/Dialog/Info").GetComponent<Text>().text);
        Assert.False(AppController.Instance.nortevikPlayer.FeatureFastHint);
        Assert.False(PlayerPrefs.HasKey("DownloadedGamesID"));
        Assert.True(RunUntil(() =>
        {
            // Presses Fire1 once every 60 frames until the next level, scene 5, is active.
            if (Time.frameCount % 60 == 0) Host.Press("Fire1");
            return Scene() == 5;
        }));
    }

    [Fact]
    public void WithEveryGameInstalledThePanelClosesAtOnce()
    {
        // Installing every id, including the comma-separated list from the promo tag, leaves
        // nothing to offer, so the panel closes next frame without leaving scene 4.
        HintBonusPanelManager panel = OpenAfter(4, () => Host.InstalledPackages.UnionWith(
            (Beauty + "," + AppController.Instance.TAGsManager.getTAGsValue(TAGsManager.promo_applicationIDForPromo)).Split(',')));
        Host.Frame();
        Assert.True(panel == null);
        Assert.Equal(4, Scene());
    }
}
