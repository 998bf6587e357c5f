/// <summary>
/// Bits of the player's DayMark: which daily window holds the world boss instead of the timed
/// event.
/// </summary>
public enum LimitActivityMark
{
	/// <summary>The midday window (11:30 to 13:00) is the world boss.</summary>
	Boss = 0,
	/// <summary>The evening window (19:30 to 21:00) is the world boss.</summary>
	Boss2 = 1,
}
