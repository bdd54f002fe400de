/// <summary>
/// Names whether a level entry is opened, pre-opened or closed.
/// </summary>
public enum LevelItemStatus {
    Opened,
    PreOpened,
    Closed,
}
