namespace AnimationOrTween
{
	/// <summary>
	/// Disable condition that should be used when the animation finishes.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Disable the object if the reverse animation finishes playing.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Keep the animation active regardless of anything.
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Disable the game object once the animation gets to the end.
		/// </summary>

		DisableAfterForward = 1,
	}
}
