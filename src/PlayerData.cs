/*
 * Holds one player's saved progress: currencies, lifetime counters, stage position, stat and quest
 * levels, and default tables of weapons, enemies and skills. Every field is public with no logic,
 * so other code reads and changes it directly. A new instance starts with the list contents below,
 * and all numeric fields start at zero.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The attribute applies to PlayerData despite the blank line, so Unity's serializer can save and
/// load its public fields, including the three lists.
/// </summary>
[System.Serializable]

public class PlayerData
{
    /// <summary>
    /// Currencies are plain ints with no lower or upper bound enforced here, so a spend that goes
    /// below zero is not stopped by this class.
    /// </summary>
    public int coin;
    public int gem;
    public int totalDeath;
    /// <summary>
    /// C# arithmetic is unchecked by default, so adding past that maximum wraps to a negative
    /// number instead of throwing.
    /// </summary>
    public int totalHits; //max value : 2,147,483,647
    public int totalVictory;
    public int totalStars;
    public int totalTime; //max value : 2,147,483,647
    /// <summary>
    /// Nothing in this class keeps nextStage and currentStage consistent with each other or with
    /// the six entries in enemyList.
    /// </summary>
    public int nextStage;
    public int currentStage;
    /// <summary>
    /// If used as an index into weaponList, the valid range is 0 to 6 for the seven default
    /// entries, and no check is made here.
    /// </summary>
    public int currentWeaponIndex;
    /// <summary>
    /// Stored as text, so the code that writes and the code that reads it must agree on one format.
    /// </summary>
    public string stringAppDismissTime;

    /// <summary>
    /// Player status levels
    /// </summary>
    public int strengthLV;
    public int speedLV;
    public int luckLV;
    public int intelligenceLV;

    /// <summary>
    /// Quest levels
    /// </summary>
    public int totalHitQuestLv;
    public int totalPlayTimeQuestLv;
    public int totalStrengthQuestLv;
    public int stageClearQuestLv;

    /// <summary>
    /// Only the first weapon starts owned, so a new player holds exactly one usable weapon.
    /// </summary>
    public List<WeaponData> weaponList = new List<WeaponData>()
    {
        new WeaponData
        {
            // Costs rise by 100 per entry, from 0 for No1 to 500 for No6, while No7 has cost 0 but
            // starts unowned.
            name ="No1",
            weaponPurchase =true,
            weaponCost =0,
            weaponStrength =10,
            weaponWeight =1,
            weaponIntelligence=5, 
            weaponLuck =0,
        },
        new WeaponData
        {
            name ="No2",
            weaponPurchase =false,
            weaponCost =100,
            weaponStrength =25,
            weaponWeight =2,
            weaponIntelligence=5,
            weaponLuck =5,
        },
        new WeaponData
        {
            name ="No3",
            weaponPurchase =false,
            weaponCost =200,
            weaponStrength =50,
            weaponWeight =2,
            weaponIntelligence=10,
            weaponLuck =10,
        },
        new WeaponData
        {
            name ="No4",
            weaponPurchase =false,
            weaponCost =300,
            weaponStrength =75,
            weaponWeight =3,
            weaponIntelligence=5,
            weaponLuck =10,
        },
        new WeaponData
        {
            name ="No5",
            weaponPurchase =false,
            weaponCost =400,
            weaponStrength =100,
            weaponWeight =2,
            weaponIntelligence =10,
            weaponLuck =15,
        },
        new WeaponData
        {
            name ="No6",
            weaponPurchase =false,
            weaponCost =500,
            weaponStrength =130,
            weaponWeight =3,
            weaponIntelligence =15,
            weaponLuck =10,
        },
        new WeaponData
        {
            name ="No7",
            weaponPurchase =false,
            weaponCost =0,
            weaponStrength =150,
            weaponWeight = 2,
            weaponIntelligence =25,
            weaponLuck =20,
        }
    };

    /// <summary>
    /// Health doubles across the first four enemies (1500, 3000, 6000, 12000), then goes to 20000
    /// and 40000, and every clear flag starts false.
    /// </summary>
    public List<EnemyData> enemyList = new List<EnemyData>()
    {
        new EnemyData
        {
            name ="Red Golem",
            health = 1500,
            coinToDrop = 8,
            ifStagedCleared = false,
            ifPerfectCleared = false,
        },
        new EnemyData
        {
            name ="Blue Golem",
            health = 3000,
            coinToDrop = 12,
            ifStagedCleared = false,
            ifPerfectCleared = false,
        },
        new EnemyData
        {
            name ="Worm Queen",
            health = 6000,
            coinToDrop = 14,
            ifStagedCleared = false,
            ifPerfectCleared = false,
        },
        new EnemyData
        {
            name ="Red Dragon",
            health = 12000,
            coinToDrop = 17,
            ifStagedCleared = false,
            ifPerfectCleared = false,
        },
        new EnemyData
        {
            name ="unnamedNo5",
            health = 20000,
            coinToDrop = 25,
            ifStagedCleared = false,
            ifPerfectCleared = false,
        },
        new EnemyData
        {
            name ="unnamedNo6",
            health = 40000,
            coinToDrop = 30,
            ifStagedCleared = false,
            ifPerfectCleared = false,
        }
    };

    public List<SkillData> skillList = new List<SkillData>()
    {
        new SkillData
        {
            // All four skills start owned with zero damage. The 60 given for Dash Attack is an int
            // literal, which converts implicitly to the float cooldown.
            name ="Basic Attack",
            skillCooltime =1.3f,
            skillPurchase =true,
            skillDamage =0,
        },
        new SkillData
        {
            name ="Roll",
            skillCooltime =3.5f,
            skillPurchase =true,
            skillDamage =0,
        },
        new SkillData
        {
            name ="Bullet Attack",
            skillCooltime =40.0f,
            skillPurchase =true,
            skillDamage =0,
        },
        new SkillData
        {
            name ="Dash Attack",
            skillCooltime =60,
            skillPurchase =true,
            skillDamage =0,
        }
    };
}
