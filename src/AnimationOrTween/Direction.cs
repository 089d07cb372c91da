namespace AnimationOrTween
{
	/// <summary>
	/// Direction that the animation will move in.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Values act as signs: Reverse -1, Toggle 0, Forward 1.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
