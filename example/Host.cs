using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's part for the example and the tests: builds each scene when it loads, taps buttons,
// reads the texts on screen; for the start program also the frame's contacts and clip events, drags
// and keys.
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

    // One frame of the start program: Engine.Step, then the trigger contacts and the clips' events.
    public static void Frame(float dt)
    {
        Engine.Step(dt);
        Contacts.Step();
        Clips.Step();
    }

    static GameObject held;
    static PointerEventData pointer;

    // Presses the active control of that name at its centre and drags it by (dx, dy) screen pixels, held
    // until Release: OnPointerDown, then OnDrag. False when there is no such control.
    public static bool Drag(string controlName, float dx, float dy)
    {
        Release();
        GameObject go = GameObject.Find(controlName);
        IDragHandler dragged = go == null ? null : go.GetComponent<IDragHandler>();
        if (dragged == null) return false;
        Vector2 centre = go.transform.position;
        held = go;
        pointer = new PointerEventData { position = centre, pressPosition = centre };
        go.GetComponent<IPointerDownHandler>()?.OnPointerDown(pointer);
        pointer.position = centre + new Vector2(dx, dy);
        dragged.OnDrag(pointer);
        return true;
    }

    // Lets go of the control held by Drag: OnPointerUp, then OnEndDrag.
    public static void Release()
    {
        if (held == null) return;
        held.GetComponent<IPointerUpHandler>()?.OnPointerUp(pointer);
        held.GetComponent<IEndDragHandler>()?.OnEndDrag(pointer);
        held = null;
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
