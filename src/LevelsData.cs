/*
 * Asset holding the settings list for all levels.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelsData : ScriptableObject {
    public List<LevelData> Levels_DataList;
}
