namespace AnimationOrTween
{
	/// <summary>
	/// What to do if the tweened object is disabled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// Nothing happens if the tweened object (or parent) is disabled.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// The tweened object (and parent) will be enabled if it was disabled.
		/// If the tweo is not told to play in reverse mode, the object's state will be reset.
		/// </summary>

		EnableThenPlay = 1,

		/// <summary>
		/// The tween will play even if the tweened object (or parent) is disabled.
		/// Kind of dangerous giving the tween's ability to modify the object's state.
		/// </summary>

		IgnoreDisabledState = 2,
	}
}
