using UnityEngine;
using static Parts;
using UnityEngine.AI;

/// <summary>
/// The game's boss prefabs and the boss hazards of GameScene, built in code (the scene and prefab
/// files are not ported). Art, effects and sounds are plain placeholder objects; every value here
/// that the scripts fix (sizes, ranges, counts) is the scripts' own.
///
/// A boss prefab (root named as the boss, tag "Enemy", inactive so its Awake runs when
/// GameSceneGM shows it at 5 s): EnemyHealth, the movement script, NavMeshAgent, Animator,
/// Rigidbody, a SphereCollider the camera's see-through ray meets, and the children
/// "EnemyBody" (tag EnemyBody, trigger the player's attacks hit), "Mesh" (SkinnedMeshRenderer +
/// EnemyTransparentManager), "RayShootPosition", "AttackPoint" / "BiteAttackPoint",
/// "RuneSpawnPoint", and for the worm "FireBlastSpawnPoint", for the dragon "FireBreath" and
/// "FireBoundary" (inactive, RedDragonAttackManager, colliders off).
/// </summary>
public static class Bosses
{
    /// <summary>Height of the ray points above the boss's feet: the player's ray collider's height.</summary>
    public const float RayHeight = 1f;

    /// <summary>The four boss prefabs in stage order (index 0 = stage 1).</summary>
    public static GameObject[] Prefabs()
    {
        return new[] { RedGolem(), BlueGolem(), PinkQueenWorm(), RedDragon() };
    }

    static GameObject RedGolem()
    {
        RedGolemMovement m;
        GameObject boss = Boss("Red Golem", 1.5f, out m);
        m.rayShootPosition = RayPoint(boss, 1.5f);
        m.attackPoint = Point(boss, "AttackPoint", new Vector3(0f, RayHeight, 2.5f));
        m.runeSpawnPoint = Point(boss, "RuneSpawnPoint", Vector3.zero);
        m.explosionPrefab = Prefab("Explosion");
        m.runePrefab = Prefab("Rune");
        m.roundTargetPrefab = Prefab("RoundTarget");
        m.roundAttackColliderPrefab = Damage("RoundAttackCollider", Unit, false);
        m.rayRange = 4f;
        m.attackDelayTime = 3f; // the middle of Moving's 2.5-3.5 s at full health
        return boss;
    }

    static GameObject BlueGolem()
    {
        BlueGolemMovement m;
        GameObject boss = Boss("Blue Golem", 1.5f, out m);
        m.rayShootPosition = RayPoint(boss, 1.5f);
        m.attackPoint = Point(boss, "AttackPoint", new Vector3(0f, RayHeight, 2.5f));
        m.runeSpawnPoint = Point(boss, "RuneSpawnPoint", Vector3.zero);
        m.explosionPrefab = Prefab("Explosion");
        m.runePrefab = Prefab("Rune");
        m.roundTargetPrefab = Prefab("RoundTarget");
        m.lineTarget = Prefab("LineTarget");
        m.roundAttackColliderPrefab = Damage("RoundAttackCollider", Unit, false);
        m.tornadoBlast = Damage("TornadoBlast", new Vector3(3f, 3f, 3f), true);
        m.rayRange = 4f;
        m.speed = 9f;
        m.attackDelayTime = 2.5f; // the middle of Moving's 2-3 s
        return boss;
    }

    static GameObject PinkQueenWorm()
    {
        PinkQueenWormMovement m;
        GameObject boss = Boss("Pink Queen Worm", 2f, out m);
        m.rayShootPosition = RayPoint(boss, 2f);
        m.biteAttackPoint = Point(boss, "BiteAttackPoint", new Vector3(0f, RayHeight, 3f));
        m.fireBlastSpawnPoint = Point(boss, "FireBlastSpawnPoint", new Vector3(0f, 0f, 3f)); // ground height: see Damage
        m.runeSpawnPoint = Point(boss, "RuneSpawnPoint", Vector3.zero);
        m.explosionPrefab = Prefab("Explosion");
        m.rune = Prefab("Rune");
        m.ringImapctPrefab = Prefab("RingImpact");
        m.roundTargetPrefab = Prefab("RoundTarget");
        m.lineTarget = Prefab("LineTarget");
        m.roundAttackColliderPrefab = Damage("RoundAttackCollider", Unit, false);
        m.fireBlastPrefab = Damage("FireBlast", new Vector3(3f, 3f, 3f), true);
        m.rayRange = 25f;
        m.attackDelayTime = 3f; // the middle of Moving's 2.5-3.5 s at full health
        return boss;
    }

