namespace AnimationOrTween
{
	/// <summary>
	/// Direction the tween should play, if set to automatic.
	/// </summary>
	
	public enum Direction
	{
		/// <summary>
		/// The sign gives the direction: -1 is reverse, 1 is forward and 0 is toggle.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Enable or disable components at start
	/// </summary>

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	/// <summary>
	/// Enable or disable components during start or end
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// Uses the same -1, 0 and 1 signs as Direction.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}

	/// <summary>
	/// The trigger that will cause the tweening direction.
	/// </summary>
	
	public enum Trigger
	{
		/// <summary>
		/// Values are explicit because Unity stores enum fields as integers; renumbering would
		/// change the trigger in any saved field of this type.
		/// </summary>
		OnClick = 0,
		OnHover = 1,
		OnPress = 2,
		OnHoverTrue = 3,
		OnHoverFalse = 4,
		OnPressTrue = 5,
		OnPressFalse = 6,
		OnActivate = 7,
		OnActivateTrue = 8,
		OnActivateFalse = 9,
		OnDoubleClick = 10,
		OnSelect = 11,
		OnSelectTrue = 12,
		OnSelectFalse = 13,
	}
}
