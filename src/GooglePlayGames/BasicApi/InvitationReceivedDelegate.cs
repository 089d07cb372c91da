namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// A delegate that determines what should be done when an invitation is received,
    /// if the player requested that it be accepted automatically.
    /// </summary>
    public delegate void InvitationReceivedDelegate(GooglePlayGames.BasicApi.Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