    static GameObject RedDragon()
    {
        RedDragonMovement m;
        GameObject boss = Boss("Red Dragon", 2.5f, out m);
        m.rayShootPosition = RayPoint(boss, 2.5f);
        m.biteAttackPoint = Point(boss, "BiteAttackPoint", new Vector3(0f, RayHeight, 3.5f));
        m.runeSpawnPoint = Point(boss, "RuneSpawnPoint", Vector3.zero);
        // Waiting never destroys the rune and circle light it makes, so they go by themselves.
        m.rune = Prefab("Rune", 2f);
        m.circleLight = Prefab("CircleLight", 2f);
        m.explosionPrefab = Prefab("Explosion");
        m.roundTargetPrefab = Prefab("RoundTarget");
        m.lineTarget = Prefab("LineTarget");
        m.roundAttackColliderPrefab = Damage("RoundAttackCollider", Unit, false);

        // Breath: a box over the 25-unit ray range ahead of the mouth; boundary: a ring round the dragon.
        // Both stand at ground height (see Damage), their colliders raised.
        m.fireBreath = Point(boss, "FireBreath", new Vector3(0f, 0f, 2.5f)).gameObject;
        m.firebreathCol = m.fireBreath.AddComponent<BoxCollider>();
        m.firebreathCol.center = new Vector3(0f, RayHeight, 12.5f);
        m.firebreathCol.size = new Vector3(4f, 3f, 25f);
        m.fireBoundary = Point(boss, "FireBoundary", Vector3.zero).gameObject;
        m.fireBoundaryCol = Sphere(m.fireBoundary, new Vector3(0f, RayHeight, 0f), 6f, true);
        foreach (GameObject part in new[] { m.fireBreath, m.fireBoundary })
        {
            Collider col = part.GetComponent<Collider>();
            col.isTrigger = true;
            col.enabled = false; // FireBreathDuration turns them on at 1 s and 1.5 s
            part.AddComponent<RedDragonAttackManager>();
            part.SetActive(false); // FireBreathEnable shows them
        }
        m.rayRange = 25f;
        return boss; // attackDelayTime 5 and rotationSpeed 1 are the script's own defaults
    }

    /// <summary>
    /// A boss root with everything the scripts get from it, its movement script returned to wire.
    /// </summary>
    static GameObject Boss<T>(string name, float radius, out T mover) where T : MonoBehaviour
    {
        GameObject boss = Engine.Prefab(name);
        boss.tag = "Enemy";
        boss.AddComponent<EnemyHealth>();
        mover = boss.AddComponent<T>();
        boss.AddComponent<NavMeshAgent>();
        boss.AddComponent<Animator>();
        boss.AddComponent<Rigidbody>();
        Vector3 centre = new Vector3(0f, radius, 0f);
        // The camera's see-through ray must meet this (tag Enemy) before the smaller EnemyBody.
        Sphere(boss, centre, radius, false);

        GameObject body = Point(boss, "EnemyBody", Vector3.zero).gameObject;
        body.tag = "EnemyBody";
        Sphere(body, centre, radius * 0.9f, true);

        GameObject mesh = Point(boss, "Mesh", Vector3.zero).gameObject;
        SkinnedMeshRenderer skin = mesh.AddComponent<SkinnedMeshRenderer>();
        skin.material = NewMaterial(name + " Material");
        EnemyTransparentManager seeThrough = mesh.AddComponent<EnemyTransparentManager>();
        seeThrough.enemyMeshRenderer = skin;
        seeThrough.originalMaterial = skin.material;
        seeThrough.transparentMaterial = NewMaterial(name + " Transparent");

        // Shown by GameSceneGM.SpawnEnemy at 5 s: its Awake runs then, when the health bar it finds by tag is shown.
        boss.SetActive(false);
        return boss;
    }

    /// <summary>The boss's ray point, just ahead of its own colliders so its ray does not start inside them.</summary>
    static Transform RayPoint(GameObject boss, float radius)
    {
        return Point(boss, "RayShootPosition", new Vector3(0f, RayHeight, radius + 0.5f));
    }

    static readonly Vector3 Unit = new Vector3(1f, 1f, 1f);

