/// <summary>
/// Battle speed button chosen for PvE and for PvP fights (AllFightSpeed.xml).
/// </summary>
public struct AllFightSpeed
{
	public byte PvEFightSpeedIdx;
	public byte PvPFightSpeedIdx;
}
