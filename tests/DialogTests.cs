/*
 * Tests the dialog canvas through AppController: a localized message dialog that fades in and out,
 * Escape in the main menu closing every popup at once, and Escape in a level returning to the
 * menu. Each test loads a scene by build index, can add objects to it first, and then steps
 * simulated time through Host.
 */
using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class DialogTests : GameTest
{
    [Fact]
    public void MessageDialogShowsLocalizedTextsAndOkFadesItOutAndDestroysIt()
    {
        // The Chinese (Simplified) system language selects Chinese texts for the title, the info
        // line and the OK button.
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        LoadScene(1);
        AppController.Instance.DisplayDialog("Error", "No Internet connection!");
        Transform dialog = GameObject.Find("DialogCanvas").transform.Find("Dialog");
        Assert.Equal("错误", dialog.Find("Title").GetComponent<Text>().text);
        Assert.Equal("没有网络连接！", dialog.Find("Info").GetComponent<Text>().text);
        Assert.Equal("确定", dialog.Find("OkButton/Text").GetComponent<Text>().text);
        CanvasGroup group = dialog.GetComponent<CanvasGroup>();
        // By 0.6 s the fade-in has reached full opacity.
        Host.Run(0.6f);
        Assert.Equal(1f, group.alpha);
        dialog.GetComponent<DialogPanelManager>().OkButton();
        Host.Run(0.25f);
        // Midway through the fade-out the alpha lies between shown and hidden; 0.3 s later the
        // dialog is destroyed, which Unity's == null reports.
        Assert.InRange(group.alpha, 0.2f, 0.8f);
        Host.Run(0.3f);
        Assert.True(dialog == null);
    }

    [Fact]
    public void BackButtonInTheMainMenuClosesTheDialogShopRateDialogOptionsAndStory()
    {
        GameObject shop = null, options = null, story = null;
        LoadScene(1, () =>
        {
            shop = Scenes.Make("Shop", GameObject.Find("DialogCanvas").transform, typeof(ShopPanelManager));
            options = Scenes.Make("OptionsBox", null);
            story = Scenes.Make("StoryDialog", null);
        });
        AppController app = AppController.Instance;
        app.DisplayDialog("Error", "Error");
        // A count of five played levels makes CheckRateDialog open the rate dialog; four does not,
        // as LevelEndTests shows.
        app.PlayedLevelsRateCount = 5;
        app.CheckRateDialog();
        Host.Run(0.6f);
        Transform canvas = GameObject.Find("DialogCanvas").transform;
        GameObject rate = canvas.Find("RateDialog").gameObject;
        Assert.True(rate.activeSelf);
        Host.PressKey(KeyCode.Escape);
        Host.Run(0.6f);
        Assert.Null(canvas.Find("Dialog"));
        foreach (GameObject go in new[] { shop, rate, options, story }) Assert.False(go.activeSelf, go.name);
    }

    [Fact]
    public void BackButtonInALevelLeavesForTheMainMenu()
    {
        LoadScene(3, () => Scenes.Make("GuiPanel", null, typeof(GameButtonsPanel)));
        Host.PressKey(KeyCode.Escape);
        // Fails unless the menu scene, build index 1, is active within 1 s.
        Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 1, 1f));
    }
}
