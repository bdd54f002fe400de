/*
 * Selects whether a leaderboard shows public or social scores.
 */
using UnityEngine;

namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }
}
