/// <summary>
/// Bits of an equipment item's Mark (TSaveEItem.Mark).
/// </summary>
public enum EItemMark
{
	/// <summary>The item is worn by a soldier (given as equipped, cleared when taken off).</summary>
	eTakeoff = 0,
	/// <summary>The item is a flash item; breaking it down gives the flash bonus.</summary>
	eFlashString = 1,
}
