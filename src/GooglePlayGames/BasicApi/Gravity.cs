namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Specifies (bit-wise) the placement for UI popups (e.g. achievement pop-up).
    /// </summary>
    public enum Gravity {
        /// <summary>
        /// Bit values that can be combined, e.g. TOP | CENTER_HORIZONTAL is 0x31.
        /// </summary>
        TOP = 0x30, 
        BOTTOM = 0x50, 
        LEFT = 0x3, 
        RIGHT = 0x5, 
        CENTER_HORIZONTAL = 0x1, 
    }
}
