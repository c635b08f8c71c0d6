using System;
using System.Collections.Generic;
using System.IO;
using lannebex.domain;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: plays the engine's part, taps every few seconds, prints each scene and each new text,
/// and stops once the first level is loaded.
/// </summary>
public static class Program
{
    public static void Main()
    {
        TextWriter output = Console.Out;
        Console.SetOut(TextWriter.Null);
        Scenes.Register();
        Host.LoadFirstScene();
        string scene = null;
        var shown = new HashSet<string>();
        for (int frame = 1; frame < 30 * 300; frame++)
        {
            if (frame % 90 == 0) Host.Press("Fire1");
            Host.Frame(1f / 30f);
            if (SceneManager.GetActiveScene().name != scene)
            {
                scene = SceneManager.GetActiveScene().name;
                output.WriteLine("Scene: " + scene);
            }
            foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
                if (text.text != string.Empty && shown.Add(text.text)) output.WriteLine("  Text: " + text.text);
            int index = SceneManager.GetActiveScene().buildIndex;
            if (index >= 2 && index < SceneManager.sceneCountInBuildSettings - 1) break;
        }
        output.WriteLine("Sessions: " + AppController.Instance.SessionCount);
        Host.Quit();
    }
}
