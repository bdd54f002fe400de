/// <summary>
/// Holds the leaderboard id as a single compile-time string constant.
/// </summary>
public static class GPGSIds {
    public const string leaderboard_leader_board = "YOUR_LEADERBOARD_ID";
}
