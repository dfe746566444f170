using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// Base of the scene tests: a fresh engine saving into a folder of the test's own, the scenes that
/// example/ builds, and the save file read and written as the game does.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "scene-test-" + Guid.NewGuid().ToString("N"));

    protected SceneTest()
    {
        Directory.CreateDirectory(Path.Combine(dir, "Saves"));
        Host.Start(dir);
        LogoSceneGM.firstLogin = true;
    }

    /// <summary>No script threw during the test, as no script should in a scene the program builds.</summary>
    public void Dispose()
    {
        var errors = Engine.Errors.ToArray();
        Engine.Reset();
        Directory.Delete(dir, true);
        Assert.Empty(errors);
    }

    protected string SaveFile => Path.Combine(dir, "Saves", "data.json");

    protected PlayerData ReadSave() => JsonUtility.FromJson<PlayerData>(File.ReadAllText(SaveFile));

    /// <summary>Writes a save file (defaults changed by edit) before a scene loads it.</summary>
    protected void WriteSave(Action<PlayerData> edit)
    {
        var data = File.Exists(SaveFile) ? ReadSave() : new PlayerData();
        edit(data);
        File.WriteAllText(SaveFile, JsonUtility.ToJson(data));
    }

    /// <summary>
    /// Taps "Stage N" on the title screen (the save edited first when asked) and returns when GameScene
    /// has just opened: its Start has run.
    /// </summary>
    protected GameSceneGM EnterStage(int stage = 1, Action<PlayerData> edit = null)
    {
        if (stage > 1 || edit != null) WriteSave(d => { d.nextStage = Math.Max(d.nextStage, stage); edit?.Invoke(d); });
        Host.Load("TitleScene");
        Assert.True(Host.Tap("Stage " + stage));
        for (int i = 0; i < 200 && SceneManager.GetActiveScene().name != "GameScene"; i++) Engine.Step();
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        return Get<GameSceneGM>("GameSceneGM");
    }

    protected static T Get<T>(string objectName) => GameObject.Find(objectName).GetComponent<T>();

    protected static string TextOf(string objectName) => Get<UnityEngine.UI.Text>(objectName).text;
}
