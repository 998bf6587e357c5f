/// <summary>
/// Player-data request kind used after a store purchase; the same kind as ecCGetPlayerData.eDiamond.
/// The sub kinds are in ALL_2.
/// </summary>
public enum PCmd : ushort
{
	ALL = 15,
}
