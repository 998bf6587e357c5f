using System;
using System.Linq;
using Xunit;

public class BattleTests
{
	const string A = GameRun.cAnchor;

	static string[] Join(params string[][] iParts) { return iParts.SelectMany(p => p).ToArray(); }

	// F1, the tutorial from the start to its end with its first soldier Liu Bei: stage 9001 is won in the guide's three
	// turns (a drag, the enemy tap and a drag, a drag) with the other player on the server as helper, the guide
	// equips the prize weapon, stage 9002 is won in its three turns (taps, taps, the leader's skill), then the power
	// up and the draw end the tutorial: the lobby shows its hidden buttons and its ground walks.
	[Fact]
	public void Tutorial_PlayedToItsEnd()
	{
		const string cBoard = "drag " + A + "PuzzleUI(Clone)/Puzzle/ElementBtn", cTap = "click " + A + "PuzzleUI(Clone)/Puzzle/ElementBtn";
		const string cMask = "click " + A + "NewbieTeach/FullMask", cOk = "click " + A + "InfoBox/SystemFrame/Button_2";
		const string cLeader = "SoldierList/Frame/Grid/0001_0005_000_0000000001_000_Soldier", cTeach = "NewbieTeach";
		using (GameRun aRun = new GameRun())
		using (Link aHelper = new Link(aRun, "linkHelper0000", "linkpass", "Helper"))
		using (LiveHost aLive = new LiveHost(aRun))
		{
			// once iSeen shows under iPath, the commands iThen
			string See(string iSeen, string iPath, params string[] iThen)
			{
				string aDump = aLive.Until(iSeen, A + iPath);
				Assert.Contains(iSeen, aDump);
				aLive.Run(iThen);
				return aDump;
			}
			// from the lobby into the stage the guide opens, with the first helper offered
			string ToStage(string iTalk)
			{
				aLive.Run("click " + A + "MainMenu_1/MainUi_Down/FightBtn");
				See("MainWar/Frame/Frame", "MainWar", "click " + A + "MainWar/Frame/Frame");
				See("SecondWar/Frame/Frame", "SecondWar", "click " + A + "SecondWar/Frame/Frame", "wait 2", iTalk);
				return See("SoldierHelp/Frame/Frame/Word_PlayerName", "SoldierHelp", "click " + A + "SoldierHelp/Frame/Frame", "wait 2", "click " + A + "WarConfirm/OkBtn");
			}
			// back in the lobby after a stage: the helper's friend offer declined, the guide's award taken
			void Award(params string[] iThen)
			{
				See("AddFriend/CancelBtn", "AddFriend", "click " + A + "AddFriend/CancelBtn", "wait 2", cOk, "wait 1", "click " + A + "MainMenu_1/MainUi_Up/UpBtn/GiftBtn");
				See("Award/Frame/Frame/Word_PlayerName", "Award", new[] { "click " + A + "Award/Frame/Frame", "wait 2", cOk, "wait 3" }.Concat(iThen).ToArray());
			}

			aLive.Run(GameRun.ToLobby("tutorial1", "Tutor", 3));
			string aHelp = ToStage(cMask);
			See("Your foes stand above", cTeach, "wait 1", cMask, "wait 1", cMask, "wait 1", cBoard + "5 -107 0");
			See("Your heroes strike", cTeach, "click Wall01/Enemy1", "wait 1", cBoard + "7 0 -107 -107 0");
			See("Clear more gems", cTeach, "wait 1", cMask, "wait 1", cBoard + "25 107 0 0 107 0 107 107 0");
			See("Word_EXP_Num text=\"<color=#000000>16", "ClearReward");
			Award(cOk, "click " + A + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 3", "click " + A + "SoldierMenu/Frame/3_ToolBtn");
			See(cLeader, "SoldierList/Frame/Grid", "wait 2", "click " + A + cLeader, "wait 2", "click " + A + "SoldierInfo/Page_1/ToolBtn", "wait 3",
				"click " + A + "SoldierTool/Tool_1", "wait 3", "click " + A + "ToolList/Frame/Tool0", "wait 2");
			string aTool = aLive.Run("dump " + A + "SoldierTool");
			ToStage("wait 1");
			See("Here you tap the gems", cTeach, "wait 1", cMask, "wait 1", cTap + "29", cTap + "28", cTap + "27", "wait 1", cMask, "wait 1", cTap + "20", cTap + "19", cTap + "18");
			See("Combos bring your leader", cTeach, "wait 1", cMask, "wait 1", cTap + "28", cTap + "25", cTap + "24");
			See("skill is ready", cTeach, "click " + A + "PuzzleUI(Clone)/Card/PetBtn0/SoldierFrame_1", "wait 1");
			string aSkill = aLive.Run("dump " + A + "InfoBox", cOk);
			See("Word_EXP_Num text=\"<color=#000000>30", "ClearReward");
			Award("click " + A + "Award/Frame/Frame", "wait 2", cOk);
			See("A new soldier has joined", cTeach, "click " + A + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 2", "click " + A + "SoldierMenu/Frame/3_ToolBtn");
			See(cLeader, "SoldierList/Frame/Grid", "wait 2", "click " + A + cLeader, "wait 2", "click " + A + "SoldierInfo/Page_1/MixBtn");
			See("Grid/0002_0005_000_0000000000_000_Soldier", "SoldierList/Frame/Grid", "wait 2", "click " + A + "SoldierList/Frame/Grid/0002_0005_000_0000000000_000_Soldier",
				"wait 1", "click " + A + "SoldierList/SoldierSell/OkBtn");
			See("Feed a soldier", cTeach, "wait 1", cMask, "wait 1", "click " + A + "PowerMix/MixBtn");
			See("Your soldier grew stronger", cTeach, "wait 1", cMask, "wait 1", "click " + A + "MainMenu_1/MainUi_Down/KachaBtn");
			See("Kacha/Frame/Frame_1", "Kacha", "click " + A + "Kacha/Frame/Frame_1");
			See("KachaLobby/DrawBtn", "KachaLobby", "click " + A + "KachaLobby/DrawBtn");
			See("KachaLobby/KachaOpen/Word", "KachaLobby", "click " + A + "KachaLobby/KachaOpen", "wait 1", "click " + A + "KachaLobby/BackBtn");
			See("MainUi_Title/BackBtn", "MainMenu_1/MainUi_Title", "click " + A + "MainMenu_1/MainUi_Title/BackBtn");
			See("UpBtn/GoFightBtn", "MainMenu_1/MainUi_Up/UpBtn");
			string aLobby = aLive.Run("dump " + A + cTeach, "touch 320 200", "wait 3");

			Assert.Contains("SoldierHelp/Frame/Frame/Word_PlayerName text=\"<color=#FFFF99>Helper</color>\"", aHelp);
			Assert.Contains("Send005_001@9001", aLive.Err);
			// the leader's attack 300 and the weapon's 150
			Assert.Contains(A + "SoldierTool/Tool_1/SoldierFrame_1/Soldier sprite=Equip_2416", aTool);
			Assert.Contains(A + "SoldierTool/Word_ATK_Num text=\"450\"", aTool);
			Assert.Contains("Send005_001@9002", aLive.Err);
			Assert.Contains(A + "InfoBox/SystemFrame/Main_Word text=\"<color=#FFFFFF>Thunder charge", aSkill);
			Assert.Contains("Rec001_075@1", aLive.Err);
			Assert.Contains("no active object at " + A + cTeach, aLobby);
			lock (aRun.mServer.mState)
			{
				GameServer.State.Player aPlayer = aRun.mServer.mState.mPlayers.First(p => p.mName == "Tutor");
				Assert.True(GMark.Is(aPlayer.mBase.GameMark, 1));
				Assert.True(aPlayer.mZ > 4f);
			}
			Assert.DoesNotContain("Exception", aLive.Err);
		}
	}

	// The tutorial's content as the server makes it: a new player's team is his first soldier and its four
	// companions, each wearing its weapon and marked for that weapon's kind, with a spare beside them; a guided stage
	// leaves nothing to chance: 9001 is its boss's group of three (the guide taps the second), 9002 the boss's map
	// monster, then its group; nothing drops. A normal stage is rolled.
	[Fact]
	public void Tutorial_TeamAndGuidedStages()
	{
		GameServer.State aState = new GameServer.State();
		TBaseType aBase = aState.CreatePlayer(aState.GetAccount("team1", "pw"), new TCreateRole { Name = "Team1", PlayerKind = 3 }).mBase;
		Assert.Equal(new[] { 5, 235, 235, 235, 235, 236 }, aBase.ItemAy.Where(x => x.ID != 0).Select(x => (int)x.ID).ToArray());
		Assert.Equal(new ushort[] { 1, 2, 3, 4, 5 }, aBase.TeamDataAy[0].DataAy);
		Assert.Equal(new[] { 3203, 2801, 2602, 3402 }, Enumerable.Range(1, 4).Select(i => (int)aBase.EItemAy[aBase.ItemAy[i].EquipAy[0] - 1].ID).ToArray());
		for (int i = 1; i <= 4; i++)
		{
			TSaveEItem aWeapon = aBase.EItemAy[aBase.ItemAy[i].EquipAy[0] - 1];
			Assert.True(GMark.Is(aWeapon.Mark, 0));
			Assert.True(GMark.Is(aBase.ItemAy[i].FWP, GameServer.State.Equip(aWeapon.ID).Value.AKind - 1));
		}
		Assert.Equal(0, aBase.ItemAy[5].EquipAy[0]);
		// the first prize's weapon waits unworn for the guide
		Assert.Equal(2416, aBase.EItemAy[0].ID);
		Assert.False(GMark.Is(aBase.EItemAy[0].Mark, 0));

		Func<int, string> aRoll = iWarID =>
		{
			TFileWarDataC aWar = GameServer.State.WarAy[iWarID];
			GMsgWar.TWarData aData = aState.RollStage(int.Parse(aWar.WAN), aWar.Boss, GameServer.State.IsGuided(iWarID));
			return string.Join("|", aData.DataAy.Select(r => string.Join(",", r.DataAy.Select(m => m.ID + ":" + m.MK))));
		};
		for (int i = 0; i < 3; i++)
		{
			Assert.Equal("1233:0,1233:0,1233:0", aRoll(9001));
			Assert.Equal("5:0|1028:0,1028:0,1028:0", aRoll(9002));
		}
		Assert.False(GameServer.State.IsGuided(101));
		Assert.True(Enumerable.Range(0, 20).Select(i => aRoll(101)).Distinct().Count() > 1);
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
