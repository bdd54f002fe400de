/// <summary>
/// Names the ways an enemy can patrol or enter play.
/// </summary>
public enum EnemyPatrolType {
	Camper,
	Waiter,
	Crazy,
    Trigger,
    Wave
}
