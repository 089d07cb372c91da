/*
 * Leaderboard time windows with fixed values, from Daily at 1 to AllTime at 3.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3
    }
}
