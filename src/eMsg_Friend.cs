/// <summary>
/// Sub kinds of eServerMain.Friend, as GMsgFriend sends them.
/// </summary>
public enum eMsg_Friend : byte
{
	AddFriend = 1,
	DelFriend = 2,
	SearchManData = 5,
	InviteBeFriend = 8, // S->C someone asks to be a friend
	ReplyBeFriend = 9,
	SendRegard = 13,
	GetRankPlayers = 55,
	GetPlayerMonsterData = 56,
	EntertainCode = 57,
	CheckEntertainCode = 58,
}
