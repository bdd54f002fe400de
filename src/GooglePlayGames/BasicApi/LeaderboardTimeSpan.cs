/*
 * Selects the leaderboard period: daily, weekly or all time, from one.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
