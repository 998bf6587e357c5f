/// <summary>
/// Other name used for an ein_Guild kind; the value is the same kind.
/// </summary>
public enum eGuild_Msg : byte
{
	Donate = 21, // ein_Guild.GetGuildActivity
}
