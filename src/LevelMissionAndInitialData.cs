/*
 * Serializable settings bundles used by level data: missions with target amounts, coin rewards and
 * time, the player's starting armor and health, and enemy tuning values. The field initializers
 * serve as defaults for new inspector entries, and the fields marked hidden are kept out of the
 * inspector.
 */
using UnityEngine;

[System.Serializable]
public class LevelMission
{
    public MissionType MissionType;
    [HideInInspector] public int CurrentAmount;
    public int NeededAmount;
    public int CoinsReward;
    public bool IsCompleted;
    public float MissionTime;
}

[System.Serializable]
public class InitialPlayerData
{
    [HideInInspector] public Assets.Scripts.Controllers.WeaponData WeaponData;
    public int StartArmor;
    public int StartHealth = 100;
}

[System.Serializable]
public class InitialEnemyData
{
    public float EnemyBulletTraceTime = 0.3f;
    public float AimRadius = 3f;
    public float WalkSpeed = 2.5f;
    public float RunSpeed = 5f;
    public float DistanceHear = 10f;
    public float DistanceSee = 50f;
    public float DistanceShoot = 30f;
    public float ViewAngle = 45f;
    public float AimSpeed = 60f;
    public float AimHorizontalAngle = 5f;
    public float AimVerticalAngle = 8f;
    public float PlayerSearchTime = 1f;
    public float ReloadTime = 1f;
    public float RaycastDelay = 0.5f;
    public float TimeForHealthSlider = 3f;

    public int MinDamagePerShot = 1;
    public int MaxDamagePerShot = 5;
    public int LifePoints = 100;
    public int CoinsCost = 1;

}
