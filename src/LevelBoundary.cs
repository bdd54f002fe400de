/// <summary>
/// Holds the minimum and maximum X and Z borders of a level.
/// </summary>
[System.Serializable]
public struct LevelBoundary {
    public float MinXBorder;
    public float MaxXBorder;
    public float MinZBorder;
    public float MaxZBorder;
}
