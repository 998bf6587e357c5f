/// <summary>
/// Sub kinds of eServerMain.Guild; equal to eCharNetCmdType.
/// </summary>
public enum eMsg_Guild : byte
{
	Guild = 1,
	GuildBuild = 2,
	GuildStore = 3,
}
