using System.Linq;
using Xunit;

// The draw jobs: the draw menu from the lobby, a draw in the draw room, the content list and the card packs.
public class KachaTests
{
	const string A = "UIRoot/Camera/Anchor/";

	// A new player in the lobby (the first role), then the lobby's draw button.
	static string[] Lobby(params string[] iThen)
	{
		return GameRun.ToLobby("kacha01", "Kacha", 1).Concat(new[] { "click " + A + "MainMenu_1/MainUi_Down/KachaBtn", "wait 10" }).Concat(iThen).ToArray();
	}

	[Fact]
	public void EdictDraw_GivesTheServersSoldier_ThenIsRefusedWithoutEdicts()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play(Lobby("dump " + A + "Kacha",
				"click " + A + "Kacha/Frame/Frame_1", "wait 15", "click " + A + "KachaLobby/DrawBtn", "wait 10", "dump " + A + "KachaLobby",
				"click " + A + "KachaLobby/KachaOpen", "wait 2", "click " + A + "KachaLobby/DrawBtn", "wait 5", "dump " + A + "InfoBox",
				"click " + A + "InfoBox/SystemFrame/Button_2", "wait 2", "click " + A + "KachaLobby/BackBtn", "wait 20", "dump " + A + "Kacha"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			// The menu counted the new player's edict; after the draw the badge is gone.
			Assert.Contains(A + "Kacha/Frame/Frame_1/Word_Num_2 label=\"1\"", aScreen);
			Assert.Contains(A + "KachaLobby/Word_Title text=\"Edict draw\"", aScreen);

			TBaseType aBase = aRun.mServer.mState.mPlayers.Single().mBase;
			Assert.Equal(0, aBase.Edicts);
			TSaveItem[] aSoldiers = aBase.ItemAy.Where(x => x.ID != 0).ToArray();
			// the new player's six and the one drawn
			Assert.Equal(7, aSoldiers.Length);
			string aName = new[] { "Cao Cao", "Liu Bei", "Sun Quan", "Lu Bu" }[new ushort[] { 1, 5, 9, 10028 }.ToList().IndexOf(aSoldiers[6].ID)];
			Assert.Contains(A + "KachaLobby/KachaOpen/Word text=\"<color=#000000>" + aName + "</color>\"", aScreen);

			// The second draw has nothing to pay with: refused, no soldier given.
			Assert.Contains("Rec006_002@2", aRun.mErr);
			Assert.Contains(A + "InfoBox/SystemFrame/Main_Word", aScreen);
			Assert.DoesNotContain(A + "Kacha/Frame/Frame_1/Word_Num_2", aScreen.Substring(aScreen.LastIndexOf(A + "Kacha\n")));
			Assert.Contains(A + "Kacha/Frame/Frame_1/Word_Num text=\"0/10\"", aScreen.Substring(aScreen.LastIndexOf(A + "Kacha\n")));
		}
	}

	[Fact]
	public void ContentList_AndCardPackDraw_PaidWithDiamonds()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play(Lobby("click " + A + "Kacha/Frame/Frame_2/DetailBtn", "wait 10", "dump " + A + "KachaList",
				"click " + A + "MainMenu_1/MainUi_Title/BackBtn", "wait 5", "click " + A + "MainMenu_1/MainUi_Title/RightBtn", "wait 10",
				"dump " + A + "CardPackage_2", "click " + A + "CardPackage_2/Frame/Frame/OkBtn", "wait 15",
				"click " + A + "KachaLobby/DrawBtn", "wait 10", "dump " + A + "KachaLobby"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			// Banner 1 lists its own column and the shared top columns, each soldier once.
			Assert.Equal(4, aScreen.Split('\n').Count(l => l.StartsWith(A + "KachaList/Frame/Frame/Soldier") && l.Split('/').Length == 7));
			Assert.Contains(A + "CardPackage_2/Frame/Frame/Word_TitleName text=\"<color=#FFFF99>Card pack 1</color>\"", aScreen);
			Assert.Contains(A + "KachaLobby/Word_Title text=\"Card pack 1\"", aScreen);
			Assert.Contains(A + "KachaLobby/KachaOpen/Word", aScreen);

			TBaseType aBase = aRun.mServer.mState.mPlayers.Single().mBase;
			Assert.Equal(10u - GameServer.State.DiamondPrice, aBase.KeepData.Diamond);
			Assert.Equal(7, aBase.ItemAy.Count(x => x.ID != 0));
		}
	}
}
