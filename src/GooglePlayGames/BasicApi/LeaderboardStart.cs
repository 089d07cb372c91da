/*
 * Where a leaderboard listing starts, with fixed values: TopScores is 1 and PlayerCentered is 2.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2
    }
}
