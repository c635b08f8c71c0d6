/*
 * Tests AppController.MoveToLevel: which music plays after a level change, when the LoadScreen
 * scene is used, when an ad is shown before the load, how non-numeric remote tag values are
 * handled, and that the music is right after a return to the menu during a fade.
 */
using System.IO;
using System.Threading;
using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelChangeTests : GameTest
{
    static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    [Fact]
    public void LevelChangePlaysMapMusicAndGoesThroughLoadScreenOnlyForANewLevel()
    {
        LoadScene(2);
        AppController app = AppController.Instance;
        AudioManager audio = app.AudioManager;
        GameObject old = GameObject.Find("EventSystem");
        // Reloading level 2 replaces the scene, so its old EventSystem is destroyed.
        app.MoveToLevel(2, false);
        // 2.5 s is enough for the change and its fades to finish.
        Host.Run(2.5f);
        Assert.True(old == null);
        Assert.Equal(2, Scene);
        Assert.Equal("level1", audio.BackgroundSource.clip.name);
        Assert.True(audio.BackgroundSource.isPlaying);
        Assert.Equal(1f, audio.BackgroundSource.volume);
        Assert.False(audio.MenuSource.isPlaying);
        app.MoveToLevel(1, false);
        Host.Run(2.5f);
        Assert.Equal(1, Scene);
        Assert.True(audio.MenuSource.isPlaying);
        Assert.False(audio.BackgroundSource.isPlaying);
        app.MoveToLevel(9, false);
        // Level 9 has not been played yet, so the change goes through LoadScreen, which is active
        // after one frame.
        Host.Frame();
        Assert.Equal("LoadScreen", SceneManager.GetActiveScene().name);
        Assert.Equal(9, app.LastPlayedLevel);
        Assert.Equal("level2", audio.BackgroundSource.clip.name);
    }

    [Fact]
    public void AdIsShownOnlyWhenDueAndLoadedAndTheLevelLoadsAfterItCloses()
    {
        int loads = 0;
        LoadScene(2);
        // Counts every scene load from here on.
        SceneManager.sceneLoaded += (s, m) => loads++;
        AppController app = AppController.Instance;
        app.ScenesPlayedFromLastAD = 0;
        // With the counter at 0 no ad is due, and the level loads after one frame.
        Assert.DoesNotContain("AD shown", Output(() => { app.MoveToLevel(2, true); Host.Frame(); }));
        Assert.Equal(1, loads);
        // This time an ad is due: it is shown, the counter resets, and the load waits until the ad
        // closes.
        Assert.Contains("AD shown", Output(() => app.MoveToLevel(1, true)));
        Assert.Equal(0, app.ScenesPlayedFromLastAD);
        Assert.True(RunUntil(() => { Thread.Sleep(1); return loads == 2; }));
        Assert.Equal(1, Scene);
        app.ScenesPlayedFromLastAD = 5;
        // Right after one ad, no ad is shown even with the counter at 5, and the level loads
        // directly.
        Assert.DoesNotContain("AD shown", Output(() => { app.MoveToLevel(1, true); Host.Frame(); }));
        Assert.Equal(3, loads);
    }

    [Fact]
    public void RemoteNumbersThatAreNotNumbersFallBackToTheirDefaults()
    {
        // Written before the load so the tags are read from it. "two" cannot be parsed as a
        // number, so its default is used; the level still loads directly, and PreviewHintCount
        // keeps its default of 3.
        File.WriteAllText("TagManager.txt", "TAGs_IS_LOADED=true\nfeature_ScenesBetweenADs=two\n");
        LoadScene(2);
        AppController app = AppController.Instance;
        app.ScenesPlayedFromLastAD = 0;
        app.MoveToLevel(2, true);
        Host.Frame();
        Assert.Equal(2, Scene);
        Assert.Equal(3, app.nortevikPlayer.PreviewHintCount);
    }

    [Fact]
    public void MusicIsRightAfterGoingBackToTheMenuWhileTheFadesRun()
    {
        // Stores level 2 as the last played level before the menu scene starts.
        PlayerPrefs.SetInt("LastPlayedGameLevel", 2);
        LoadScene(1);
        AppController app = AppController.Instance;
        AudioManager audio = app.AudioManager;
        app.MoveToLevel(2, false);
        Host.Run(0.3f);
        // Goes back to the menu only 0.3 s into the change to level 2, while its fades are still
        // running.
        app.MoveToLevel(1, false);
        Host.Run(2.5f);
        Assert.Equal(1, Scene);
        Assert.True(audio.MenuSource.isPlaying);
        Assert.False(audio.BackgroundSource.isPlaying);
    }
}
