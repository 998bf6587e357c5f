using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class StageTests
{
	const string A = GameRun.cAnchor;
	const string cBoard = "drag " + A + "PuzzleUI(Clone)/Puzzle/ElementBtn0 ";
	// A finger over the whole board, row by row or column by column: the board is shuffled each time.
	static readonly string[] cSnakes = { cBoard + "535 0 0 -107 -535 0 0 -107 535 0 0 -107 -535 0 0 -107 535 0",
		cBoard + "0 -428 107 0 0 428 107 0 0 -428 107 0 0 428 107 0 0 -428 107 0 0 428" };
	static readonly string[] cToStage101 = { "click " + A + "MainMenu_1/MainUi_Down/FightBtn", "wait 3", "click " + A + "WarKind/NormalBtn", "wait 3",
		"click " + A + "MainWar/Frame/Frame", "wait 3", "click " + A + "SecondWar/Frame/Frame", "wait 5" };
	internal static readonly string[] cConfirm = { "click " + A + "SoldierHelp/Frame/Frame", "wait 3", "click " + A + "WarConfirm/OkBtn", "wait 30",
		"click " + A + "PuzzleUI(Clone)/AutoFight(Clone)/FightBtn_2", "wait 3" };

	// Drags on the board until the battle is over; returns every look at the reward screen.
	internal static string PlayToEnd(LiveHost iLive)
	{
		string aReward = "";
		for (int i = 0; i < 200; i++)
		{
			string aScreen = iLive.Run(cSnakes[i % 2], "wait 2", "dump " + A + "ClearReward");
			if (aScreen.Contains(A + "ClearReward/")) aReward += aScreen;
			else if (aReward != "" || aScreen.Contains(A + "MainMenu_1")) break;
		}
		return aReward;
	}

	// The player named iName, once the server has made it, is past the tutorial (GameMark bit 1), with
	// two wood soldiers beside his fire leader, and the evaluate gift taken.
	internal static Task PastTutorial(GameRun iRun, string iName, Action<GameServer.State.Player> iMore = null)
	{
		return iRun.OnPlayer(iName, (s, p) =>
		{
			GMark.Is(ref p.mBase.GameMark, 1, true);
			int aWood1 = GameServer.State.AddSoldier(p.mBase, 1, 1), aWood2 = GameServer.State.AddSoldier(p.mBase, 5, 1);
			p.mBase.TeamDataAy[0].DataAy = new ushort[] { 1, (ushort)(aWood1 + 1), (ushort)(aWood2 + 1), 0, 0 };
			p.mBase.LeadPower = 100;
			GMark.Is(ref p.mBase.KeepData.EverMark, 3, true);
			if (iMore != null) iMore(p);
		});
	}

	static GameServer.State.Player Player(GameRun iRun, string iName)
	{
		lock (iRun.mServer.mState) return iRun.mServer.mState.mPlayers.First(p => p.mName == iName);
	}

	// F1: past the tutorial, stage 101 is won with drags on the board; the reward screen shows the coins,
	// experience the server paid, and the won tools reach the client's tool list.
	[Fact]
	public void NormalStage_WonWithDrags_RewardAsPaid()
	{
		using (GameRun aRun = new GameRun())
		using (LiveHost aLive = new LiveHost(aRun))
		{
			PastTutorial(aRun, "Stage2");
			aLive.Run(GameRun.ToLobby("stagewin1", "Stage2"));
			GameServer.State.Player aPlayer = Player(aRun, "Stage2");
			TBaseType aBefore;
			lock (aRun.mServer.mState) aBefore = aPlayer.mBase;
			int aTools = aBefore.EItemAy.Count(x => x.ID != 0);
			aLive.Run(cToStage101.Concat(cConfirm).ToArray());
			string aReward = PlayToEnd(aLive);
			string aLobby = aLive.Run("wait 3", "dump " + A + "MainMenu_1/MainUi_Down");
			lock (aRun.mServer.mState)
			{
				Assert.Contains(A + "ClearReward/CoinFrame/Word_Coins_Num text=\"<color=#000000>" + (aPlayer.mBase.Money - aBefore.Money) + "</color>\"", aReward);
				Assert.Contains(A + "ClearReward/EXPFrame/Word_EXP_Num text=\"<color=#000000>50</color>\"", aReward);
				Assert.Equal(aBefore.EXP + 50, aPlayer.mBase.EXP);
				Assert.Equal(aBefore.Energy - 5, aPlayer.mBase.Energy);
				Assert.Equal(102, aPlayer.mBase.NFID);
				if (aPlayer.mBase.EItemAy.Count(x => x.ID != 0) > aTools) Assert.Contains("Rec001_010@103_3", aLive.Err);
			}
			Assert.Contains(A + "MainMenu_1/MainUi_Down/FightBtn", aLobby);
			Assert.DoesNotContain("Exception", aLive.Err);
		}
	}

	// F1: a stage left from the board's menu goes back to the lobby with its stamina spent and nothing paid;
	// with the stamina gone, the next entry is refused with the stamina text.
	[Fact]
	public void NormalStage_Retreat_ThenNoStamina()
	{
		using (GameRun aRun = new GameRun())
		{
			PastTutorial(aRun, "Stage3", p => p.mBase.Energy = 5);
			string aScreen = aRun.Play(GameRun.ToLobby("stageback1", "Stage3").Concat(cToStage101).Concat(cConfirm).Concat(new[] {
				"click " + A + "PuzzleUI(Clone)/Menu", "wait 1", "dump " + A + "PauseGame", "click " + A + "PauseGame/GiveUpBtn", "wait 1",
				"dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 20", "dump " + A + "MainMenu_1/MainUi_Down",
			}).Concat(cToStage101).Concat(new[] { "dump " + A + "InfoBox" }).ToArray());
			GameServer.State.Player aPlayer = Player(aRun, "Stage3");
			lock (aRun.mServer.mState)
			{
				Assert.Equal(0, aPlayer.mBase.Energy);
				Assert.True(aRun.mServer.mState.mBattles.ContainsKey(aPlayer.mBase.ManID));
				Assert.Equal(101, aPlayer.mBase.NFID);
			}
			Assert.Contains("Leave this battle?", aScreen);
			Assert.Contains(A + "PauseGame/GiveUpBtn/Word text=\"Give up\"", aScreen);
			Assert.Contains(A + "MainMenu_1/MainUi_Down/FightBtn", aScreen);
			Assert.Contains("Not enough stamina to enter", aScreen);
			Assert.DoesNotContain("Exception", aRun.mErr);
		}
	}

	// Tool drops: an enemy that dropped its treasure gives the tool its table row names (map monster 4:
	// tool 2001) after the new player's weapons; the same enemy without the treasure gives none.
	[Fact]
	public void Reward_TreasureGivesTheRowsTool()
	{
		GameServer.State aState = new GameServer.State();
		GameServer.State.Player aPlayer = aState.CreatePlayer(aState.GetAccount("tool1", "pw"), new TCreateRole { Name = "Tool1", PlayerKind = 2 });
		GMsgWar.TWarData aData = new GMsgWar.TWarData { DataAy = new[] { new GMsgWar.TWarRound { DataAy = new[] {
			new GMsgWar.TWarMon { ID = 4, MK = 1 }, new GMsgWar.TWarMon { ID = 4 } } } } };
		int[] aBefore = aPlayer.mBase.EItemAy.Where(x => x.ID != 0).Select(x => (int)x.ID).ToArray();
		GameServer.SocketServer.PayBattle(aPlayer, new GameServer.State.Battle { mWarID = 101, mEnergy = 5, mData = aData });
		Assert.Equal(aBefore.Append(2001), aPlayer.mBase.EItemAy.Where(x => x.ID != 0).Select(x => (int)x.ID).ToArray());
	}
}
