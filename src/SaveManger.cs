/*
 * Keeps the player's progress in one shared component and moves it between a PlayerData object,
 * public properties that other scripts read and change, and a JSON file. On wake, the first
 * instance becomes the shared one. It picks a file path by platform and builds the weapon, enemy
 * and skill arrays from a freshly built PlayerData. It then loads the file, or writes a first one
 * if none exists. Save copies the properties into playerData (DataToSave) before serialising, and
 * Load deserialises and copies back (DataToLoad), so property changes reach disk only through Save
 * and are overwritten by Load. A coroutine saves every 30 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;
using DG.Tweening;

public class SaveManger : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; other scripts reach the save data through this field.
    /// </summary>
    public static SaveManger instance = null;
    public string saveString;
    /// <summary>
    /// True on Android and iPhone players, where the save goes under persistentDataPath instead of
    /// the project's data folder.
    /// </summary>
    public bool mobilePlatformChecker;
    /// <summary>
    /// Holds the serialised form; the counters live in the properties below and are copied in and
    /// out, while weapon purchase flags are changed here directly.
    /// </summary>
    private PlayerData playerData = new PlayerData();
    /// <summary>
    /// Used only to test whether a save exists; Load and Save build their own paths.
    /// </summary>
    private string currentFilePath;

    void Awake()
    {
        // A later copy, for example after a scene reload, destroys its own object and leaves
        // instance pointing at the first.
        if (instance == null){
            instance = this;
        }
        else if (instance != this){
            Destroy(gameObject);
        }

        //Check Platform.
        if(Application.platform == RuntimePlatform.Android||Application.platform == RuntimePlatform.IPhonePlayer){
            mobilePlatformChecker = true;
        }
        else{
            mobilePlatformChecker = false;
        }

        //Set the current location for mobile is different.
        if(mobilePlatformChecker){
            // Load and Save repeat the same string, so all three must change together.
            currentFilePath = Application.persistentDataPath + "/data.text";
        }
        else{
        currentFilePath = Application.dataPath + "/Saves/data.json";
        }

        // Must run before Load because DataToLoad writes into the clear-flag arrays built here;
        // since it reads the PlayerData created with the field, weapon stats come from that new
        // object, not from the file.
        InitializeArray();
        
        if (File.Exists(currentFilePath))
        {
            Load();
        }

        else 
        {
            // No file yet, so the int properties are still zero and the first file holds zero
            // counters plus the lists of a new PlayerData.
            FirstTime();
        }

    }

    void Start()
    {
        // Saves at once and then every 30 seconds for as long as this component runs.
        StartCoroutine(SaveContinuously(30));
    }

    /// <summary>
    /// Saves once right away and then every coolTime seconds; each pass starts a new coroutine.
    /// </summary>
    public IEnumerator SaveContinuously(float coolTime)
    {
        Save();
        yield return new WaitForSeconds(coolTime);
        // Each pass starts its successor and then ends, so only one waiting pass exists per loop.
        StartCoroutine(SaveContinuously(coolTime));
    }

    //Save
    //DataToSave() -> Data to save string -> Save to the json file.
    //Load
    //Load from the json file -> Extract from the string -> DataToLoad

    public void Load()
    {
        // Load discards any property change not yet saved; the store calls it first so that it
        // starts from the file's values.
        if(mobilePlatformChecker){
            saveString = File.ReadAllText(Application.persistentDataPath + "/data.text");
        }
        else{
            saveString = File.ReadAllText(Application.dataPath + "/Saves/data.json");
        }

        // FromJson replaces playerData entirely, so any field missing from the file takes its
        // default value. An empty or cut-off file keeps the data in memory (the defaults at launch).
        try { playerData = JsonUtility.FromJson<PlayerData>(saveString) ?? playerData; }
        catch (ArgumentException) { }
        // Copies the freshly loaded fields into the properties and the clear-flag arrays.
        DataToLoad();
           
        Debug.Log("GAME LOADED");
    }

    /// <summary>
    /// DataToSave must run first; otherwise the JSON would hold the values from the last load
    /// instead of the current properties.
    /// </summary>
    public void Save()
    {
        DataToSave();
        saveString = JsonUtility.ToJson(playerData);
     
        if(mobilePlatformChecker){
            File.WriteAllText(Application.persistentDataPath + "/data.text", saveString);
        }
        else{
            File.WriteAllText(Application.dataPath + "/Saves/data.json", saveString);
        }
        
        Debug.Log("GAME SAVED " );
    }

    //If its first time, create a new save file
    public void FirstTime()
    {
        Save();
    }

    /// <summary>
    /// Stages are numbered from 1: stage 1 reads enemyList[0], and stage 4 reads enemyList[3].
    /// </summary>
    public string ReturnEnemyName(int currentStage){
        return playerData.enemyList[currentStage-1].name;
    }

    public int ReturnCoinTodrop(int currentStage){
        return playerData.enemyList[currentStage-1].coinToDrop;
    }

    /// <summary>
    /// Reads playerData directly, so a flag set by WeaponPurchase shows here at once, before any
    /// save.
    /// </summary>
    public bool ReturnWeaponPurchase(int index){
        return playerData.weaponList[index].weaponPurchase;
    }

    #region Properties

    /// <summary>
    /// Working copies of the counters; other scripts change them, and Save writes them out.
    /// </summary>
    public int Coin { get; set; }
    public int Gem { get; set; }
    public int StrengthLV { get; set; }
    public int SpeedLV { get; set; }
    public int LuckLV { get; set; }
    public int IntelligenceLV { get; set; }
    public int TotalDeath { get; set; }
    public int TotalHits { get; set; }
    public int TotalVictories { get; set; }
    public int TotalStars { get; set; }
    public int TotalTime { get; set; }

    public int CurrentWeaponIndex { get; set; }
    public int NextStage { get; set; }
    public int CurrentStage { get; set; }

    /// <summary>
    /// Tables filled once by InitializeArray in Awake and not rewritten by Load or Save.
    /// </summary>
    public int[] WeaponStrength{ get; set; }
    public int[] WeaponCost { get; set; }
    public int[] WeaponIntelligence { get; set; }
    public int[] WeaponLuck { get; set; }
    public int[] WeaponWeight { get; set; }
    public int NumberOfWeapon { get; set; }
    public int[] EnemyHealth { get; set; }
    /// <summary>
    /// One flag per enemyList entry, with index 0 for stage 1; together with IfPerfectCleared,
    /// these are the only arrays copied both ways.
    /// </summary>
    public bool[] IfStagedCleared  { get; set; }
    public int[] CoinTodrop { get; set; }
    public float[] PlayerSkillCooltime { get; set; }
    public bool[] IfPerfectCleared { get; set; }


    public int TotalHitQuestLv { get; set; }
    public int TotalPlayTimeQuestLv { get; set; }
    public int TotalStrengthQuestLv { get; set; }
    public int StageClearQuestLv { get; set; }

    #endregion

    //Event
    public void ChangeWeaponIndex(int index){
        // Sets both copies, so DataToSave, which copies the property over playerData, cannot undo
        // the change.
        CurrentWeaponIndex = index;
        playerData.currentWeaponIndex = index;
    }

    public void WeaponPurchase(int index){
        // No property mirrors this flag, and DataToSave leaves weaponList alone, so the flag
        // reaches the file on the next Save.
        playerData.weaponList[index].weaponPurchase = true;
    }

    /// <summary>
    /// Copies every counter property into playerData; the weapon, enemy-health and skill tables are
    /// not copied.
    /// </summary>
    public void DataToSave(){
             //Load All Data
            playerData.coin = this.Coin;
            playerData.gem = this.Gem;
            playerData.strengthLV = this.StrengthLV;
            playerData.speedLV = this.SpeedLV;
            playerData.luckLV = this.LuckLV;
            playerData.intelligenceLV = this.IntelligenceLV;
            playerData.totalDeath = this.TotalDeath;
            playerData.totalHits = this.TotalHits;
            playerData.totalVictory = this.TotalVictories;
            playerData.totalStars = this.TotalStars;
            playerData.totalTime = this.TotalTime;
            playerData.currentWeaponIndex = this.CurrentWeaponIndex;
            playerData.nextStage = this.NextStage;
            playerData.currentStage = this.CurrentStage;

            playerData.totalHitQuestLv = TotalHitQuestLv;
            playerData.totalPlayTimeQuestLv = TotalPlayTimeQuestLv;
            playerData.totalStrengthQuestLv = TotalStrengthQuestLv;
            playerData.stageClearQuestLv = StageClearQuestLv;

            // Requires IfStagedCleared and IfPerfectCleared to have at least enemyList.Count
            // entries; with four enemies, indices 0 to 3 are copied.
            for (int i = 0; i < playerData.enemyList.Count; i++)
            {
                playerData.enemyList[i].ifStagedCleared = IfStagedCleared[i];
            }

            for (int i = 0; i < playerData.enemyList.Count; i++)
            {
                playerData.enemyList[i].ifPerfectCleared = IfPerfectCleared[i];
            }
    }

    /// <summary>
    /// Reverses DataToSave field by field; it runs after FromJson, so the properties show what the
    /// file held.
    /// </summary>
    public void DataToLoad(){
        
        //Load All Data
        this.Coin = playerData.coin;
        this.Gem = playerData.gem;
        this.StrengthLV = playerData.strengthLV;
        this.SpeedLV = playerData.speedLV;
        this.LuckLV = playerData.luckLV;
        this.IntelligenceLV = playerData.intelligenceLV; 
        this.TotalDeath = playerData.totalDeath;
        this.TotalHits = playerData.totalHits;
        this.TotalVictories = playerData.totalVictory; 
        this.TotalStars = playerData.totalStars; 
        this.TotalTime = playerData.totalTime;
        this.CurrentWeaponIndex = playerData.currentWeaponIndex;
        this.NextStage = playerData.nextStage;
        this.CurrentStage = playerData.currentStage;
        TotalHitQuestLv = playerData.totalHitQuestLv;
        TotalPlayTimeQuestLv = playerData.totalPlayTimeQuestLv;
        TotalStrengthQuestLv = playerData.totalStrengthQuestLv;
        StageClearQuestLv = playerData.stageClearQuestLv;

        // This loop is bounded by the loaded enemyList, while the array was sized in Awake from
        // the new PlayerData's list, so the two lists must have the same length.
        for (int i = 0; i < playerData.enemyList.Count; i++)
        {
            IfStagedCleared[i] = playerData.enemyList[i].ifStagedCleared;
        }

        for (int i = 0; i < playerData.enemyList.Count; i++)
        {
            IfPerfectCleared[i] = playerData.enemyList[i].ifPerfectCleared;
        }

    }

    /// <summary>
    /// Builds each table by copying one field from every list entry; NumberOfWeapon sets how many
    /// store slots are drawn.
    /// </summary>
    private void InitializeArray()
    {
        //Stuff to add when adding more weapons
        NumberOfWeapon = playerData.weaponList.Count;
        WeaponStrength = new int[playerData.weaponList.Count];
        for (int i = 0; i < playerData.weaponList.Count; i++)
        {
            WeaponStrength[i] = playerData.weaponList[i].weaponStrength;
        }

        WeaponCost = new int[playerData.weaponList.Count];
        for (int i = 0; i < playerData.weaponList.Count; i++)
        {
            WeaponCost[i] = playerData.weaponList[i].weaponCost;
        }

        WeaponIntelligence = new int[playerData.weaponList.Count];
        for (int i = 0; i < playerData.weaponList.Count; i++)
        {
            WeaponIntelligence[i] = playerData.weaponList[i].weaponIntelligence;
        }

        WeaponLuck = new int[playerData.weaponList.Count];
        for (int i = 0; i < playerData.weaponList.Count; i++)
        {
            WeaponLuck[i] = playerData.weaponList[i].weaponLuck;
        }

        WeaponWeight = new int[playerData.weaponList.Count];
        for (int i = 0; i < playerData.weaponList.Count; i++)
        {
            WeaponWeight[i] = playerData.weaponList[i].weaponWeight;
        }


        //Enemy Stauts
        EnemyHealth = new int[playerData.enemyList.Count];
        for (int i = 0; i < playerData.enemyList.Count; i++)
        {
            EnemyHealth[i] = playerData.enemyList[i].health;
        }

        CoinTodrop = new int[playerData.enemyList.Count];
        for (int i = 0; i < playerData.enemyList.Count; i++)
        {
            CoinTodrop[i] = playerData.enemyList[i].coinToDrop;
        }


        IfStagedCleared = new bool[playerData.enemyList.Count];
        for (int i = 0; i < playerData.enemyList.Count; i++)
        {
            IfStagedCleared[i] = playerData.enemyList[i].ifStagedCleared;
        }

        IfPerfectCleared = new bool[playerData.enemyList.Count];
        for (int i = 0; i < playerData.enemyList.Count; i++)
        {
            IfPerfectCleared[i] = playerData.enemyList[i].ifPerfectCleared;
        }
        
        //Skills
        PlayerSkillCooltime = new float[playerData.skillList.Count];
        for (int i = 0; i < playerData.skillList.Count; i++)
        {
            PlayerSkillCooltime[i] = playerData.skillList[i].skillCooltime;
        }

    } 


}
