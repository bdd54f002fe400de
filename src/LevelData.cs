/*
 * Settings for one level. Because this is a struct, an element read from a list is a copy, and
 * edits to it stay local.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct LevelData {
    public string Name;
    public int LevelIndex;
    public Sprite LevelImage;
    public bool IsOpened;
    public float Time;
    public InitialPlayerData InitialPlayerData;
    public InitialEnemyData EnemyInitialEnemyData;
    public List<LevelMission> LevelMissions;
    public LevelBoundary LevelBoundary;
}
