/// <summary>
/// Bits of a soldier's Mark (TSaveItem.Mark) about strengthening. Bit 0 is the lock, bit 1 the
/// flash card.
/// </summary>
public enum StrengthMark
{
	/// <summary>The soldier has broken through; a sub with it passes the break-through on.</summary>
	Fixed = 2,
}
