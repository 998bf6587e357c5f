/// <summary>
/// Text ids of the chat channel marks.
/// </summary>
public enum eTUIText
{
	ChatChannelMark_System = 260400,
	ChatChannelMark_World = 260401,
	ChatChannelMark_Private = 260402
}
