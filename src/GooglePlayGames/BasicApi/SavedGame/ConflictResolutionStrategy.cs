/*
 * Named choices for settling a saved-game conflict, from a fixed rule to manual handling.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime,
        UseOriginal,
        UseUnmerged,
        UseManual,
        UseLastKnownGood,
        UseMostRecentlySaved
    }
}
