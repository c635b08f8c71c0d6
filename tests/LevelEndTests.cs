/*
 * Tests the end of a hidden-object level and the rate prompt. Build adds the game logic, a hidden
 * end dialog with a score text and three stars, and a hidden fading stand panel, then hands the
 * dialog and the stand to EndGame. Setting GameLogicFind.isNullItems starts the end sequence. The
 * tests then step time and check which panel shows, how many stars are lit and the achievement
 * counters.
 */
using System.Collections.Generic;
using lannebex.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelEndTests : GameTest
{
    GameObject dialog, stand;
    /// <summary>
    /// xUnit makes a new instance of the test class for each test, so each test starts with an
    /// empty list.
    /// </summary>
    List<GameObject> stars = new List<GameObject>();

    void Build()
    {
        Scenes.Make("GameLogic", null, typeof(GameLogicFind));
        Scenes.Make("GuiPanel", null, typeof(GameButtonsPanel));
        dialog = Scenes.Make("EndDialog", null, typeof(EndScreenController));
        EndScreenController score = dialog.GetComponent<EndScreenController>();
        score.scoreText = Scenes.Make("Score", dialog.transform, typeof(Text));
        for (int i = 0; i < 3; i++) stars.Add(Scenes.Make("Star", dialog.transform));
        score.stars = stars;
        dialog.SetActive(false);
        stand = Scenes.Make("Stand", null, typeof(CanvasGroup), typeof(PanelFadeAnimationScript));
        stand.SetActive(false);
        EndGame end = Scenes.Make("EndGame", null, typeof(EndGame)).GetComponent<EndGame>();
        end.dialog = dialog;
        end.stand = stand;
    }

    [Fact]
    public void AllItemsFoundShowTheScoreWithStarsAfterThreeSeconds()
    {
        LoadScene(3, Build);
        AppController.Instance.ScoreValue = 9500;
        GameLogicFind.Instance.isNullItems = true;
        // The dialog must still be hidden at 2.9 s and shown by 3.1 s.
        Host.Run(2.9f);
        Assert.False(dialog.activeSelf);
        Host.Run(0.2f);
        Assert.True(dialog.activeSelf);
        Assert.False(stand.activeSelf);
        Assert.Equal("9500", dialog.GetComponent<EndScreenController>().scoreText.GetComponent<Text>().text);
        // A score of 9500 lights two of the three stars, and 2 is stored for level 3.
        Assert.Equal(new[] { true, true, false }, stars.ConvertAll(s => s.activeSelf));
        Assert.Equal(2, AppController.GetStarsForLevel(3));
        // No hint and no black screen were used, so both counters rise to 1, as does the rate
        // count.
        Assert.Equal(1, AppController.Instance.AchivLevelsWithoutHint);
        Assert.Equal(1, AppController.Instance.AchivLevelsWithoutBlackScreen);
        Assert.Equal(1, AppController.Instance.PlayedLevelsRateCount);
        Assert.True(GameLogicFind.Instance.ignoreClickCounting);
    }

    [Fact]
    public void FoundStandItemShowsTheStandUntilATapAfterTwoSeconds()
    {
        LoadScene(3, Build);
        // Finding the stand item makes the stand show first; one hint and one black screen were
        // used, so both achievement counters stay at 0.
        AppController.Instance.FoundStandItem = 1;
        GameButtonsPanel.Instance.countHint = 1;
        GameLogicFind.Instance.countBlackScreen = 1;
        GameLogicFind.Instance.isNullItems = true;
        Host.Run(3.1f);
        Assert.True(stand.activeSelf);
        Assert.False(dialog.activeSelf);
        // A tap at about 4.7 s is too early and is ignored.
        Host.Run(1.6f);
        Host.Press("Fire1");
        Host.Frame();
        Assert.True(stand.activeSelf);
        Host.Run(0.4f);
        // A tap after 5.1 s closes the stand and opens the end dialog.
        Host.Press("Fire1");
        Host.Frame();
        Assert.False(stand.activeSelf);
        Assert.True(dialog.activeSelf);
        Assert.Equal(0, AppController.Instance.AchivLevelsWithoutHint);
        Assert.Equal(0, AppController.Instance.AchivLevelsWithoutBlackScreen);
    }

    [Fact]
    public void RatePromptOpensAfterTheTagsNumberOfLevelsUntilRated()
    {
        LoadScene(3);
        AppController app = AppController.Instance;
        app.PlayedLevelsRateCount = 4;
        // A count of four played levels is below the threshold, so no prompt opens.
        app.CheckRateDialog();
        Assert.Null(GameObject.Find("RateDialog"));
        app.PlayedLevelsRateCount = 5;
        app.CheckRateDialog();
        GameObject rate = GameObject.Find("RateDialog");
        Assert.Equal("DialogCanvas", rate.transform.parent.name);
        // Opening the prompt resets the count.
        Assert.Equal(0, app.PlayedLevelsRateCount);
        string url = app.TAGsManager.getTAGsValue(TAGsManager.feature_RateURL);
        // Rating logs an OpenURL with the URL from the feature_RateURL tag and records the rating.
        Assert.Contains("OpenURL: " + url, Output(() => rate.GetComponent<RatePanelManager>().RateButton()));
        Assert.Equal(1, app.PlayerRatedGame);
        // The prompt hides within 1 s.
        Assert.True(RunUntil(() => !rate.activeSelf, 1f));
        app.PlayedLevelsRateCount = 9;
        // Once the game is rated, even a count of 9 opens no prompt.
        app.CheckRateDialog();
        Assert.Null(GameObject.Find("RateDialog"));
        Assert.False(rate.activeSelf);
    }
}
