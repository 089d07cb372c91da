namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// A delegate that determines what should be done when a match is received, if
    /// a specific action was requested by the player.
    /// (E.g. launching the match UI).
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
