/// <summary>
/// Names the sound clips for steps, shots, reloads, enemy reactions and pickups.
/// </summary>
public enum SoundName {
    Steps,
    Shoot_Mac10,
    Shoot_Ak47,
    Shoot_Fal,
    Reload_Mac10,
    Reload_Assault,
    Enemy_GetDamage_1,
    Enemy_GetDamage_2,
    Enemy_Death,
    Enemy_Steps,
    Pick_PowerUp
}
