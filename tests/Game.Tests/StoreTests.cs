using System.Linq;
using Xunit;

// The store, its rewards and the stamina screen, reached from the lobby as a new player does.
public class StoreTests
{
	const string A = "UIRoot/Camera/Anchor/";
	const string Lobby = A + "MainMenu_1/";

	// Registers a game account, makes a character and closes the welcome pages: the player stands in the lobby.
	static readonly string[] sToLobby =
	{
		"wait 20",
		"click " + A + "LoginMenu_4/StartBtn", "wait 5",
		"click " + A + "IDSelect/MainFrame", "wait 5",
		"click " + A + "IDBind_2/Frame_1", "wait 5",
		"type " + A + "IDSet/InputWordID storeacct1",
		"type " + A + "IDSet/InputWordPW secret1",
		"type " + A + "IDSet/InputWordPW2 secret1",
		"click " + A + "IDSet/SetBtn", "wait 10",
		"click " + A + "SeverSelect/Frame_2", "wait 15",
		"click " + A + "NewbieTeach/FullMask", "wait 3",
		"type " + A + "PlayerName/InputWordName Shop1",
		"click " + A + "PlayerName/OkBtn", "wait 10",
		"click " + A + "NewbieTeach/FullMask", "wait 3",
		"click " + A + "NewbieTeach/FullMask", "wait 3",
		"click " + A + "SelectBtn/RoleBtn_1", "wait 5",
		"click " + A + "SortInfo/OkBtn", "wait 20",
		"click " + A + "Welcome/OkBtn", "wait 2",
		"click " + A + "Welcome/OkBtn", "wait 3",
	};

	static string Play(GameRun iRun, params string[] iCommands)
	{
		return iRun.Play(sToLobby.Concat(iCommands).ToArray());
	}

	// E1 + E5: the store lists its rows, the VIP progress and the badge of rewards to take (the level-1 bonus and
	// the server's two waiting gifts); its award row opens the award screen.
	[Fact]
	public void StoreMenu_ShowsRowsVIPAndRewardBadge_AndOpensTheAwards()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = Play(aRun, "click " + Lobby + "MainUi_Down/StoreBtn", "wait 8", "dump " + A + "Store",
				"click " + A + "Store/Frame/Frame_1", "wait 8", "dump " + A + "Award");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Store/Frame/Frame_1/Word_TitleName text=\"<color=#FFFF99>Awards</color>\"", aScreen);
			Assert.Contains("Store/Frame/Frame_1/Word_1 label=\"3\"", aScreen);
			Assert.Contains("Store/Frame/Frame_VIP/Word_Num text=\"<color=#000000>0/60</color>\"", aScreen);
			Assert.Contains("MyCard card top-up", aScreen);
			Assert.Contains("Award/Frame/Frame/Word_Num text=\"<color=#66FFFF>Progress:", aScreen);
		}
	}

	// E4: the MyCard packs row opens the pack list with its prices; nothing is bought there (the diamonds stay).
	[Fact]
	public void MyCardPacks_ListTheirPrices_AndNothingIsPaid()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = Play(aRun, "click " + Lobby + "MainUi_Down/StoreBtn", "wait 8",
				"click " + A + "Store/Frame/Frame_2", "wait 8", "dump " + A + "MyCardBuy", "dump " + Lobby + "MainUi_Up/UpFrame/Jewel");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Word_Prize text=\"Price $50\"", aScreen);
			Assert.Contains("Word_Prize text=\"Price $5000\"", aScreen);
			Assert.Contains("Jewel/Word_Jewel_Num label=\"10\"", aScreen);
			Assert.Equal(10u, aRun.mServer.mState.mPlayers[0].mBase.KeepData.Diamond);
		}
	}

	// E8 + E7: the stamina screen shows the bar, the refill price and today's refills; a full bar is not refilled
	// (no purchase is sent); its VIP button lists the VIP levels.
	[Fact]
	public void Stamina_AFullBarIsNotRefilled_AndTheVIPTableLists()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = Play(aRun, "click " + Lobby + "MainUi_Up/UpFrame/STA/STABtn", "wait 8", "dump " + A + "STAInfo",
				"click " + A + "STAInfo/BuyBtn", "wait 3", "click " + A + "STAInfo/VIPBtn", "wait 5", "dump " + A + "VipInfo");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("STAInfo/Word_Energy_Num text=\"<color=#66ff00>120/120</color>\"", aScreen);
			Assert.Contains("STAInfo/Word_Price_Num text=\"40\"", aScreen);
			Assert.Contains("STAInfo/Word_Count_Num text=\"1/1\"", aScreen);
			Assert.DoesNotContain("Send006_001", aRun.mErr);
			Assert.Contains("VIP_10/Word_Info label=\"VIP 10\"", aScreen);
		}
	}
}
