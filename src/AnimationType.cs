/// <summary>
/// Names the animation states a character can play, idle through dead.
/// </summary>
public enum AnimationType {
    Idle,
    Run,
    Walk,
    Shoot,
    Aim,
    Dead,
    DamageHit,
}
