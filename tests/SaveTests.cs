/*
 * Checks SaveManger's progress file inside a temporary folder made for each test, with
 * Application.dataPath, or persistentDataPath on Android, pointed there. Each manager comes from
 * NewManager. Creating a manager reads or writes the file at once; Start saves again and then
 * every 30 s. A broken file falls back to the defaults, and only the first manager survives.
 * Engine.Reset runs before and after each test, and the assembly turns off parallel runs, because
 * SaveManger.instance is static.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>SaveManger writes, reads and keeps saving the progress file.</summary>
public class SaveTests : IDisposable
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own folder.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "save-test-" + Guid.NewGuid().ToString("N"));

    public SaveTests()
    {
        Engine.Reset();
        Directory.CreateDirectory(Path.Combine(dir, "Saves"));
        // The default save then lands at dir/Saves/data.json, where SaveFile looks.
        Application.dataPath = dir;
    }

    public void Dispose()
    {
        Engine.Reset();
        // Removes the folder and everything written in it.
        Directory.Delete(dir, true);
    }

    string SaveFile => Path.Combine(dir, "Saves", "data.json");

    /// <summary>
    /// AddComponent runs the manager's setup straight away, so the file exists when this returns.
    /// </summary>
    static SaveManger NewManager() => new GameObject("SaveManager").AddComponent<SaveManger>();

    [Fact]
    public void FirstStartWritesTheDefaultsAndALaterManagerLoadsWhatWasSaved()
    {
        var save = NewManager();
        Assert.True(File.Exists(SaveFile));
        var data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(SaveFile));
        Assert.Equal(7, data.weaponList.Count);
        Assert.True(data.weaponList[0].weaponPurchase);
        Assert.Equal(10, data.weaponList[0].weaponStrength);
        Assert.Equal(100, data.weaponList[1].weaponCost);
        Assert.Equal(6, data.enemyList.Count);
        Assert.Equal("Red Golem", data.enemyList[0].name);
        Assert.Equal(8, data.enemyList[0].coinToDrop);
        Assert.Equal(new[] { 1.3f, 3.5f, 40f, 60f }, data.skillList.ConvertAll(s => s.skillCooltime));
        // The manager's lists follow the file: weapon 1 has strength 25 and stage 4 has 12000
        // health.
        Assert.Equal(25, save.WeaponStrength[1]);
        Assert.Equal(12000, save.EnemyHealth[3]);
        Assert.Equal(8, save.CoinTodrop[0]);
        Assert.Equal(40f, save.PlayerSkillCooltime[2]);
        Assert.Equal(7, save.NumberOfWeapon);

        save.Coin = 500;
        save.StrengthLV = 2;
        save.IfStagedCleared[0] = true;
        save.Save();
        // Destroy takes effect at the end of the frame, so one step runs before instance is
        // checked. == null uses Unity's destroyed-object check.
        UnityEngine.Object.Destroy(save.gameObject);
        Engine.Step();
        Assert.True(SaveManger.instance == null);

        var loaded = NewManager();
        Assert.Same(loaded, SaveManger.instance);
        Assert.Equal(500, loaded.Coin);
        Assert.Equal(2, loaded.StrengthLV);
        Assert.True(loaded.IfStagedCleared[0]);
    }

    [Fact]
    public void StartSavesAtOnceAndAgainEveryThirtySeconds()
    {
        var save = NewManager();
        // The step runs Start, which saves at once. The gem set after that reaches the file only
        // with the save at 30 s.
        Engine.Step();
        save.Gem = 42;
        Engine.Run(29f);
        Assert.Equal(0, JsonUtility.FromJson<PlayerData>(File.ReadAllText(SaveFile)).gem);
        Engine.Run(1.1f);
        Assert.Equal(42, JsonUtility.FromJson<PlayerData>(File.ReadAllText(SaveFile)).gem);
    }

    [Fact]
    public void OnAndroidTheFileSitsInsidePersistentDataPath()
    {
        // On Android the file is data.text inside persistentDataPath, and nothing is written under
        // dataPath.
        Application.platform = RuntimePlatform.Android;
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(dir, "p")).FullName;
        NewManager();
        Assert.True(File.Exists(Path.Combine(dir, "p", "data.text")));
        Assert.False(File.Exists(SaveFile));
    }

    [Fact]
    public void AnEmptyOrCutOffFileStartsFromTheDefaultsAndIsWrittenAfresh()
    {
        // An empty file and one cut off in the middle of a key both fall back to the defaults: 0
        // coins and 7 weapons.
        foreach (string broken in new[] { "", "{\"coin\":5,\"ge" })
        {
            File.WriteAllText(SaveFile, broken);
            var save = NewManager();
            Assert.Equal((0, 7), (save.Coin, save.NumberOfWeapon));
            Engine.Step();
            Assert.Equal(7, JsonUtility.FromJson<PlayerData>(File.ReadAllText(SaveFile)).weaponList.Count);
            // Destroyed before the next round, so the next manager becomes the instance again.
            UnityEngine.Object.Destroy(save.gameObject);
            Engine.Step();
        }
    }

    [Fact]
    public void ASecondManagerDestroysItsOwnObject()
    {
        var first = NewManager();
        var second = NewManager();
        Engine.Step();
        Assert.Same(first, SaveManger.instance);
        // The second manager destroys its own object, which shows after the step.
        Assert.True(second == null);
        Assert.False(first == null);
    }
}
