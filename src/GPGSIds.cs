/// <summary>
/// Constants that map to the IDs in the Android resource file. You
/// can either use these values directly, or you can get the
/// ANDROID_RES resource file and run it through the PostProcessor
/// to generate your own version of this file.
/// </summary>
public static class GPGSIds
{
    /// <summary>
    /// Leaderboard ID used for high scores.
    /// </summary>
    public const string leaderboard_high_score = "LEADERBOARD_HIGH_SCORE_ID";
}
