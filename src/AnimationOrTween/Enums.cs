namespace AnimationOrTween
{
	/// <summary>
	/// What to do when the animation gets disabled.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The signs match Direction, so -1 goes with Reverse and 1 with Forward.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// In which direction to play the animation?
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		/// <summary>
		/// Zero is the only value that depends on the current state.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// What to do when the animation gets enabled.
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