    /// <summary>A child of a prefab at a local offset (the prefab root stands at the origin, unrotated).</summary>
    static Transform Point(GameObject parent, string name, Vector3 local)
    {
        GameObject child = Engine.Prefab(name, parent.transform);
        child.transform.position = parent.transform.position + local;
        return child.transform;
    }

    /// <summary>
    /// A damage collider prefab: a trigger box with EnemyAttack. Size 1 for those the scripts
    /// scale to their marker's size; projectiles get a Rigidbody for the velocity the script sets.
    /// Damage pushes the player away from the collider's position, and the stand-in's bodies have
    /// no ground, so what hits the player starts at ground height: a push with a downward part
    /// would sink the player below the bosses' rays.
    /// </summary>
    static GameObject Damage(string name, Vector3 size, bool projectile)
    {
        GameObject go = Engine.Prefab(name);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        go.AddComponent<EnemyAttack>();
        if (projectile) go.AddComponent<Rigidbody>();
        return go;
    }

    static Material NewMaterial(string name)
    {
        return new Material { name = name };
    }

    /// <summary>
    /// Adds the boss hazards to the scene being built: the FallingObjectSpawningManager on the
    /// GameSceneGM object (FallingObject finds it there by tag), and the FlameStrikeSpawnManager and
    /// SmallWormSpawnManager singletons with 10 points each. All points are children of
    /// "HazardSpawnPoints", itself under "ObjectSpawnPoints", which GameSceneGM moves to the current island.
    /// </summary>
    public static void AddHazards()
    {
        GameObject gmObject = GameObject.FindGameObjectWithTag("GameSceneGM");
        GameSceneGM gm = gmObject.GetComponent<GameSceneGM>();
        GameObject player = gm.player != null ? gm.player : GameObject.FindGameObjectWithTag("Player");

        GameObject points = new GameObject("HazardSpawnPoints");
        GameObject islandPoints = GameObject.Find("ObjectSpawnPoints");
        if (islandPoints != null)
        {
            points.transform.position = islandPoints.transform.position;
            points.transform.SetParent(islandPoints.transform);
        }

        FallingObjectSpawningManager falling = gmObject.AddComponent<FallingObjectSpawningManager>();
        falling.spawnPoints = Ring(points, "FallingObjectSpawnPoint", 4, 12f, 20f);
        falling.ObjToSpawn = Engine.Prefab("FallingObject");
        falling.ObjToSpawn.AddComponent<Rigidbody>();
        Sphere(falling.ObjToSpawn, Vector3.zero, 1f, true);
        falling.ObjToSpawn.AddComponent<FallingObject>().damageToGive = 1;
        falling.explosionEffect = Prefab("FallingObjectExplosion");
        falling.targetPrefab = Prefab("FallingObjectTarget");
        falling.targetMaterial = NewMaterial("FallingObjectTarget Material");
        falling.player = player;
        falling.playerTrans = player.transform;

        // Flames and worms: a damage collider as wide as the 3 x 1.5 x 3 marker the managers show.
        Vector3 markerSize = new Vector3(3f, 1.5f, 3f);
        FlameStrikeSpawnManager flames = new GameObject("FlameStrikeSpawnManager").AddComponent<FlameStrikeSpawnManager>();
        flames.spawnPoints = Ring(points, "FlameStrikePoint", 10, 9f, 0f);
        flames.roundTargetPrefab = Prefab("FlameStrikeTarget");
        flames.flameStrikePrefab = Damage("FlameStrike", markerSize, false);

        SmallWormSpawnManager worms = new GameObject("SmallWormSpawnManager").AddComponent<SmallWormSpawnManager>();
        worms.spawnPoints = Ring(points, "SmallWormPoint", 10, 7f, 0f);
        worms.roundTargetPrefab = Prefab("SmallWormTarget");
        worms.smallWormPrefab = Damage("SmallWorm", markerSize, false);
    }

    /// <summary>count points named name0.. evenly round the parent at that radius and height.</summary>
    static Transform[] Ring(GameObject parent, string name, int count, float radius, float height)
    {
        Transform[] ring = new Transform[count];
        for (int i = 0; i < count; i++)
        {
            float angle = i * 2f * System.MathF.PI / count;
            GameObject point = new GameObject(name + i);
            point.transform.position = parent.transform.position
                + new Vector3(radius * System.MathF.Cos(angle), height, radius * System.MathF.Sin(angle));
            point.transform.SetParent(parent.transform);
            ring[i] = point.transform;
        }
        return ring;
    }
}
