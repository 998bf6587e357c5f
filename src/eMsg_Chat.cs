/// <summary>
/// Sub kinds of eServerMain.Chat, as GMsgChat sends and logs them.
/// </summary>
public enum eMsg_Chat : byte
{
	Chat = 1,
	SystemBulletin = 3,
	ChatResult = 9,
}
