using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine, no saved preferences and no TagManager container.</summary>
public abstract class GameTest
{
    protected GameTest()
    {
        Host.Reset();
        File.Delete("TagManager.txt");
        GTM_Singleton<TagManagerObject>.Reset();
        SmartLocalization.LanguageManager.Reset();
        lannebex.domain.AppController.isDebugBuild = false;
        Scenes.Content = null;
        Scenes.Register();
    }

    /// <summary>Starts the game (scene 0) if needed, then loads the scene with the test's objects built into it.</summary>
    protected static void LoadScene(int index, Action build = null)
    {
        Scenes.Content = i => { if (i == index && build != null) build(); };
        if (lannebex.domain.AppController.Instance == null)
        {
            Host.LoadFirstScene();
            Host.Frame();
        }
        SceneManager.LoadScene(index);
        Host.Frame();
    }

    /// <summary>Runs frames until the condition holds, for at most the given seconds.</summary>
    protected static bool RunUntil(Func<bool> condition, float seconds = 60f)
    {
        for (float t = 0; t < seconds; t += 1f / 30f)
        {
            if (condition()) return true;
            Host.Frame(1f / 30f);
        }
        return condition();
    }

    /// <summary>What the game prints while the action runs.</summary>
    protected static string Output(Action action)
    {
        TextWriter old = Console.Out;
        var writer = new StringWriter();
        Console.SetOut(writer);
        try { action(); } finally { Console.SetOut(old); }
        return writer.ToString();
    }
}
