/*
 * Settles a saved-game conflict either by choosing one metadata outright or by supplying chosen
 * metadata with an update and new data.
 */
namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
        void ResolveConflict(ISavedGameMetadata chosenMetadata,
            SavedGameMetadataUpdate metadataUpdate, byte[] updatedData);
    }
}
