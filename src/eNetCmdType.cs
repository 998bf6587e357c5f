/// <summary>
/// Send-side name of the guild main kind; equal to eServerMain.Guild.
/// </summary>
public enum eNetCmdType : byte
{
	eCHAR = 14,
}
