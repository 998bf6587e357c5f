using System.Linq;
using Xunit;

public class BattleTests
{
	const string A = GameRun.cAnchor;

	static string[] Join(params string[][] iParts) { return iParts.SelectMany(p => p).ToArray(); }

	// F1: a lone new player goes from the lobby into the first stage (his own leader as helper), wins it with a
	// drag on the board, sees the clear reward screen, and back in the lobby the guide leads him through the award
	// list (the tutorial's prize) and his main soldier's info and tools to the tool list for its weapon slot.
	[Fact]
	public void Tutorial_FirstStageThenTheGuideToTheTools()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play(Join(GameRun.ToLobby("stagefirst1", "Stage1"), new[] {
				"click " + A + "MainMenu_1/MainUi_Down/FightBtn", "wait 3", "click " + A + "MainWar/Frame/Frame", "wait 3",
				"click " + A + "SecondWar/Frame/Frame", "wait 5", "click " + A + "NewbieTeach/FullMask", "wait 3",
				"dump " + A + "SoldierHelp", "click " + A + "SoldierHelp/Frame/Frame", "wait 3", "click " + A + "WarConfirm/OkBtn", "wait 30",
				"click " + A + "NewbieTeach/FullMask", "wait 3", "click " + A + "NewbieTeach/FullMask", "wait 3",
				"drag " + A + "PuzzleUI(Clone)/Puzzle/ElementBtn5 -107 0", "wait 8", "dump " + A + "ClearReward", "wait 2",
				"dump " + A + "ClearReward", "wait 2", "dump " + A + "ClearReward", "wait 30", "dump " + A + "MainMenu_1/MainUi_Down",
				"click " + A + "InfoBox/SystemFrame/Button_2", "wait 2", "click " + A + "MainMenu_1/MainUi_Up/UpBtn/GiftBtn", "wait 5",
				"dump " + A + "Award", "click " + A + "Award/Frame/Frame", "wait 2", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 5",
				"click " + A + "InfoBox/SystemFrame/Button_2", "click " + A + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 5",
				"click " + A + "SoldierMenu/Frame/3_ToolBtn", "wait 5",
				"click " + A + "SoldierList/Frame/Grid/0001_0009_000_0000000001_000_Soldier", "wait 5",
				"click " + A + "SoldierInfo/Page_1/ToolBtn", "wait 5", "click " + A + "SoldierTool/Tool_1", "wait 5",
				"dump " + A + "ToolList/Word_Info_1", "dump " + A + "NewbieTeach",
			}));
			Assert.Contains("SoldierHelp/Frame/Frame/Word_PlayerName text=\"<color=#FFFF99>Stage1</color>\"", aScreen);
			Assert.Contains("Send005_001@9001", aRun.mErr);
			Assert.Contains("ClearReward/CoinFrame/Word_Coins text=\"Coins\"", aScreen);
			Assert.Contains("ClearReward/EXPFrame/Word_EXP_Num text=\"<color=#000000>16</color>\"", aScreen);
			Assert.Contains(A + "MainMenu_1/MainUi_Down/FightBtn", aScreen);
			Assert.Contains("Award/Frame/Frame/Word_PlayerName text=\"<color=#ffff99>Elite troop pack</color>\"", aScreen);
			Assert.Contains(A + "ToolList/Word_Info_1 label=", aScreen);
			Assert.Contains(A + "NewbieTeach/Finger", aScreen);
			Assert.DoesNotContain("Exception", aRun.mErr);
		}
	}

	// Entry: an unknown stage or one not reached yet is refused (3), too little energy too (2).
	[Fact]
	public void StageEntry_Checks()
	{
		GameServer.State aState = new GameServer.State();
		TBaseType aBase = aState.CreatePlayer(aState.GetAccount("entry1", "pw"), new TCreateRole { Name = "Entry1", PlayerKind = 2 }).mBase;
		GMark.Is(ref aBase.GameMark, 1, true);
		Assert.Equal(1, GameServer.SocketServer.CanEnter(aBase, 101, 1));
		Assert.Equal(3, GameServer.SocketServer.CanEnter(aBase, 102, 1));
		Assert.Equal(3, GameServer.SocketServer.CanEnter(aBase, 99999, 1));
		aBase.Energy = 4;
		Assert.Equal(2, GameServer.SocketServer.CanEnter(aBase, 101, 1));
	}

	// Reward: coins of each monster from its table row (the boss round's places are its group's monsters),
	// treasure coins where one dropped, the captured boss as a soldier, experience by energy, the next stage.
	[Fact]
	public void Reward_FromTheTables()
	{
		GameServer.State aState = new GameServer.State();
		GameServer.State.Player aPlayer = aState.CreatePlayer(aState.GetAccount("reward1", "pw"), new TCreateRole { Name = "Reward1", PlayerKind = 2 });
		GMsgWar.TWarData aData = new GMsgWar.TWarData { DataAy = new[] {
			new GMsgWar.TWarRound { DataAy = new[] { new GMsgWar.TWarMon { ID = 2, MK = 1 } } },
			new GMsgWar.TWarRound { DataAy = new[] { new GMsgWar.TWarMon { ID = 1001 }, new GMsgWar.TWarMon { ID = 1001, MK = 2 }, new GMsgWar.TWarMon { ID = 1001 } } } } };
		var aMoney = aPlayer.mBase.Money;
		TMissonResultSave aReward = GameServer.SocketServer.PayBattle(aPlayer, new GameServer.State.Battle { mWarID = 101, mEnergy = 5, mData = aData });
		// MMon 2: 10 + treasure 30; group 1001: 10 + 40 + 10
		Assert.Equal(100, aReward.MN);
		Assert.Equal(aMoney + 100, aPlayer.mBase.Money);
		Assert.Equal(50, aReward.EXP);
		Assert.Equal(1, aReward.ITAy[0].ID);
		Assert.Equal(1, aPlayer.mBase.ItemAy.Count(i => i.ID == 1));
		Assert.Equal(102, aPlayer.mBase.NFID);
	}
}
