/// <summary>
/// One diamond pack of the jewel store: the store's product id, the diamonds it gives, its price
/// as the store shows it, its name and its row number (1 up).
/// </summary>
public struct TJewelData
{
	public string ProductId;
	public int Count;
	public string Price;
	public string Name;
	public byte Kind;

	public TJewelData(string iProductId, int iCount, string iPrice, string iName, byte iKind)
	{
		ProductId = iProductId;
		Count = iCount;
		Price = iPrice;
		Name = iName;
		Kind = iKind;
	}
}
