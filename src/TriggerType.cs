/// <summary>
/// Names what a trigger reacts to: enemy, flag, protection or capture.
/// </summary>
public enum TriggerType {
	Enemy,
	Flag,
	Protection,
	Capture
}
