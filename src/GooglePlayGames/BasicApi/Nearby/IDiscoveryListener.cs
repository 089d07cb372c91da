namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// OnEndpointLost passes only the ID, so match it against the IDs received by OnEndpointFound.
    /// </summary>
    public interface IDiscoveryListener
    {
        /// <summary>
        /// Called when a remote device advertising nearby connectivity is found.
        /// </summary>
        /// <param name="discoveredEndpoint">The details about the nearby endpoint".</param>
        void OnEndpointFound(EndpointDetails discoveredEndpoint);

        /// <summary>
        /// Called when a remote device that was previously presented to the application
        /// via the onEndpointFound(EndpointDetails) method is no longer advertising.
        /// </summary>
        /// <param name="lostEndpointId">
        /// The Endpoint Identifier for the remote advertising device that is no longer
        /// advertising nearby connectivity.
        /// </param>
        void OnEndpointLost(string lostEndpointId);
    }
}
