namespace AnimationOrTween
{
	/// <summary>
	/// Tween direction.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and +1. Toggle is 0 and carries no direction of its own.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
