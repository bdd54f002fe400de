/// <summary>
/// Names the mission goals: kill enemies, find a flag, protect or capture a point.
/// </summary>
public enum MissionType {
    KillEnemy,
    FindFlag,
    PointProtection,
    PointCapture
}
