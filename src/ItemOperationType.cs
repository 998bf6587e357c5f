/// <summary>
/// Kind byte of an item-equip request (3-5).
/// </summary>
public enum ItemOperationType : byte
{
	eEquip = 1, // word soldier index, word weapon index
	eTakeOff = 2, // word soldier index, word slot 0-2
	eEquip2 = 3, // sub weapon slot
	eTakeOff2 = 4, // sub weapon slot
}
