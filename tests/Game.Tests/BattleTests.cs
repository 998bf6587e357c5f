using System.Linq;
using Xunit;

public class BattleTests
{
	const string A = GameRun.cAnchor;

	static string[] Join(params string[][] iParts) { return iParts.SelectMany(p => p).ToArray(); }

	// F1: a lone new player goes from the lobby into the first stage (his own leader as helper), wins it with a
	// drag on the board, sees the clear reward screen, and back in the lobby the guide leads him through the award
	// list (the tutorial's prize) and his main soldier's info and tools to the prize's weapon, which it equips,
	// then to the second stage.
	[Fact]
	public void Tutorial_FirstStageThenTheGuideEquipsThePrizeWeapon()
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
				"click " + A + "ToolList/Frame/Tool0", "wait 5", "dump " + A + "SoldierTool",
				"click " + A + "MainMenu_1/MainUi_Down/FightBtn", "wait 5", "click " + A + "MainWar/Frame/Frame", "wait 3",
				"click " + A + "SecondWar/Frame/Frame", "wait 5", "click " + A + "SoldierHelp/Frame/Frame", "wait 3",
				"click " + A + "WarConfirm/OkBtn", "wait 20",
			}));
			Assert.Contains("SoldierHelp/Frame/Frame/Word_PlayerName text=\"<color=#FFFF99>Stage1</color>\"", aScreen);
			Assert.Contains("Send005_001@9001", aRun.mErr);
			Assert.Contains("ClearReward/CoinFrame/Word_Coins text=\"Coins\"", aScreen);
			Assert.Contains("ClearReward/EXPFrame/Word_EXP_Num text=\"<color=#000000>16</color>\"", aScreen);
			Assert.Contains(A + "MainMenu_1/MainUi_Down/FightBtn", aScreen);
			Assert.Contains("Award/Frame/Frame/Word_PlayerName text=\"<color=#ffff99>Elite troop pack</color>\"", aScreen);
			// the leader's attack 300 and the weapon's 150
			Assert.Contains(A + "SoldierTool/Tool_1/SoldierFrame_1/Soldier sprite=Equip_2419", aScreen);
			Assert.Contains(A + "SoldierTool/Word_ATK_Num text=\"450\"", aScreen);
			Assert.Contains("Send005_001@9002", aRun.mErr);
			Assert.DoesNotContain("Exception", aRun.mErr);
		}
	}

	// F1 with a second player on the server: the helper list offers that player (his name, his leader), and the
	// first stage is won with him.
	[Fact]
	public void Tutorial_AnotherPlayerIsOfferedAsHelper()
	{
		using (GameRun aRun = new GameRun())
		using (Link aHelper = new Link(aRun, "linkHelper0000", "linkpass", "Helper"))
		{
			string aScreen = aRun.Play(Join(GameRun.ToLobby("stagehelp1", "Help1"), new[] {
				"click " + A + "MainMenu_1/MainUi_Down/FightBtn", "wait 3", "click " + A + "MainWar/Frame/Frame", "wait 3",
				"click " + A + "SecondWar/Frame/Frame", "wait 5", "click " + A + "NewbieTeach/FullMask", "wait 3",
				"dump " + A + "SoldierHelp", "click " + A + "SoldierHelp/Frame/Frame", "wait 3", "click " + A + "WarConfirm/OkBtn", "wait 30",
				"dump " + A + "PuzzleUI(Clone)/Card", "click " + A + "NewbieTeach/FullMask", "wait 3", "click " + A + "NewbieTeach/FullMask", "wait 3",
				"drag " + A + "PuzzleUI(Clone)/Puzzle/ElementBtn5 -107 0", "wait 8", "dump " + A + "ClearReward",
			}));
			Assert.Contains("SoldierHelp/Frame/Frame/Word_PlayerName text=\"<color=#FFFF99>Helper</color>\"", aScreen);
			Assert.Contains("PuzzleUI(Clone)/Card/PetBtn5/SoldierFrame_1/Soldier sprite=Soldier_1", aScreen);
			Assert.Contains("ClearReward/CoinFrame/Word_Coins", aScreen);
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

	// Lubu route: its progress is the furthest of its stages won; a stage won again does not take it back.
	[Fact]
	public void LubuProgress_IsTheFurthestStageWon()
	{
		GameServer.State aState = new GameServer.State();
		GameServer.State.Player aPlayer = aState.CreatePlayer(aState.GetAccount("lubu2", "pw"), new TCreateRole { Name = "Lubu2", PlayerKind = 2 });
		GMsgWar.TWarData aData = new GMsgWar.TWarData { DataAy = new GMsgWar.TWarRound[0] };
		foreach (int aWarID in new[] { 50001, 50002, 50001 })
			GameServer.SocketServer.PayBattle(aPlayer, new GameServer.State.Battle { mWarID = aWarID, mEnergy = 5, mData = aData });
		Assert.Equal(50002, aPlayer.mBase.RubuMID);
		Assert.Equal(101, aPlayer.mBase.NFID);
	}
}
