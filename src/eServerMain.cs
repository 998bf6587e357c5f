/// <summary>
/// Main kind of a game-server message (first byte after the length). Each main kind has its own
/// sub-kind enum eMsg_<main>.
/// </summary>
public enum eServerMain : byte
{
	Common = 1, // login, character, player data
	Lobby = 2, // lobby presence and moves
	SoldierItem = 3, // soldiers and equipment
	Status = 4, // stamina and status pushes
	War = 5, // battle entry and rewards
	Store = 6, // diamond store
	Chat = 7,
	GiftBouns = 8, // gifts and bonuses
	Friend = 11,
	PVP = 13,
	Guild = 14,
	phone = 15, // phone shake
}
