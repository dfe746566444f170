/*
 * Deals melee damage when the attack sphere touches an EnemyBody collider during play. Damage
 * comes from the saved weapon strength and stat levels, scaled by attackType, plus a random
 * spread, and goes to the enemy's EnemyHealth. The sphere is switched off in Start and after each
 * hit, so it lands at most one hit each time it is enabled.
 */
using UnityEngine;

public class PlayerAttack : MonoBehaviour
{
    [Header("[Enemy]")]
    public Transform enemyTrans;
    public EnemyHealth enemyHealth;

    [Header("[Player]")]
    public int damageToGive;
    public int currentWeaponIndex;
    public SphereCollider basicAttackSphereCollider;
    public Transform hitTrans;

    [Header("[Particle]")]
    public GameObject[] fireworkParticleGameObject;

    /// <summary>
    /// Defaults to Basic, the enum's zero value, and is read on each trigger to pick the damage
    /// formula.
    /// </summary>
    public AttackType attackType = new AttackType();

    void Start()
    {
        // This is only a start-time value, because OnTriggerEnter recomputes damage from the
        // current save data on every hit.
        damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.StrengthLV * 2;
        basicAttackSphereCollider.enabled = false;
    }

    void OnTriggerEnter(Collider other) // 몬스터 공격 
    {
        if (other.gameObject.tag == "EnemyBody")
        {
            if (GameSceneGM.victory || GameSceneGM.gameover)
            {
                return;
            }

            enemyTrans = other.gameObject.GetComponentInParent<Transform>();

            currentWeaponIndex = SaveManger.instance.CurrentWeaponIndex;


            // With weapon strength 10, StrengthLV 3 and IntelligenceLV 4, Basic gives 10 + 6 = 16,
            // Skill1 gives (10 + 4 + 6) * 2 = 40, and Skill2 gives the same sum * 3 = 60.
            switch (attackType)
            {
                case AttackType.Basic:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.StrengthLV * 2;

                    break;

                case AttackType.Skill1:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.IntelligenceLV + SaveManger.instance.StrengthLV * 2;
                    damageToGive *= 2;

                    break;

                case AttackType.Skill2:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.IntelligenceLV + SaveManger.instance.StrengthLV * 2;
                    damageToGive *= 3;
                    break;

                default:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.StrengthLV * 2;

                    break;
            }

            // Unity's integer Random.Range excludes the upper bound, so this adds a value from -5
            // to 9.
            damageToGive = damageToGive + Random.Range(-5, 10);
            
            enemyHealth = other.gameObject.GetComponentInParent<EnemyHealth>();
            enemyHealth.Hit(damageToGive);

            CoinGemManager.instance.StartSpawningCoins();
            CoinGemManager.instance.StartSpawningGems();

            SaveManger.instance.TotalHits += 1;

            GameObject hitEffectParticle = Instantiate(fireworkParticleGameObject[0], hitTrans.position, transform.rotation);
            Destroy(hitEffectParticle, 2f);
            DamageTextManager.instance.DisplayDamageText(damageToGive);
            AudioManager.instance.ExplosionSound();
            CameraManager.instance.CameraShake(0.4f, 0.8f, 10);

            // The sphere must be enabled again before it can register another hit.
            basicAttackSphereCollider.enabled = false;

        }
    }

    public enum AttackType
    {
        Basic,
        Skill1,
        Skill2
    }

}
