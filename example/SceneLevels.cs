// The levels of the scene, one root a level under LevelController.Levels, on the levels' floor.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class Scene
{
    void BuildLevels()
    {
        var levels = Obj("Levels", Root.transform);
        Refs.CTR_Level.Levels = Refs.LevelsData_ScriptableObject.Levels_DataList.Select(data =>
        {
            var level = Obj("Level_" + data.LevelIndex, levels.transform, new Vector3(0, Floor, 0));
            level.SetActive(false);
            var enemies = level.AddComponent<EnemyLevelController>();
            enemies.EnemyList = new List<Enemy>();
            Set(enemies, "waveData", new List<EnemyWave>());
            Obj("SpawnPoint", level.transform).tag = "SpawnPoint";
            Box("Ground", level.transform, new Vector3(0, -0.5f, 10), new Vector3(60, 1, 80), LayerEnvironment);
            return level.transform;
        }).ToArray();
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
