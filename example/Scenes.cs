/*
 * Builds every scene of the host from code: Register puts fifteen builds on the host's list, and
 * after each build it calls Content with that scene's build index so a test can add objects. All
 * scenes get the Common objects. The Start scene also gets the AppController object, wired to
 * prefabs made with Host.MakePrefab, and the Start and LoadScreen scenes each get a loading
 * canvas.
 */
using System;
using System.Collections.Generic;
using lannebex.domain;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine project: the build list and what each scene holds.
/// </summary>
public static class Scenes
{
    /// <summary>Objects a test adds to a scene as it is built, by build index.</summary>
    public static Action<int> Content;

    public static void Register()
    {
        var list = new List<(string, Action)> { ("Start", StartScene), ("MainMenu", Common) };
        // Build index i is named by the level name for i - 1 and built by Level(i), so index 2 is
        // the first level and LoadScreen ends up at index 14.
        for (int i = 2; i <= 13; i++)
        {
            // A for loop has one variable shared by all passes, so each lambda needs its own copy;
            // without it every level would build with 14, the value i ends on.
            int index = i;
            list.Add((AppController.GetLevelNameByIndex(i - 1), () => Level(index)));
        }
        list.Add(("LoadScreen", LoadScreen));
        for (int i = 0; i < list.Count; i++)
        {
            int index = i;
            Action build = list[i].Item2;
            // Content is read when the scene is built, not here, so a test may set it after
            // Register; when it is null, nothing is added.
            list[i] = (list[i].Item1, () => { build(); Content?.Invoke(index); });
        }
        Host.SetScenes(list.ToArray());
    }

    /// <summary>
    /// Components are added in argument order; SetParent with false keeps the local position,
    /// rotation and scale under the new parent.
    /// </summary>
    public static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>EventSystem and DialogCanvas, in every scene.</summary>
    public static void Common()
    {
        Make("EventSystem", null, typeof(EventSystem), typeof(ExtendedStandaloneInputModule));
        Make("DialogCanvas", null, typeof(Canvas));
    }

    static void StartScene()
    {
        Common();
        AppControllerObject();
        LoadingCanvas("StartCanvas");
    }

    static void Level(int index)
    {
        Common();
        if (index == 2) Make("ZoomInfoPanel", null, typeof(ZoomInfoManager));
    }

    static void LoadScreen()
    {
        Common();
        LoadingCanvas("LoadScreenCanvas");
    }

    /// <summary>
    /// All components exist before any field is set. The menu source then loops the clip from
    /// Resources at Sounds/menu and starts playing at once.
    /// </summary>
    public static GameObject AppControllerObject()
    {
        GameObject go = Make("AppController", null, typeof(AppController), typeof(GUIParameters), typeof(TAGsManager),
            typeof(NortevikPurchasing), typeof(AudioManager), typeof(ADsManager), typeof(LanguageController), typeof(UnityMainThreadDispatcher));
        AppController app = go.GetComponent<AppController>();
        app.DialogPrefab = DialogPrefab();
        app.RateDialogPrefab = RateDialogPrefab();
        app.hintBonusPanelPrefab = HintBonusPanelPrefab();
        AudioManager audio = go.GetComponent<AudioManager>();
        audio.MenuSource = go.AddComponent<AudioSource>();
        audio.BackgroundSource = go.AddComponent<AudioSource>();
        audio.ClickSource = go.AddComponent<AudioSource>();
        audio.FoundSource = go.AddComponent<AudioSource>();
        audio.MenuSource.clip = Resources.Load<AudioClip>("Sounds/menu");
        audio.MenuSource.loop = true;
        audio.MenuSource.Play();
        return go;
    }

    /// <summary>The scripted loading canvas: SetupLoadscreenSceneManager with its element prefabs.</summary>
    public static GameObject LoadingCanvas(string name)
    {
        GameObject canvas = Make(name, null, typeof(Canvas), typeof(CanvasScaler));
        GameObject panel = Make("LoadingPanel", canvas.transform, typeof(SetupLoadscreenSceneManager), typeof(LoadSceneAnimationController));
        GameObject indicator = Make("ActivityIndicator", panel.transform);
        indicator.SetActive(false);
        // The indicator starts inactive and is handed to LoadSceneAnimationController.
        panel.GetComponent<LoadSceneAnimationController>().activityIndicator = indicator;
        SetupLoadscreenSceneManager setup = panel.GetComponent<SetupLoadscreenSceneManager>();
        setup.imagePrefab = Host.MakePrefab("Image", p => Element(p, typeof(Image)));
        setup.textPrefab = Host.MakePrefab("Text", p => Element(p, typeof(Text)));
        setup.imageWithTextPrefab = Host.MakePrefab("ImageWithText", p =>
        {
            Element(p, typeof(Image));
            // The text is a child object held in textGO, which SetAlpha in
            // LoadscreenImageAndTextManager fades along with the image.
            p.GetComponent<LoadscreenImageAndTextManager>().textGO = Make("Text", p.transform, typeof(Text));
        });
        return canvas;
    }

    /// <summary>
    /// The graphic shares its object with the manager, whose alpha methods find it with
    /// GetComponent.
    /// </summary>
    static void Element(GameObject prefab, Type graphic)
    {
        prefab.AddComponent(graphic);
        prefab.AddComponent<LoadscreenImageAndTextManager>();
    }

    static GameObject DialogPrefab()
    {
        return Host.MakePrefab("Dialog", p =>
        {
            p.AddComponent<CanvasGroup>();
            p.AddComponent<PanelFadeAnimationScript>();
            DialogPanelManager dialog = p.AddComponent<DialogPanelManager>();
            dialog.titleText = Make("Title", p.transform, typeof(Text));
            dialog.infoText = Make("Info", p.transform, typeof(Text));
            dialog.okButton = Make("OkButton", p.transform, typeof(Button));
            // The OK label is a child Text of the button, not a field of the dialog manager.
            Make("Text", dialog.okButton.transform, typeof(Text));
        });
    }

    static GameObject RateDialogPrefab()
    {
        return Host.MakePrefab("RateDialog", p =>
        {
            p.AddComponent<CanvasGroup>();
            p.AddComponent<PanelFadeAnimationScript>();
            p.AddComponent<RatePanelManager>();
        });
    }

    static GameObject HintBonusPanelPrefab()
    {
        return Host.MakePrefab("HintBonusPanel", p =>
        {
            HintBonusPanelManager panel = p.AddComponent<HintBonusPanelManager>();
            panel.titleText = Make("Title", p.transform, typeof(Text));
            panel.description1Text = Make("Description", p.transform, typeof(Text));
            panel.iconImage = Make("Icon", p.transform, typeof(Image));
            panel.iconSprites = new Sprite[6];
            // Six new sprites, promo_icon0 to promo_icon5, one per index.
            for (int i = 0; i < 6; i++) panel.iconSprites[i] = new Sprite { name = "promo_icon" + i };
        });
    }
}
