/// <summary>
/// Where a material soldier can be won: the stages (war IDs) that drop it.
/// </summary>
public class TMaterialSourceData
{
	public int ID;
	public int[] WarID = new int[0];
}
