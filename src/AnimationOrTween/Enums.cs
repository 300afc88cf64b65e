/*
 * Enums for a play direction and for enable or disable choices; DisableCondition's -1 and 1 match
 * Direction's Reverse and Forward.
 */
namespace AnimationOrTween
{
	public enum Direction
	{
		Reverse	= -1,
		Toggle	= 0,
		Forward	= 1,
	}

	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}

	public enum DisableCondition
	{
		DisableAfterReverse	= -1,
		DoNotDisable		= 0,
		DisableAfterForward	= 1,
	}
}
