namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Enumeration that describes the possible statuses that may be
    /// reported during connector initialization.
    /// </summary>
    public enum InitializationStatus
    {
        /// <summary>
        /// The initialization completed sucessfully.
        /// </summary>
        Success,
        /// <summary>
        /// The connector has reported that a
        /// version update is issued by Nearby Connections Service.
        /// </summary>
        VersionUpdateRequired,
        /// <summary>
        /// Something in our infrastructure or configuration is wrong.
        /// </summary>
        InternalError
    }
}
