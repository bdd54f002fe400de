/*
 * Selects whether leaderboard results start at top scores or the player.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
}
