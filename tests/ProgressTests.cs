/*
 * Checks AppController's saved progress per level (stars and played items) and its static table of
 * level parameters and hint flags.
 */
using System.Collections.Generic;
using lannebex.domain;
using UnityEngine;
using Xunit;

public class ProgressTests : GameTest
{
    [Fact]
    public void StarsOnlyRiseAndPlayedItemsRoundTrip()
    {
        Host.LoadFirstScene();
        // Stars only rise: 2 then 1 leaves 2, and 3 set twice gives 3.
        AppController.SetStarsForLevel(2, 2);
        AppController.SetStarsForLevel(2, 1);
        Assert.Equal(2, AppController.GetStarsForLevel(2));
        AppController.SetStarsForLevel(2, 3);
        AppController.SetStarsForLevel(2, 3);
        AppController.SetStarsForLevel(3, 3);
        Assert.Equal(3, AppController.GetStarsForLevel(2));
        // Levels 2 and 3 both reached three stars. Setting level 2 to three stars twice still
        // counts once, giving 2.
        Assert.Equal(2, AppController.Instance.AchivMaxStarsLevels);
        AppController.SetPlayedItemsForLevel(2, new List<string> { "cup", "key" });
        Assert.Equal(new[] { "cup", "key" }, AppController.GetPlayedItemsForLevel(2));
        Assert.Equal(2, AppController.GetPlayedItemsCountForLevel(2));
        // A level with no saved items returns an empty list rather than failing.
        Assert.Empty(AppController.GetPlayedItemsForLevel(3));
    }

    [Fact]
    public void UnknownLevelHasUnusedParametersAndFakeSceneNoHint()
    {
        // An unknown scene name gets -1 for all four parameters.
        LevelParameters p = AppController.getLevelParameters("Nowhere");
        Assert.Equal(new[] { -1, -1, -1, -1 }, new[] { p.maxScore, p.maxTime, p.scoreStep, p.timeStep });
        Assert.Equal(10000, AppController.getLevelParameters("Garden").maxScore);
        Assert.False(AppController.ShowHintForLevel("fake_scene"));
        Assert.True(AppController.ShowHintForLevel("Room"));
    }
}
