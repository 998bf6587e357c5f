/// <summary>
/// Kind word of a player-data request and reply (1-10). A request of one of the first kinds is
/// answered by any number of data messages (the e*Data kinds, which only the server sends), then
/// by a last message of the requested kind, which finishes the request on the client.
/// </summary>
public enum ecCGetPlayerData : ushort
{
	eLogin = 1,             // all player data, then on to the lobby (sub 1)
	eStatus = 4,            // server time and status; sub 3 after a battle
	eAll = 8,               // all player data again, after a failed change
	eItem = 9,              // soldiers and weapons again
	eGift = 14,             // gifts for the award screen
	eDiamond = 15,          // diamonds after a purchase; sub 1 shows the success message
	eNoGift = 16,           // award screen without gifts
	eGuild = 21,            // the player's guild fields
	eFriendList = 22,       // friend list, from the refresh button
	eFriendData = 23,       // friend list, on opening it
	eDSPVPIsOpen = 24,      // whether cross-server PVP is open
	ePVPFriendTeam = 25,    // recommended PVP friend teams
	ePVPFriendInfo = 26,    // PVP friend info
	eGuildStoreBuy = 35,    // guild store buy counts

	eBaseData = 101,        // json<TBaseType> without ItemAy / EItemAy
	eItemData = 102,        // soldier slots
	eEItemData = 103,       // weapon slots
	eFriendListData = 104,  // friends
	eSysData = 105,         // server time and the other per-player values
	eGiftData = 106,        // gift list
	ePVPFriendData = 107,   // PVP friend teams
	eReset4Clock = 108,     // the 4 o'clock daily reset happened
	eReset12Clock = 109,    // the 12 o'clock daily reset happened
}
