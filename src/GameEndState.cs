/// <summary>
/// Names the three ways a level can end: complete or failed.
/// </summary>
public enum GameEndState {
    LevelComplete,
    LevelFailDead,
    LevelFailTimeOut
}
