using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

// dotnet run --project example -- [Scene] [seconds] [Button ...]
// Plays Scene (default LogoScene) for that many simulated seconds (default 10) in 0.02 s frames,
// taps the named buttons one a second (the first at 1 s) in whatever scene is open, and once a
// second prints the open scene and each on-screen Text whose content changed.
public static class Program
{
    const float FrameTime = 0.02f;
    const int FramesPerSecond = 50;

    public static void Main(string[] args)
    {
        string scene = args.Length > 0 ? args[0] : "LogoScene";
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10f;
        var buttons = new Queue<string>(args.Skip(2));

        Host.Start();
        Console.WriteLine($"Saving into {Host.Root}/Saves/data.json");
        Host.Load(scene);
        int frame = 1;
        var shown = new Dictionary<string, string>();
        string shownScene = null;
        Print(0, null, shown, ref shownScene);

        int lastFrame = (int)Math.Round(seconds * FramesPerSecond);
        while (frame < lastFrame && !Engine.QuitRequested)
        {
            Engine.Step(FrameTime);
            frame++;
            if (frame % FramesPerSecond != 0) continue;
            string tap = null;
            if (buttons.Count > 0)
            {
                string name = buttons.Dequeue();
                tap = Host.Tap(name) ? $"tap \"{name}\"" : $"tap \"{name}\": no such active, enabled button";
            }
            Print(frame / FramesPerSecond, tap, shown, ref shownScene);
        }
        if (Engine.QuitRequested)
            Console.WriteLine($"[{frame * FrameTime:0.##}s] Application.Quit: stopped");
    }

    static void Print(int second, string tap, Dictionary<string, string> shown, ref string shownScene)
    {
        string scene = SceneManager.GetActiveScene().name;
        if (scene != shownScene) { shown.Clear(); shownScene = scene; }
        Console.WriteLine($"[{second}s] {scene}");
        if (tap != null) Console.WriteLine("  " + tap);
        Dictionary<string, string> texts = Host.Texts();
        foreach (string gone in shown.Keys.Where(k => !texts.ContainsKey(k)).ToList())
            shown.Remove(gone); // hidden: shown again when it comes back
        foreach (KeyValuePair<string, string> text in texts)
        {
            string value = text.Value ?? "";
            shown.TryGetValue(text.Key, out string before);
            if (value == (before ?? "")) continue;
            shown[text.Key] = value;
            Console.WriteLine($"  {text.Key}: {value.Replace("\n", "\\n")}");
        }
    }
}
