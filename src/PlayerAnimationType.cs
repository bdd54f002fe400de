/// <summary>
/// Names the player animations, including separate start and end reload steps.
/// </summary>
public enum PlayerAnimationType {
    Idle,
    Walk,
    Shoot,
    ReloadStart,
    ReloadEnd
}
