namespace GooglePlayGames.BasicApi.Nearby
{
    /// <summary>
    /// Interface to describe the overridable methods to handle
    /// nearby connection messages from remote endpoints.
    /// </summary>
    public interface IMessageListener
    {
        /// <summary>
        /// Called when a message is received from the remote endpoint.
        /// </summary>
        /// <param name="remoteEndpointId">The identifying token of the remote
        /// endpoint the message was received from.</param>
        /// <param name="data">The data payload of the message being received.
        /// The maximum payload size is currently 1KB.</param>
        /// <param name="isReliableMessage">If set to <c>true</c> the message is
        /// reliable, see IMessageListener.IsReliableMessage).</param>
        void OnMessageReceived(string remoteEndpointId, byte[] data,
            bool isReliableMessage);

        /// <summary>
        /// Called when the remote endpoint is disconnected.
        /// </summary>
        /// <param name="remoteEndpointId">The identifying token of the remote
        /// endpoint that has been disconnected.</param>
        void OnRemoteEndpointDisconnected(string remoteEndpointId);
    }
}
