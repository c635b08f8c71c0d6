/*
 * Checks the tablet-or-phone decision made from screen size and DPI, with its effect on panel
 * height and zoom, and checks that a window is kept at least 640x480.
 */
using lannebex.domain;
using UnityEngine;
using Xunit;

public class ScreenTests : GameTest
{
    [Fact]
    public void TabletOrPhoneFollowsScreenInchesForPanelHeightAndZoom()
    {
        // At 200 dpi the default screen counts as a tablet: zoom limit 2, panel height 143/768 of
        // a 720 screen height, canvas scale 1.
        Host.Dpi = 200;
        LoadScene(3, () => Scenes.Make("LevelCanvas", null, typeof(ZoomCanvas)));
        GUIParameters gui = AppController.Instance.GUIParams;
        Assert.True(gui.IsTablet);
        Assert.Equal(2f, GUIParameters.MaxZoom);
        Assert.Equal(720f * 143 / 768, gui.MainPanelHeight, 3);
        Assert.Equal(1f, GameObject.Find("LevelCanvas").transform.localScale.x);
        // Resets the host and re-registers scenes to launch again at 800x480 and the same DPI,
        // which is a phone: zoom limit 3, panel height 67/320 of 480.
        Host.Reset();
        Scenes.Register();
        Host.Dpi = 200;
        Screen.width = 800;
        Screen.height = 480;
        Host.LoadFirstScene();
        gui = AppController.Instance.GUIParams;
        Assert.False(gui.IsTablet);
        Assert.Equal(3f, GUIParameters.MaxZoom);
        Assert.Equal(480f * 67 / 320, gui.MainPanelHeight, 3);
    }

    [Fact]
    public void WindowIsKeptAtLeast640x480()
    {
        Host.LoadFirstScene();
        // In full screen a 500x400 size is left alone; once windowed, the next frame raises it to
        // 640x480.
        Screen.width = 500;
        Screen.height = 400;
        Host.Frame();
        Assert.Equal(500, Screen.width);
        Screen.fullScreen = false;
        Host.Frame();
        Assert.Equal(640, Screen.width);
        Assert.Equal(480, Screen.height);
        Assert.False(Screen.fullScreen);
    }
}
