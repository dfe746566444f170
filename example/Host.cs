using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part for the example and the tests: builds each scene when it loads, taps buttons,
// reads the texts on screen.
public static class Host
{
    static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
    {
        { "LogoScene", LogoScene.Build },
        { "TitleScene", TitleScene.Build },
        { "GameScene", GameScene.Build },
    };
    static bool registered;
    static string root;

    // The repository root: the folder holding Saves/ and src/, found by walking up from the current
    // folder, then from the assembly's folder.
    public static string Root => root ?? (root = FindRoot());

    // Resets the engine and points Application.dataPath at dataPath (default Root), so the game saves
    // into <dataPath>/Saves/data.json.
    public static void Start(string dataPath = null)
    {
        Engine.Reset();
        if (!registered)
        {
            SceneManager.sceneLoaded += (Scene scene, LoadSceneMode mode) =>
            {
                if (Builders.TryGetValue(scene.name, out Action build)) build();
            };
            registered = true;
        }
        Application.dataPath = dataPath ?? Root;
    }

    public static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Engine.Step();
    }

    // Clicks the Button on the active GameObject of that name. False when there is none or it is disabled.
    public static bool Tap(string buttonName)
    {
        GameObject go = GameObject.Find(buttonName);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !button.enabled) return false;
        button.onClick.Invoke();
        return true;
    }

    // The Texts of the open scene, object name -> text; only those on screen (active and enabled) unless includeInactive.
    public static Dictionary<string, string> Texts(bool includeInactive = false)
    {
        var texts = new Dictionary<string, string>();
        foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>(includeInactive))
            if (includeInactive || text.enabled) texts[text.name] = text.text;
        return texts;
    }

    static string FindRoot()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                if (Directory.Exists(Path.Combine(dir.FullName, "Saves")) && Directory.Exists(Path.Combine(dir.FullName, "src")))
                    return dir.FullName;
        return Directory.GetCurrentDirectory();
    }
}
