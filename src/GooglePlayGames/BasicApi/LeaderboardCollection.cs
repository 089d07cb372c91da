/*
 * Leaderboard collection choice with fixed values: Public is 1 and Social is 2.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2
    }
}
