/*
 * Delegate given a resolver plus the metadata and byte data of both conflicting saves.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged,
        byte[] unmergedData);
}
