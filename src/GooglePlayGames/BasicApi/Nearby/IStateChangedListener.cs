namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// The connector's readiness arrives through the isInitialized flag.
    /// </summary>
    public interface IStateChangedListener
    {
        /// <summary>
        /// Called when the connector is initialized and ready to receive
        /// commands from the API.
        /// </summary>
        void OnStateChanged(bool isInitialized);
    }
}
