/*
 * Exercises the panels that appear inside a level: the photo-hint and hint tutorials timed by
 * HintInfoManager, the stand of unlocked items, the floating score label and the end-screen replay
 * prompt. Each test calls LoadScene with a builder that makes only the objects the scripts look
 * for through Scenes.Make. It then moves simulated time forward with Host.Run or Host.Frame and
 * checks active flags, component state and PlayerPrefs keys. Tutorials and Tab are the shared
 * builder for the tutorial tests. The stand test keeps its builder in a closure so a reload
 * recreates the same layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPanelsTests : GameTest
{
    /// <summary>
    /// Reassigned by Tutorials on every load, so after a second LoadScene these point at the new
    /// scene's objects.
    /// </summary>
    HintInfoManager tutorial;
    GameObject hint;

    /// <summary>
    /// Builds what the tutorial flow reads: game logic, a GUI panel whose resizer holds the hint
    /// button, that button with a "timer" child, and a HintInfoManager with two hidden tabs.
    /// </summary>
    void Tutorials()
    {
        Scenes.Make("GameLogic", null, typeof(GameLogicFind));
        GameObject gui = Scenes.Make("GuiPanel", null, typeof(GameButtonsPanel), typeof(GUIPanelResizer));
        hint = Scenes.Make("HintButton", gui.transform, typeof(Button));
        // The button starts non-interactable so the check after the hint tutorial opens can tell
        // that the tutorial enabled it.
        hint.GetComponent<Button>().interactable = false;
        Scenes.Make("timer", hint.transform);
        gui.GetComponent<GUIPanelResizer>().HintButton = hint;
        tutorial = Scenes.Make("HintInfoManager", null, typeof(HintInfoManager)).GetComponent<HintInfoManager>();
        tutorial.PhotoHintInfo = Tab("PhotoHintInfo");
        tutorial.HintInfo = Tab("HintInfo");
    }

    /// <summary>
    /// Each tab gets a "Panel" child with a CanvasGroup and fade script, and starts inactive so
    /// that only the manager's timing can show it.
    /// </summary>
    static GameObject Tab(string name)
    {
        GameObject go = Scenes.Make(name, null);
        Scenes.Make("Panel", go.transform, typeof(CanvasGroup), typeof(PanelFadeAnimationScript));
        go.SetActive(false);
        return go;
    }

    [Fact]
    public void PhotoThenHintTutorialShowOncePerInstall()
    {
        LoadScene(3, Tutorials);
        // The photo tutorial is still hidden at 1.8 s and shown by 2.2 s, which brackets its
        // delay.
        Host.Run(1.8f);
        Assert.False(tutorial.PhotoHintInfo.activeSelf);
        Host.Run(0.4f);
        Assert.True(tutorial.PhotoHintInfo.activeSelf);
        Assert.True(GameLogicFind.Instance.ignoreClickCounting);
        // Closing with zero delay still takes the fade, so the tab is checked only 1.2 s later,
        // when click counting has also resumed.
        tutorial.CloseTabHelper(tutorial.PhotoHintInfo, 0f);
        Host.Run(1.2f);
        Assert.False(tutorial.PhotoHintInfo.activeSelf);
        Assert.False(GameLogicFind.Instance.ignoreClickCounting);
        // The hint tutorial is hidden 5.5 s after the close and shown by 6.5 s; opening it enables
        // the button and hides its timer.
        Host.Run(5.5f);
        Assert.False(tutorial.HintInfo.activeSelf);
        Host.Run(1f);
        Assert.True(tutorial.HintInfo.activeSelf);
        Assert.True(hint.GetComponent<Button>().interactable);
        Assert.False(hint.transform.Find("timer").gameObject.activeSelf);
        // The PlayerPrefs from the first run persist, so on the next level the manager deactivates
        // itself within one frame.
        LoadScene(4, Tutorials);
        Host.Frame();
        Assert.False(tutorial.gameObject.activeSelf);
    }

    [Fact]
    public void TutorialsAlreadyUsedAreSkipped()
    {
        LoadScene(3, Tutorials);
        // With countScope at 1 before time runs, the photo tutorial is skipped and the hint
        // tutorial opens by 2.5 s instead.
        GameButtonsPanel.Instance.countScope = 1;
        Host.Run(2.5f);
        Assert.False(tutorial.PhotoHintInfo.activeSelf);
        Assert.True(tutorial.HintInfo.activeSelf);
        // Clearing the prefs gives a fresh start. With both counts at 1, neither tab opens in 10
        // s, yet "HintInfoPanelShown" is still written.
        PlayerPrefs.DeleteAll();
        LoadScene(4, Tutorials);
        GameButtonsPanel.Instance.countScope = 1;
        GameButtonsPanel.Instance.countHint = 1;
        Host.Run(10f);
        Assert.False(tutorial.PhotoHintInfo.activeSelf || tutorial.HintInfo.activeSelf);
        Assert.True(PlayerPrefs.HasKey("HintInfoPanelShown"));
    }

    [Fact]
    public void StandShowsUnlockedItemsAndAnimatesNewOnesOnce()
    {
        var images = new List<GameObject>();
        GameObject bell = null;
        // Recreates a stand of 16 hidden images with disabled animators, plus a place keyed "bell"
        // whose unlock item starts hidden.
        System.Action build = () =>
        {
            images.Clear();
            GameObject stand = Scenes.Make("Stand", null, typeof(StandManager));
            for (int i = 0; i < 16; i++)
            {
                images.Add(Scenes.Make("Image" + i, stand.transform, typeof(Animator)));
                images[i].GetComponent<Animator>().enabled = false;
                images[i].SetActive(false);
            }
            stand.GetComponent<StandManager>().standImages = images;
            StandItemManager place = Scenes.Make("BellPlace", null, typeof(StandItemManager)).GetComponent<StandItemManager>();
            place.key = "bell";
            place.unlockItem = bell = Scenes.Make("Bell", null);
            bell.SetActive(false);
        };
        LoadScene(1);
        // Stored values 1 and 2 give images 2 and 9 shown, with only image 9 animated. On the next
        // load image 9 stays shown but is no longer animated.
        PlayerPrefs.SetInt("bell_item", 1);
        PlayerPrefs.SetInt("key_item", 2);
        LoadScene(1, build);
        Host.Frame();
        Assert.Equal(new[] { 2, 9 }, images.FindAll(i => i.activeSelf).ConvertAll(i => images.IndexOf(i)));
        Assert.True(images[9].GetComponent<Animator>().enabled);
        Assert.False(images[2].GetComponent<Animator>().enabled);
        Assert.True(bell.activeSelf);
        LoadScene(1, build);
        Host.Frame();
        Assert.True(images[9].activeSelf);
        Assert.False(images[9].GetComponent<Animator>().enabled);
    }

    [Fact]
    public void FloatingScoreMovesToTheCornerFadesAndGoesAfterFourSeconds()
    {
        Screen.width = 1000;
        Screen.height = 800;
        LoadScene(3);
        GameObject score = null;
        // Host.Build creates the label inside the running scene so its script starts from there.
        Host.Build(() => score = Scenes.Make("AddToScore", null, typeof(Text), typeof(AddToScoreScript)));
        Host.Run(3.1f);
        // With a 1000x800 screen the label ends at (880, 760), 120 and 40 short of the top-right
        // corner, fully transparent by 3.1 s.
        Assert.True(Vector3.Distance(new Vector3(880, 760, 0), score.transform.position) < 0.01f);
        Assert.Equal(0f, score.GetComponent<Text>().color.a);
        Host.Run(0.7f);
        // The label still exists at 3.8 s and is destroyed by 4.1 s.
        Assert.True(score != null);
        Host.Run(0.3f);
        Assert.True(score == null);
    }

    [Fact]
    public void EndScreenHidesTheLocalizedReplayPrompt()
    {
        GameObject message = null;
        LoadScene(3, () =>
        {
            EndScreenResiser end = Scenes.Make("EndScreen", null, typeof(EndScreenResiser)).GetComponent<EndScreenResiser>();
            end.ScoreMessage = message = Scenes.Make("ScoreMessage", end.transform, typeof(Text));
        });
        // The resizer fills the message with the English replay prompt and hides it during load.
        Assert.Equal("Play this level again?", message.GetComponent<Text>().text);
        Assert.False(message.activeSelf);
    }
}
