/*
 * Checks that menu widgets reflect saved state. Level circles pick their sprite from the stored
 * progress, and the music and sound buttons show or hide an "Off" child from the volumes held by
 * AppController.
 */
using System.Linq;
using lannebex.domain;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void LevelCirclesShowTheLastPlayedAsSelectedReachedAsOpenedAndTheRestClosed()
    {
        // With last played 3 and max 4, the third circle is selected, the first, second and fourth
        // are opened, and the fifth is closed.
        PlayerPrefs.SetInt("LastPlayedGameLevel", 3);
        PlayerPrefs.SetInt("MaxPlayedLevel", 4);
        var circles = new Image[5];
        LoadScene(1, () =>
        {
            for (int i = 0; i < 5; i++)
            {
                GameObject go = Scenes.Make("CircleLevel" + i, null, typeof(Image), typeof(CircleScript));
                CircleScript c = go.GetComponent<CircleScript>();
                // Distinct sprite names let the assertion tell which of the three sprites each
                // circle received.
                c.selectedLevel = new Sprite { name = "selected" };
                c.openedLevel = new Sprite { name = "opened" };
                c.closedLevel = new Sprite { name = "closed" };
                circles[i] = go.GetComponent<Image>();
            }
        });
        Assert.Equal(new[] { "opened", "opened", "selected", "opened", "closed" }, circles.Select(c => c.sprite.name));
    }

    [Fact]
    public void SoundTogglesShowTheOffMarkAtVolumeZeroAndHideItAtFull()
    {
        // Only the music volume is stored as 0. The marks start the opposite way from the expected
        // result, so loading must set both.
        PlayerPrefs.SetFloat("MusicVolume", 0f);
        var off = new GameObject[2];
        LoadScene(1, () =>
        {
            string[] names = { "MusicButton", "SoundButton" };
            for (int i = 0; i < 2; i++)
            {
                GameObject button = Scenes.Make(names[i], null, typeof(VolumeSetter));
                off[i] = Scenes.Make("Off", button.transform);
                off[i].SetActive(i == 1);
                button.GetComponent<VolumeSetter>().OffGO = off[i];
            }
        });
        Assert.True(off[0].activeSelf);
        Assert.False(off[1].activeSelf);
        AppController.Instance.MusicVolume = 1f;
        AppController.Instance.SoundVolume = 0f;
        // SetOffGO re-reads the volumes after they are changed on AppController, flipping both
        // marks.
        foreach (GameObject go in off) go.transform.parent.GetComponent<VolumeSetter>().SetOffGO();
        Assert.False(off[0].activeSelf);
        Assert.True(off[1].activeSelf);
    }
}
