/// <summary>
/// Player-data request kind asking whether cross-server PVP is open; the same kind as
/// ecCGetPlayerData.eDSPVPIsOpen.
/// </summary>
public enum CDataEventId : ushort
{
	DSPVPIsOpen = 24,
}
