using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// dotnet run --project example -- [Scene] [seconds] [Button | Name:X,Y | Key:Name | - ...]
// Plays Scene (default LogoScene) for that many simulated seconds (default 10) in 0.02 s frames, each
// frame with its trigger contacts and clip events (Host.Frame). One argument a second (the first at
// 1 s), in whatever scene is open: a Button is tapped; Name:X,Y presses that control at its centre and
// drags it by (X, Y) screen pixels, held until the next argument; Key:Name presses that key for one
// frame; - does nothing. Once a second it prints the open scene, each on-screen Text whose content
// changed, each GUI label that changed, each Image that came on screen (+Name) or left it (-Name), and
// the leaderboard scores when the leaderboard is shown. SIGNED_IN=1 in the environment makes the
// sign-in succeed.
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
        PlayGamesPlatform.SignInSucceeds = Environment.GetEnvironmentVariable("SIGNED_IN") == "1";
        Console.WriteLine($"Saving into {Host.Root}/Saves/data.json");
        Host.Load(scene);
        int frame = 1;
        var screen = new Shown();
        Print(0, null, screen);

        int lastFrame = (int)Math.Round(seconds * FramesPerSecond);
        string key = null;
        while (frame < lastFrame && !Engine.QuitRequested)
        {
            Host.Frame(FrameTime);
            frame++;
            if (key != null) { Input.SetKey(key, false); key = null; }
            if (frame % FramesPerSecond != 0) continue;
            string tap = null;
            if (buttons.Count > 0)
            {
                Host.Release();
                string name = buttons.Dequeue();
                Match drag = Regex.Match(name, @"^(.+):(-?[\d.]+),(-?[\d.]+)$");
                if (name.StartsWith("Key:")) { key = name.Substring(4); Input.SetKey(key, true); tap = $"key {key}"; }
                else if (drag.Success)
                    tap = Host.Drag(drag.Groups[1].Value, float.Parse(drag.Groups[2].Value, CultureInfo.InvariantCulture),
                        float.Parse(drag.Groups[3].Value, CultureInfo.InvariantCulture))
                        ? $"drag \"{name}\"" : $"drag \"{name}\": no such active control";
                else if (name != "-")
                    tap = Host.Tap(name) ? $"tap \"{name}\"" : $"tap \"{name}\": no such active, enabled button";
            }
            Print(frame / FramesPerSecond, tap, screen);
        }
        if (Engine.QuitRequested)
            Console.WriteLine($"[{frame * FrameTime:0.##}s] Application.Quit: stopped");
    }

    // What was last printed of the screen.
    class Shown
    {
        public string scene;
        public readonly Dictionary<string, string> texts = new Dictionary<string, string>();
        public readonly HashSet<Image> images = new HashSet<Image>();
        public List<string> labels = new List<string>();
        public int leaderboardShown;
    }

    static void Print(int second, string tap, Shown screen)
    {
        string scene = SceneManager.GetActiveScene().name;
        Dictionary<string, string> shown = screen.texts;
        if (scene != screen.scene) { shown.Clear(); screen.images.Clear(); screen.scene = scene; }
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

        List<string> labels = GUI.Labels.Select(l => l.text).ToList();
        for (int i = 0; i < labels.Count; i++)
            if (i >= screen.labels.Count || labels[i] != screen.labels[i]) Console.WriteLine($"  GUI label: {labels[i]}");
        screen.labels = labels;

        var images = new HashSet<Image>(UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.enabled));
        foreach (Image gone in screen.images.Where(i => !images.Contains(i)).ToList())
        {
            screen.images.Remove(gone);
            Console.WriteLine($"  -{gone.name}");
        }
        foreach (Image image in images.Where(screen.images.Add))
            Console.WriteLine($"  +{image.name}");

        if (PlayGamesPlatform.LeaderboardShownCount == screen.leaderboardShown) return;
        screen.leaderboardShown = PlayGamesPlatform.LeaderboardShownCount;
        foreach (KeyValuePair<string, long> score in PlayGamesPlatform.ReportedScores)
            Console.WriteLine($"  leaderboard {score.Key}: {score.Value}");
    }
}
