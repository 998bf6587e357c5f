/// <summary>
/// Second byte of an ecGuild.eGangData reply: which of the player's guild fields follows.
/// </summary>
public enum ecGangData : byte
{
	eGangID = 1,
	eApplyID = 2,
	eDelay = 3,
	eDayDiamond = 4,
}
