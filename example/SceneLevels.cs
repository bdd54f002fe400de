// The levels of the scene, one root a level under LevelController.Levels. The player's spawn point
// stands on a tower whose top is at height 0; the enemies walk the floor below (Scene.Floor).
// Outpost: kill enemies and find the flag (enemy trigger, supplies); Warehouse: protect the point
// against waves; Bridge: capture the point under waves.
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts;
using UnityEngine;
using UnityEngine.AI;

public partial class Scene
{
    void BuildLevels()
    {
        var levels = Obj("Levels", Root.transform).transform;
        var waveEnemy = Enemy("WaveEnemy", Prefabs, Prefabs, Vector3.zero, 0, EnemyPatrolType.Wave);
        Refs.CTR_Level.Levels = new[] { Outpost(levels), Warehouse(levels, waveEnemy), Bridge(levels, waveEnemy) };
    }

    Transform Outpost(Transform levels)
    {
        var level = Level("Level_Outpost", levels, out var enemies);
        // The camper stands in the spawn's line of sight, far enough for bullet time; the others look away.
        enemies.EnemyList.Add(Enemy("Camper", level, level, new Vector3(0, Floor, 30), 180, EnemyPatrolType.Camper));
        enemies.EnemyList.Add(Enemy("Crazy", level, level, new Vector3(12, Floor, 25), 0, EnemyPatrolType.Crazy,
            new Vector3(12, Floor, 25), new Vector3(16, Floor, 25), new Vector3(12, Floor, 20)));
        enemies.EnemyList.Add(Enemy("Guard", level, level, new Vector3(-12, Floor, 35), 0, EnemyPatrolType.Trigger,
            new Vector3(-12, Floor, 35), new Vector3(-16, Floor, 30), new Vector3(-12, Floor, 28)));
        enemies.EnemyList.Add(Enemy("Patrol", level, level, new Vector3(-12, Floor, 15), 0, EnemyPatrolType.Camper,
            new Vector3(-12, Floor, 15), new Vector3(-8, Floor, 15), new Vector3(-8, Floor, 10)));
        Trigger("EnemyTrigger", level, new Vector3(-2, 1.1f, 0), TriggerType.Enemy);
        MapItem(Trigger("Flag", level, new Vector3(0, 1.1f, 2.5f), TriggerType.Flag), UIMiniMapType.Flag, 0);
        MapItem(Box("Armor", level, new Vector3(2, 0.6f, 0), Vector3.one, 0, true).gameObject, UIMiniMapType.Armor, 50);
        MapItem(Box("Heal", level, new Vector3(2, 0.6f, -2), Vector3.one, 0, true).gameObject, UIMiniMapType.Heal, 30);
        MapItem(Box("Ammo", level, new Vector3(-2, 0.6f, -2), Vector3.one, 0, true).gameObject, UIMiniMapType.Bullet, 20);
        return level;
    }

    Transform Warehouse(Transform levels, Enemy waveEnemy)
    {
        var level = Level("Level_Warehouse", levels, out var enemies);
        MapItem(Trigger("ProtectionPoint", level, new Vector3(0, 1.1f, 2.5f), TriggerType.Protection), UIMiniMapType.Point, 0);
        Set(enemies, "waveData", new List<EnemyWave> { Wave(level, waveEnemy, 2), Wave(level, waveEnemy, 2) });
        return level;
    }

    Transform Bridge(Transform levels, Enemy waveEnemy)
    {
        var level = Level("Level_Bridge", levels, out var enemies);
        MapItem(Trigger("CapturePoint", level, new Vector3(0, 1.1f, 2.5f), TriggerType.Capture), UIMiniMapType.Point, 0);
        Set(enemies, "waveData", new List<EnemyWave> { Wave(level, waveEnemy, 2) });
        return level;
    }

    static Transform Level(string name, Transform levels, out EnemyLevelController enemies)
    {
        var level = Obj(name, levels);
        level.SetActive(false);
        enemies = level.AddComponent<EnemyLevelController>();
        enemies.EnemyList = new List<Enemy>();
        Obj("SpawnPoint", level.transform).tag = "SpawnPoint";
        // The tower is on the default layer: sight lines and shots between the floor and its top pass it.
        Box("Tower", level.transform, new Vector3(0, Floor / 2, 0), new Vector3(6, -Floor, 6), 0);
        Box("Ground", level.transform, new Vector3(0, Floor - 0.5f, 10), new Vector3(60, 1, 80), LayerEnvironment);
        return level.transform;
    }

