/*
 * Handles a projectile striking an EnemyBody collider during play. It computes damage the same way
 * as the melee attack, and the bullet type also picks which particle prefab to spawn at the enemy.
 * It applies the damage through EnemyHealth, makes the same reward, hit count and feedback calls,
 * then destroys the bullet, so each bullet hits once.
 */
using UnityEngine;

public class PlayerBulletSkillAttack : MonoBehaviour, IPlayer
{
    [Header("[Enemy]")]
    public Transform enemyTrans;
    public EnemyHealth enemyHealth;
    
    [Header("[Player]")]
    public int damageToGive;
    public int currentWeaponIndex;

    [Header("[Particle]")]
    public GameObject[] fireworkParticleGameObject;

    /// <summary>
    /// Index into fireworkParticleGameObject set by the switch, so the array needs at least three
    /// entries for Skill2 hits.
    /// </summary>
    int numOfBulletType;

    public BulletType bulletType = new BulletType();

    void Start()
    {
        damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.StrengthLV * 2;
    }

    void OnTriggerEnter(Collider other) // 몬스터 공격 
    {
        if (other.gameObject.tag == "EnemyBody")
        {
            if(GameSceneGM.victory || GameSceneGM.gameover)
            {
                return;
            }

            // GetComponentInParent checks the object itself first, so this is the hit collider's
            // own Transform; the particle spawns at its position and rotation.
            enemyTrans = other.gameObject.GetComponentInParent<Transform>();

            currentWeaponIndex = SaveManger.instance.CurrentWeaponIndex;


            // With weapon strength 10, StrengthLV 3 and IntelligenceLV 4, Basic gives 16, while
            // Skill1 and Skill2 both give (10 + 4 + 6) * 2 = 40 before the random spread.
            switch (bulletType)
            {
                case BulletType.Basic:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.StrengthLV * 2;

                        numOfBulletType = 0;
                    break;

                case BulletType.Skill1:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.IntelligenceLV + SaveManger.instance.StrengthLV * 2;
                    damageToGive *= 2;

                    numOfBulletType = 1;
                    break;

                case BulletType.Skill2:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.IntelligenceLV + SaveManger.instance.StrengthLV * 2;
                    damageToGive *= 2;

                    numOfBulletType = 2;
                    break;

                default:

                    damageToGive = SaveManger.instance.WeaponStrength[currentWeaponIndex] + SaveManger.instance.StrengthLV * 2;

                        numOfBulletType = 0;
                    break;
            }

            // Adds an integer from -5 to 9, because the upper bound is excluded.
            damageToGive = damageToGive + Random.Range(-5, 10);

            enemyHealth = other.gameObject.GetComponentInParent<EnemyHealth>();
            enemyHealth.Hit(damageToGive);

            CoinGemManager.instance.StartSpawningCoins();
            CoinGemManager.instance.StartSpawningGems();

            SaveManger.instance.TotalHits += 1;

            GameObject hitEffectParticle = Instantiate(fireworkParticleGameObject[numOfBulletType], enemyTrans.position, enemyTrans.rotation);
            Destroy(hitEffectParticle, 2f);
            AudioManager.instance.ExplosionSound();
            DamageTextManager.instance.DisplayDamageText(damageToGive);
            CameraManager.instance.CameraShake(0.4f, 0.8f, 10);

            // Removing the bullet after one hit stops it from damaging the same enemy or another
            // one again.
            Destroy(gameObject);

        }
    }

    public enum BulletType
    {
        Basic,
        Skill1,
        Skill2
    }
}
