/// <summary>
/// A level of the guild upgrade table (SangoGemGuildUpgrade). For a guild level: the members it
/// holds, the activity and granary it needs; for a building level: the attack, hit points,
/// recovery and energy it adds.
/// </summary>
public struct TGuildUpgradeData
{
	public int LV;
	public byte MaxPeopleNumber;
	public int Active;
	public int Granary;
	public int Atk;
	public int Hp;
	public int Recovery;
	public int Energy;
}
