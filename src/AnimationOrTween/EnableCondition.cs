namespace AnimationOrTween
{
	/// <summary>
	/// Enable condition that should be used when the animation [re]starts.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Do nothing. The object will not be enabled or disabled.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// Enable the game object then start playing the animation.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// Do not check whether the game object has been disabled. Used internally by buttons.
		/// </summary>

		IgnoreDisabledState = 2,
	}
}
