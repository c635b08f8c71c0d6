/*
 * Checks the story screens shown between levels: the start script, a location script read from
 * XML, the plain load-screen story and the final script. Scenes.Content adds objects to a scene by
 * build index as it loads. Time moves with Host.Run, taps come from Host.Press("Fire1"), and
 * RunUntil waits for the active scene to change.
 */
using System.Collections.Generic;
using System.IO;
using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryScreenTests : GameTest
{
    static int Scene { get { return SceneManager.GetActiveScene().buildIndex; } }

    [Fact]
    public void StartScriptWaitsForALateTapThenTheLocationStoryOpensTheLastLevelWhosePresceneHides()
    {
        // The story leads to level 5, whose content adds game logic and a loading panel with a
        // BorderResiser that has no borders.
        PlayerPrefs.SetInt("LastPlayedLevel", 5);
        Scenes.Content = i =>
        {
            if (i != 5) return;
            Scenes.Make("GameLogic", null, typeof(GameLogicFind));
            GameObject panel = Scenes.LoadingCanvas("PresceneScriptCanvas").transform.Find("LoadingPanel").gameObject;
            panel.AddComponent<BorderResiser>().borders = new GameObject[0];
        };
        Host.LoadFirstScene();
        var scenes = new List<string>();
        // Records every scene loaded after the first, in order.
        SceneManager.sceneLoaded += (s, m) => scenes.Add(s.name);
        Host.Run(1.5f);
        Host.Press("Fire1");
        Host.Run(10f);
        // After a tap at 1.5 s and 10 more seconds the start text is fully opaque. The next tap
        // goes through "LoadScreen" to "Forrest", which is build index 5.
        Assert.Equal(1f, GameObject.Find("start_text1").GetComponent<Text>().color.a);
        Host.Press("Fire1");
        Assert.True(RunUntil(() => Scene == 5));
        Assert.Equal(new[] { "LoadScreen", "Forrest" }, scenes);
        Host.Frame();
        // Click counting is paused while the prescene canvas shows and resumes once it is
        // destroyed.
        Assert.True(GameLogicFind.Instance.ignoreClickCounting);
        Assert.True(RunUntil(() => GameObject.Find("PresceneScriptCanvas") == null));
        Assert.False(GameLogicFind.Instance.ignoreClickCounting);
    }

    [Fact]
    public void FinalScriptInTheLoadScreenReturnsToTheMainMenu()
    {
        LoadScene(13);
        PlayerPrefs.SetInt("isLastDialogShown", 1);
        AppController.Instance.MoveToLevel(14, false);
        Host.Run(0.1f);
        // With the last dialog marked shown, moving from 13 to 14 shows the end message, then
        // returns to the menu, scene 1.
        Assert.NotNull(GameObject.Find("common_message_end"));
        Assert.True(RunUntil(() => Scene == 1));
    }

    /// <summary>
    /// For index 14 only, hides the scripted canvas and adds a LoadScreenController with an image
    /// and story text, so the plain story path runs.
    /// </summary>
    static void PlainLoadScreen(int i)
    {
        if (i != 14) return;
        GameObject.Find("LoadScreenCanvas").SetActive(false);
        LoadScreenController screen = Scenes.Make("LoadScreen", null, typeof(AudioSource), typeof(LoadScreenController)).GetComponent<LoadScreenController>();
        screen.image = Scenes.Make("Image", screen.transform, typeof(Image));
        screen.storyText = Scenes.Make("StoryText", screen.transform, typeof(Text));
    }

    [Fact]
    public void PlainStoryScreenShowsTheLevelStoryAndOpensItOnALateTapOrAfterTwentySeconds()
    {
        LoadScene(1);
        Scenes.Content = PlainLoadScreen;
        AppController app = AppController.Instance;
        app.MoveToLevel(9, false);
        Host.Frame();
        Assert.Equal("Chapter 8: a stone castle.", GameObject.Find("StoryText").GetComponent<Text>().text);
        Host.Run(1f);
        // A tap 1 s in does not leave: the scene is still 14 at 2.2 s, and a second tap opens
        // level 9 within a frame.
        Host.Press("Fire1");
        Host.Run(1.2f);
        Assert.Equal(14, Scene);
        Host.Press("Fire1");
        Host.Frame();
        Assert.Equal(9, Scene);
        app.MoveToLevel(3, false);
        // Without a tap the screen is still up at 19.5 s and level 3 is open by 20.5 s.
        Host.Run(19.5f);
        Assert.Equal(14, Scene);
        Host.Run(1f);
        Assert.Equal(3, Scene);
    }

    [Fact]
    public void FinalStoryTimerGoesBackToTheMenuWithTheMenuMusic()
    {
        LoadScene(2);
        Scenes.Content = PlainLoadScreen;
        PlayerPrefs.SetInt("isLastDialogShown", 1);
        AppController app = AppController.Instance;
        app.MoveToLevel(2, false);
        // Plays level 2 for 2.5 s before moving to 14. The final story then returns to the menu
        // within 21 s, where 2.5 s later only the menu music plays.
        Host.Run(2.5f);
        app.MoveToLevel(14, false);
        Host.Frame();
        Assert.Equal(14, Scene);
        Assert.True(RunUntil(() => Scene == 1, 21f));
        Host.Run(2.5f);
        Assert.True(app.AudioManager.MenuSource.isPlaying);
        Assert.False(app.AudioManager.BackgroundSource.isPlaying);
    }

    [Fact]
    public void LocationScriptSkipsCommentsAndMovesOnlyAlongTheCoordinateAKeypointGives()
    {
        string path = Path.Combine(Application.dataPath, "Resources", "Images", "Map", "Location2Script.xml");
        string shipped = File.ReadAllText(path);
        // The shipped script is overwritten for this test and restored in finally, even when an
        // assertion fails.
        try
        {
            // On a 1024x768 canvas the arrow starts at (100, 600). After a comment, one keypoint
            // gives only x = 800 and the next only y = 200, each over 1 s, then it waits.
            File.WriteAllText(path, "<script width=\"1024\" height=\"768\"><object image=\"Images/Map/arrow.png\" x=\"100\" y=\"600\">" +
                "<!-- right, then up --><keypoint dt=\"1\" x=\"800\"/><keypoint dt=\"1\" y=\"200\"/><keypoint time=\"wait\"/></object></script>");
            LoadScene(1);
            AppController.Instance.MoveToLevel(9, false);
            Host.Run(0.5f);
            Transform arrow = GameObject.Find("arrow").transform;
            // Halfway through the first move, x is between its ends while y is unchanged. Script y
            // 600 becomes local -600, since the script's y axis points down.
            Assert.InRange(arrow.localPosition.x, 101f, 799f);
            Assert.Equal(-600f, arrow.localPosition.y);
            Host.Run(2f);
            Assert.Equal(new Vector3(800, -200, 0), arrow.localPosition);
        }
        finally
        {
            File.WriteAllText(path, shipped);
        }
    }
}
