/// <summary>
/// Chat channels as the chat message (07_001) carries them in its channel byte. The player sends
/// World, Guild or Private (a private message also carries the target's name); a world message comes
/// back on the same channel, which the receiving code names Common. System, AreaOrMapBulletin, ErrMsg,
/// HotParty and ShowInTopBoard come only from the server.
/// </summary>
public enum eChatChannel
{
	Common = 1,
	World = 1,
	Guild = 2,
	Private = 3,
	System = 4,
	AreaOrMapBulletin = 5,
	ErrMsg = 6,
	HotParty = 7,
	ShowInTopBoard = 8
}
