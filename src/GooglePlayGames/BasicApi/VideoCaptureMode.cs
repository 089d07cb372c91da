namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Possible capture mode of the Video capture.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Unknown is -1, so File is 0 and Stream is 1.
        /// </summary>
        Unknown = -1,
        File,
        Stream
    }
}
