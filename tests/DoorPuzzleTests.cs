/*
 * Plays the door puzzle in scene 13, where four Quart buttons must be pressed in the order held by
 * indexArray, over three rounds. Build creates the UI that DoorLevelManager needs and wires its
 * fields before the scene starts. Ready reports when the buttons take presses again. PlayRound
 * presses the first three entries of indexArray and waits for Ready before each press.
 */
using System.Collections.Generic;
using lannebex.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DoorPuzzleTests : GameTest
{
    DoorLevelManager door;
    GameObject hint;

    /// <summary>
    /// Makes four root objects named name0 to name3, each with the given components.
    /// </summary>
    List<GameObject> Four(string name, params System.Type[] types)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < 4; i++) list.Add(Scenes.Make(name + i, null, types));
        return list;
    }

    void Build()
    {
        // The hint button carries a child named timer, which a won level hides.
        GameObject gui = Scenes.Make("GuiPanel", null, typeof(GameButtonsPanel), typeof(GUIPanelResizer));
        hint = Scenes.Make("HintButton", gui.transform, typeof(Button));
        Scenes.Make("timer", hint.transform);
        gui.GetComponent<GUIPanelResizer>().HintButton = hint;
        GameObject end = Scenes.Make("EndScreen", null, typeof(EndScreenController));
        EndScreenController score = end.GetComponent<EndScreenController>();
        score.scoreText = Scenes.Make("Score", end.transform, typeof(Text));
        score.stars = new List<GameObject>();
        for (int i = 0; i < 3; i++) score.stars.Add(Scenes.Make("Star", end.transform));
        // The end screen starts inactive so the test can see when the level shows it.
        end.SetActive(false);
        door = Scenes.Make("Door", null, typeof(DoorLevelManager)).GetComponent<DoorLevelManager>();
        door.quartItems = Four("Quart", typeof(Button), typeof(Image));
        door.quartSelectedItems = Four("Selected", typeof(Image));
        door.lightItems = Four("Light", typeof(Image));
        door.redFon = Scenes.Make("RedFon", null, typeof(Image));
        // The red flash overlay starts fully transparent; a wrong press raises its alpha.
        door.redFon.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        door.textPanel = Scenes.Make("TextPanel", null, typeof(Text), typeof(TextPanelWorker));
        door.time = Scenes.Make("Time", null, typeof(Text)).GetComponent<Text>();
        door.endScreen = end;
    }

    /// <summary>
    /// The first Quart button's interactable flag is the sign that input is accepted.
    /// </summary>
    bool Ready() { return door.quartItems[0].GetComponent<Button>().interactable; }

    void PlayRound()
    {
        for (int k = 0; k < 3; k++)
        {
            Assert.True(RunUntil(Ready));
            door.PressQuart(door.quartItems[door.indexArray[k]]);
        }
    }

    [Fact]
    public void ThreeRightRoundsShowTheEndScreenWithStarsForTheTime()
    {
        LoadScene(13, Build);
        Assert.Equal("Open the door: find the right sequence.", door.textPanel.GetComponent<Text>().text);
        // Runs frames until the clock passes one minute. Each frame checks that the seconds never
        // read 60, so 00:59 must roll over to 01:00.
        for (int i = 0; i < 1900; i++)
        {
            Host.Frame();
            Assert.DoesNotContain(":60", door.time.text);
        }
        Assert.StartsWith("01:0", door.time.text);
        for (int round = 0; round < 3; round++) PlayRound();
        Assert.True(RunUntil(() => door.endScreen.activeSelf));
        EndScreenController score = door.endScreen.GetComponent<EndScreenController>();
        Assert.Equal(door.time.text, score.scoreText.GetComponent<Text>().text);
        Assert.True(score.stars.TrueForAll(s => s.activeSelf));
        // The time shown earns all three stars, and 3 is stored for level 13.
        Assert.Equal(3, AppController.GetStarsForLevel(13));
        Assert.Equal("Well done!", door.textPanel.GetComponent<Text>().text);
        Assert.False(hint.transform.Find("timer").gameObject.activeSelf);
        // No hint was used, so the no-hint count rises to 1, and so does the rate count.
        Assert.Equal(1, AppController.Instance.AchivLevelsWithoutHint);
        Assert.Equal(1, AppController.Instance.PlayedLevelsRateCount);
    }

    [Fact]
    public void WrongPressFlashesRedAndReplaysTheSameSequence()
    {
        LoadScene(13, Build);
        Assert.True(RunUntil(Ready));
        int[] sequence = (int[])door.indexArray.Clone();
        door.PressQuart(door.quartItems[sequence[0]]);
        // Presses the button after the right second one, wrapping with % 4, so the press is always
        // wrong: if sequence[1] is 3, button 0 is pressed.
        door.PressQuart(door.quartItems[(sequence[1] + 1) % 4]);
        Assert.False(Ready());
        // A wrong press locks the buttons and restarts from the first step.
        Assert.Equal(0, door.currentQuartIndex);
        Assert.True(RunUntil(() => door.redFon.GetComponent<Image>().color.a > 0.5f));
        PlayRound();
        // The same order is replayed; no new one is drawn.
        Assert.Equal(sequence, door.indexArray);
        Assert.Equal("First part of the code is right!", door.textPanel.GetComponent<Text>().text);
    }
}
