/*
 * Declares the saved-game operations: opening a named save with automatic or manual conflict
 * handling, reading and committing its data, listing and deleting saves, and showing a selection
 * screen. Each call that takes a callback reports through it with a status first and the result
 * second; Delete takes no callback.
 */
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source,
            ConflictResolutionStrategy resolutionStrategy,
            System.Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Conflicts go to conflictCallback, whose IConflictResolver picks or merges a version,
        /// while completedCallback separately carries the final status and metadata.
        /// </summary>
        void OpenWithManualConflictResolution(string filename, DataSource source,
            bool prefetchDataOnConflict, ConflictCallback conflictCallback,
            Action<SavedGameRequestStatus, ISavedGameMetadata> completedCallback);

        void ReadBinaryData(ISavedGameMetadata metadata,
            Action<SavedGameRequestStatus, byte[]> completedCallback);

        void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames,
            bool showCreateSaveUI, bool showDeleteSaveUI,
            Action<SelectUIStatus, ISavedGameMetadata> callback);

        /// <summary>
        /// Takes the metadata of an open save together with a metadata update and the new bytes,
        /// and returns the updated metadata through the callback.
        /// </summary>
        void CommitUpdate(ISavedGameMetadata metadata,
            SavedGameMetadataUpdate updateForMetadata,
            byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void FetchAllSavedGames(DataSource source,
            Action<SavedGameRequestStatus, List<ISavedGameMetadata>> callback);

        void Delete(ISavedGameMetadata metadata);
    }
}
