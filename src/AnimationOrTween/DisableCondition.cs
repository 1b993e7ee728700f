namespace AnimationOrTween
{
	/// <summary>
	/// Behavior on disable.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Animation will be disabled if it's playing in reverse.
		/// </summary>

		DisableAfterReverse = -1,

		/// <summary>
		/// Animation won't be disabled after playback
		/// </summary>

		DoNotDisable = 0,

		/// <summary>
		/// Animation will be disabled if playing in forward.
		/// </summary>

		DisableAfterForward = 1,
	}
}
