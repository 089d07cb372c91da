namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Possible states of the Video capture overlay.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// Shown is 1, so Started is 2, Stopped 3 and Dismissed 4; 0 is unnamed.
        /// </summary>
        Unknown = -1,
        Shown = 1,
        Started,
        Stopped,
        Dismissed
    }
}
