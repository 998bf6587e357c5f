/// <summary>
/// Send-side names of the guild sub kinds; equal to eMsg_Guild.
/// </summary>
public enum eCharNetCmdType : byte
{
	eGUILD = 1,
	eGUIDBUILD = 2,
	eGUIDSTORE = 3,
}