    /// <summary>
    /// A wave of two, one at a time, from two spawn points in the spawn's line of sight, with a barrier between waves.
    /// </summary>
    static EnemyWave Wave(Transform level, Enemy prefab, int total)
    {
        return new EnemyWave
        {
            BetweanWavesColliders = new List<Transform> { Box("WaveBarrier", level, new Vector3(0, Floor + 1, 25), new Vector3(10, 2, 1), LayerEnvironment).transform },
            WaveSpawnPoints = new List<Transform> { Obj("WaveSpawn", level, new Vector3(0, Floor, 35)).transform, Obj("WaveSpawn", level, new Vector3(0, Floor, 36)).transform },
            EnemyPrefabs = new List<Enemy> { prefab },
            WaveEnemyData = new InitialEnemyData { LifePoints = 50, CoinsCost = 5, DistanceSee = 40, DistanceShoot = 32, AimVerticalAngle = 45, RaycastDelay = 0.2f },
            NextWaveDelay = 3,
            WaveEnemiesAmount = total,
            InitialEnemiesAmount = 1
        };
    }

    static GameObject Trigger(string name, Transform level, Vector3 position, TriggerType type)
    {
        var go = Box(name, level, position, new Vector3(1, 2, 1), 0, true).gameObject;
        Set(go.AddComponent<InGameTrigger>(), "triggerType", type);
        return go;
    }

    static void MapItem(GameObject go, UIMiniMapType type, int amount)
    {
        var item = go.AddComponent<MiniMapData>();
        item.UIMiniMapType = type;
        item.SupplyAmount = amount;
        item.MiniMapItemSprite = Blank(type + " icon");
    }

    /// <summary>An enemy: body and head colliders, gun end with muzzle particles, agent, animator, sight, health.</summary>
    static Enemy Enemy(string name, Transform parent, Transform waypointParent, Vector3 position, float facing, EnemyPatrolType type, params Vector3[] waypoints)
    {
        var go = Obj(name, parent, position);
        go.layer = LayerEnemy;
        go.transform.localRotation = Quaternion.Euler(0, facing, 0);
        var body = go.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 0.75f, 0);
        body.size = new Vector3(0.8f, 1.5f, 0.5f);
        var head = Box("Head", go.transform, new Vector3(0, 1.75f, 0), Vector3.one * 0.5f, LayerEnemy).transform;
        var gunEnd = Obj("GunEnd", go.transform, new Vector3(0.3f, 1.4f, 0.5f));
        go.AddComponent<NavMeshAgent>();
        var animation = go.AddComponent<EnemyAnimationController>();
        Set(animation, "animator", go.AddComponent<Animator>());
        var shoot = go.AddComponent<EnemyShootLogic>();
        Set(shoot, "gunEnd", gunEnd.transform);
        var enemy = go.AddComponent<Enemy>();
        Set(enemy, "LookPoint", head);
        Set(enemy, "MuzzleFlash_PS", gunEnd.AddComponent<ParticleSystem>());
        Set(enemy, "EnemyAnimationController", animation);
        Set(enemy, "EnemyShootLogic", shoot);
        Set(enemy, "EnemyAssistance", go.AddComponent<EnemyAssistance>());
        Set(enemy, "EnemyHealth", go.AddComponent<EnemyHealth>());
        Set(enemy, "SoundName", SoundName.Shoot_Ak47);
        enemy.MoveType = type;
        if (waypoints.Length > 0)
        {
            var root = Obj(name + "Waypoints", waypointParent, waypoints[0]).transform;
            foreach (var point in waypoints.Skip(1)) Obj("Waypoint", root, point - waypoints[0]);
            Set(enemy, "WayPointRoot", root);
        }
        return enemy;
    }

    public static BoxCollider Box(string name, Transform parent, Vector3 position, Vector3 size, int layer, bool isTrigger = false)
    {
        var go = Obj(name, parent, position);
        go.layer = layer;
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = isTrigger;
        return box;
    }
}
