using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

// Arena jobs: PVP, cross-server PVP, world boss, war prizes, siege and Lubu war, each from its lobby button.
public class PVPTests
{
	const string A = GameRun.cAnchor;

	static string[] Join(params string[][] iParts) { return iParts.SelectMany(p => p).ToArray(); }

	// As soon as the character named iName exists on the server: level iLV, the tutorial done, and iMore.
	static Task Grow(GameRun iRun, string iName, ushort iLV, Action<GameServer.State, GameServer.State.Player> iMore = null)
	{
		return iRun.OnPlayer(iName, (s, p) =>
		{
			p.mBase.LV = iLV;
			GMark.Is(ref p.mBase.GameMark, 1, true);
			p.mBase.KeepData.Diamond = 500;
			if (iMore != null) iMore(s, p);
		});
	}

	// Another player on the server with a lead soldier of level iSoldierLV, on the PVP ladders.
	static GameServer.State.Player Rival(GameServer.State iState, string iName, ushort iSoldierLV)
	{
		lock (iState)
		{
			GameServer.State.Player aRival = iState.CreatePlayer(iState.GetAccount(iName, iName), new TCreateRole { Name = iName, PlayerKind = 1 });
			aRival.mBase.LV = 40;
			aRival.mBase.ItemAy[0].Lv = iSoldierLV;
			aRival.mBase.PvPTeamIDX = 0;
			iState.mPVP.Rank(aRival.mBase.ManID);
			iState.mCrossPVP.Rank(aRival.mBase.ManID);
			return aRival;
		}
	}

	[Fact]
	public void PVP_BeatsTheRivalAbove_WaitsOutTheCooldown_ThenPractises()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State aState = aRun.mServer.mState;
			GameServer.State.Player aFirst = Rival(aState, "Top", 1);
			Rival(aState, "Next", 1);
			Grow(aRun, "Duel1", 20, (s, p) => p.mBase.ItemAy[0].Lv = 10);
			string aScreen = aRun.Play(Join(GameRun.ToLobby("pvpduel1", "Duel1"), new[] {
				"click " + A + "MainMenu_1/MainUi_Up/UpBtn/PVPBtn", "wait 8", "dump " + A + "PVP_5",
				"click " + A + "PVP_5/PlayerChoose/Frame/PVPBtn", "wait 8", "dump " + A + "InfoBox",
				"click " + A + "PVP_5/PlayerChoose/Frame/PVPBtn", "wait 3", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_1", "wait 1",
				"click " + A + "PVP_5/PlayerChoose/Frame/PVPBtn_2#2", "wait 90", "dump " + A + "PVP_5/Info" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			// The practice battle (its teams came, 5/6) played itself out on the board to the win the server sent,
			// and the PVP screen came back with its data asked again.
			int aPractice = aRun.mErr.LastIndexOf("Rec005_006@1");
			Assert.True(aPractice > aRun.mErr.IndexOf("Rec005_006@1"));
			Assert.True(aRun.mErr.IndexOf("Client Result:Success", aPractice) > 0);
			Assert.True(aRun.mErr.IndexOf("Rec_PVP_Msg", aRun.mErr.IndexOf("Client Result:Success", aPractice)) > 0);
			Assert.Contains("Info/Word_Rank_Num text=\"My rank:\\n1\"", aScreen);
			Assert.Contains("PlayerChoose/Frame/Word_Name text=\"Top\"", aScreen);
			Assert.Contains("PlayerChoose/Frame/Word_Name#2 text=\"Next\"", aScreen);
			Assert.Contains("Info/Word_Rank_Num text=\"My rank:\\n3\"", aScreen);
			// A second challenge waits for the cooldown the first one started: diamonds may skip it.
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Skip the cooldown for 3", aScreen);
			// The win took the first place; the rival moved down.
			Assert.Equal(1, aState.mPVP.Rank(aState.mPlayers.Single(p => p.mName == "Duel1").mBase.ManID));
			Assert.Equal(2, aState.mPVP.Rank(aFirst.mBase.ManID));
		}
	}

	// The online gifts are done, so the activity button offers the evaluate gift; the server clock is at iTime of
	// 2 January (an even day: the world boss comes at midday).
	static void GiftsDone(GameServer.State iState, GameServer.State.Player iPlayer, TimeSpan iTime)
	{
		iState.Online(iPlayer).mStep = GameServer.State.OnlineSteps + 1;
		iPlayer.mBase.KeepData.LoginGiftMark = 0;
		iState.mClockShift = new DateTime(2026, 1, 2).Add(iTime) - DateTime.Now;
	}

	// Taking the evaluate gift from the activity button (EverMark bit 3), then closing the panel.
	static readonly string[] sEvaluate = { "click " + A + "MainMenu_1/MainUi_Up/UpBtn/GiftBtn2", "wait 5", "dump " + A + "InfoBox",
		"click " + A + "InfoBox/SystemFrame/Button_2", "wait 1", "click " + A + "NoviceTeach/CloseBtn", "wait 3" };

	[Fact]
	public void CrossServerPVP_OpensInItsWindow_AfterTheEvaluateGift()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State aState = aRun.mServer.mState;
			Rival(aState, "Far1", 1);
			Rival(aState, "Far2", 1);
			Grow(aRun, "Cross1", 30, (s, p) => { p.mBase.PvPTeamIDX = 1; p.mBase.ItemAy[0].Lv = 10; p.mBase.DSPVP.CHN = 4; GiftsDone(s, p, new TimeSpan(21, 25, 0)); });
			string aScreen = aRun.Play(Join(GameRun.ToLobby("pvpcross1", "Cross1"), sEvaluate, new[] {
				"dump " + A + "MainMenu_1/MainUi_Up/UpBtn",
				"click " + A + "MainMenu_1/MainUi_Up/UpBtn/PVPBtn2", "wait 5", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"click " + A + "MainMenu_1/MainUi_Up/UpBtn/PVPBtn2", "wait 8", "dump " + A + "CrossServerPVP",
				"click " + A + "CrossServerPVP/PlayerChoose/Frame/PVPBtn", "wait 8", "dump " + A + "CrossServerPVP",
				"click " + A + "CrossServerPVP/PlayerChoose/Frame/PVPBtn", "wait 3", "dump " + A + "InfoBox" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			GameServer.State.Player aPlayer = aState.mPlayers.Single(p => p.mName == "Cross1");
			Assert.True(GMark.Is(aPlayer.mBase.KeepData.EverMark, 3));
			// The first tap asks for the own rank and the day's rule; the second opens the fights with the two rivals.
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Your cross-server rank: 3", aScreen);
			Assert.Contains("PlayerChoose/Frame/Word_Name#2 text=\"Far2(Server:1)\"", aScreen);
			// The win over the first took its place; the last challenge of the day is used.
			Assert.Equal(1, aState.mCrossPVP.Rank(aPlayer.mBase.ManID));
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Buy a challenge for", aScreen);
		}
	}

	[Fact]
	public void WorldBoss_IsFoughtInItsWindow_ThenWaitsOutTheCooldown()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State aState = aRun.mServer.mState;
			Grow(aRun, "Boss1", 20, (s, p) => GiftsDone(s, p, new TimeSpan(12, 40, 0)));
			string aScreen = aRun.Play(Join(GameRun.ToLobby("pvpboss1", "Boss1"), sEvaluate, new[] {
				"dump " + A + "MainMenu_1/MainUi_Up/UpBtn",
				"click " + A + "MainMenu_1/MainUi_Up/UpBtn/EventBtn", "wait 10", "dump " + A + "BossAttack_2",
				"click " + A + "BossAttack_2/BCBtn", "wait 5", "dump " + A + "BossAttack_2",
				"click " + A + "BossAttack_2/BCBtn", "wait 3", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_1", "wait 1",
				"click " + A + "BossAttack_2/BtnReplay", "wait 30", "click " + A + "PuzzleUI(Clone)/Skip", "wait 15", "dump " + A + "BossAttack_2/Blood",
				"click " + A + "BossAttack_2/BtnReplay", "wait 30", "click " + A + "PuzzleUI(Clone)/Skip", "wait 15", "dump " + A + "BossAttack_2/Blood" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			// The boss button shows in the midday window once the evaluate gift is taken; one hit ranks the player.
			Assert.Contains("MainUi_Up/UpBtn/EventBtn", aScreen);
			Assert.Contains("Rank/Word_Rank text=\"1. <color=#66FF00>Boss1</color> <color=#FF0000>100</color>", aScreen);
			Assert.Equal(GameServer.State.BossMaxHp - 100, aState.mBossHp);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Skip the cooldown with", aScreen);
			// The replay plays the player's team against the boss on the board (5/6, 5/7 from the boss's state), round
			// by round; skipped, the boss screen is back with the server's hit points.
			int aReplay = aRun.mErr.IndexOf("Rec005_007@99900/100000");
			Assert.True(aReplay > 0);
			Assert.Contains("BossHp:", aRun.mErr.Substring(aReplay));
			// Twice in a row.
			Assert.Equal(2, aScreen.Substring(aScreen.LastIndexOf("Skip the cooldown with")).Split("BossAttack_2/Blood/Word_Num text=\"99.90%\"").Length - 1);
		}
	}

	[Fact]
	public void PVPAward_IsTakenFromTheLobbyButton()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State aState = aRun.mServer.mState;
			Rival(aState, "Top3", 1);
			Rival(aState, "Next3", 1);
			// Third on the ladder when the day's ranks are counted.
			Grow(aRun, "Award1", 20, (s, p) => s.mPVP.Rank(p.mBase.ManID));
			string aScreen = aRun.Play(Join(GameRun.ToLobby("pvpaward1", "Award1"), new[] {
				"click " + A + "MainMenu_1/MainUi_Up/UpBtn/PVPBtn", "wait 8", "click " + A + "PVP_5/MainUi_Title/BackBtn", "wait 3",
				"dump " + A + "MainMenu_1/MainUi_Up/UpBtn/PVPBtn",
				"click " + A + "MainMenu_1/MainUi_Up/UpBtn/PVPBtn", "wait 5", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"dump " + A + "MainMenu_1/MainUi_Up/UpBtn/PVPBtn" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			GameServer.State.Player aPlayer = aState.mPlayers.Single(p => p.mName == "Award1");
			// The button showed the award; the second tap took the third rank's row.
			Assert.Contains("sprite=BtnIconPic_0001", aScreen);
			Assert.Contains("Rec008_003@1", aRun.mErr);
			Assert.Equal(240u, aPlayer.mBase.Reputation);
			Assert.Contains("sprite=BtnIconPic_0005", aScreen.Substring(aScreen.LastIndexOf("UpBtn/PVPBtn")));
		}
	}

	[Fact]
	public void WarPrize_OpensABox_ThenResetsOnceADay()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State aState = aRun.mServer.mState;
			// Five boxes of the first castle waiting; VIP 2 allows two resets a day, one is used.
			Grow(aRun, "Prize1", 12, (s, p) => { p.mBase.NPID2 = 40005; p.mBase.PushMapTBoxMark[0] = 0x1E; p.mBase.KeepData.AddDia = 500; p.mBase.KeepData.VIP = 2; p.mBase.RFCTN = 1; });
			string aScreen = aRun.Play(Join(GameRun.ToLobby("pvpprize1", "Prize1"), new[] {
				"click " + A + "MainMenu_1/MainUi_Up/UpFrame/Coin", "wait 8", "dump " + A + "WarPrize",
				"click " + A + "WarPrize/Frame/Frame", "wait 5", "dump " + A + "WarPrizeDetail",
				"click " + A + "WarPrizeDetail/BoxBtn_2", "wait 5", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"click " + A + "MainMenu_1/MainUi_Title/RightBtn", "wait 2", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 5",
				"click " + A + "MainMenu_1/MainUi_Title/RightBtn", "wait 2", "dump " + A + "InfoBox" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			GameServer.State.Player aPlayer = aState.mPlayers.Single(p => p.mName == "Prize1");
			Assert.Contains("WarPrize/Frame/Frame/Word_Title text=\"<color=#ffff99>Wei castle boxes", aScreen);
			Assert.Contains("Rec006_005@1_2", aRun.mErr);
			// The second reset of the day cost 50 diamonds and filled the five boxes again; a third is refused on the
			// client with the count of resets used, and not sent.
			Assert.Contains("Reset the boxes for 50", aScreen);
			Assert.Equal(0x1F, aPlayer.mBase.PushMapTBoxMark[0]);
			Assert.Equal(450u, aPlayer.mBase.KeepData.Diamond);
			Assert.Contains("Resets used today: 2, left: \\n0. No resets left today.", aScreen);
			Assert.Single(aRun.mErr.Split('\n'), l => l.Contains("Send006_001@7"));
		}
	}

	// F2: the route's first stage was won before. The second and third cities are locked; the first city's second
	// (last) stage is won on the board, and the second city opens.
	[Fact]
	public void LubuWar_ShowsElevenCities_TheFirstCityWonOpensTheSecond()
	{
		using (GameRun aRun = new GameRun())
		using (LiveHost aLive = new LiveHost(aRun))
		{
			const string Map = A + "MapWarSelect/MapFrame/Map/";
			StageTests.PastTutorial(aRun, "Lubu1", p => { p.mBase.LV = 12; p.mBase.RubuMID = 50001; });
			string[] aToMap = { "click " + A + "MainMenu_1/MainUi_Down/FightBtn", "wait 10", "click " + A + "WarKind/LubuBtn", "wait 5", "dump UIRoot/Camera/Anchor" };
			string aScreen = aLive.Run(Join(GameRun.ToLobby("pvplubu1", "Lubu1"), aToMap, new[] {
				"click " + Map + "WarBtn_2", "wait 2", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"click " + Map + "WarBtn_3", "wait 2", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"click " + Map + "WarBtn_1", "wait 2", "click " + Map + "WarBtn_1", "wait 5", "click " + Map + "WarBtn_1/Frame/War/War/Btn_2", "wait 2",
				"dump UIRoot/Camera/Anchor", "click " + A + "City/FightBtn", "wait 8", "dump UIRoot/Camera/Anchor" }).Concat(StageTests.cConfirm).ToArray());
			string aReward = StageTests.PlayToEnd(aLive);
			string aCity = aLive.Run(Join(new[] { "wait 5", "dump UIRoot/Camera/Anchor" }, aToMap, new[] {
				"click " + Map + "WarBtn_2", "wait 2", "dump " + A + "InfoBox", "click " + Map + "WarBtn_2", "wait 5", "dump UIRoot/Camera/Anchor" }));
			Assert.DoesNotContain("Exception", aLive.Err);
			Assert.Contains(Map + "WarBtn_11", aScreen);
			// The second and third cities are locked; the first opens, on its second stage as picked.
			Assert.Equal(2, aScreen.Split("Main_Word text=\"<color=#FFFFFF>This city is not open yet").Length - 1);
			Assert.Contains("City/Word_Energy text=\"<color=#66ff00>Stamina:5", aScreen);
			Assert.Contains("UIRoot/Camera/Anchor/SoldierHelp", aScreen);
			// The stage is won on the board; the route has come that far, and the second city opens.
			Assert.Contains("Send005_009@50002", aLive.Err);
			Assert.Contains(A + "ClearReward/CoinFrame", aReward);
			lock (aRun.mServer.mState) Assert.Equal(50002, aRun.mServer.mState.mPlayers.Single(p => p.mName == "Lubu1").mBase.RubuMID);
			Assert.DoesNotContain("This city is not open yet", aCity);
			Assert.Contains("City/Word_Energy text=\"<color=#66ff00>Stamina:5", aCity);
		}
	}

	[Fact]
	public void Siege_RefusesAResetAtTheFirstStage_ThenWinsItWithTheOwnTeam()
	{
		using (GameRun aRun = new GameRun())
		{
			int aSilver = 0;
			Grow(aRun, "Siege1", 12, (s, p) => { aSilver = p.mBase.SMoney; p.mBase.ItemAy[0].Lv = 30; });
			string aScreen, aErr;
			using (LiveHost aHost = new LiveHost(aRun))
			{
				aScreen = aHost.Run(Join(GameRun.ToLobby("pvpsiege1", "Siege1"), new[] {
					"click " + A + "MainMenu_1/MainUi_Up/UpBtn/GoFightBtn", "wait 8",
					"click " + A + "MainMenu_1/MainUi_Down/FightBtn", "wait 2", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
					"click " + A + "MainMenu_1/MainUi_Up/UpBtn/AttackBtn", "wait 8", "dump UIRoot/Camera/Anchor",
					"click " + A + "FriendSelect/Frame/Frame1", "wait 3", "dump UIRoot/Camera/Anchor",
					"click " + A + "PVPTeamBuild/StartWarBtn", "wait 30" }));
				// Each round starts with the board's button and plays itself; the rounds take as long as the fights.
				for (int i = 0; i < 40 && !aScreen.Contains(A + "ClearReward/CoinFrame"); i++)
					aScreen += aHost.Run("click " + A + "PuzzleUI(Clone)/Puzzle/StartBtn", "wait 10", "dump " + A + "ClearReward");
				// The reward screen counts its numbers up.
				aScreen += aHost.Run("wait 10", "dump " + A + "ClearReward");
				aErr = aHost.Err;
			}
			Assert.DoesNotContain("Exception", aErr);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>The siege is at its first", aScreen);
			Assert.Contains("FriendSelect/Frame/Frame1/MainSoldier", aScreen);
			// The three rounds were won on the board (each started with its button); the server paid the enemies'
			// silver, earned the stage's box and moved the siege to the next stage.
			Assert.Contains("Send005_002@40001", aErr);
			TBaseType aBase = aRun.mServer.mState.mPlayers.Single(p => p.mName == "Siege1").mBase;
			Assert.Contains("ClearReward/CoinFrame/Word_Coins_Num text=\"<color=#000000>" + (aBase.SMoney - aSilver) + "<", aScreen);
			Assert.Equal(40002, aBase.NPID);
			Assert.Equal(40001, aBase.NPID2);
			Assert.True(GMark.Is(aBase.PushMapTBoxMark, 0));
		}
	}

	// The ladder changes only when a challenger beats a rival ranked above: the challenger takes the place, the
	// ones between move one down. The rivals are the five above, filled up from below.
	[Fact]
	public void PVPRank_ChangesOnlyWhenTheChallengerBeatsARankAbove()
	{
		GameServer.State.Arena aArena = new GameServer.State.Arena();
		foreach (uint aID in new uint[] { 1, 2, 3, 4 }) aArena.Rank(aID);
		aArena.Result(4, 2, true);
		Assert.Equal(new uint[] { 1, 4, 2, 3 }, aArena.mRankAy);
		aArena.Result(3, 1, false);
		aArena.Result(1, 3, true);
		Assert.Equal(new uint[] { 1, 4, 2, 3 }, aArena.mRankAy);
		Assert.Equal(new uint[] { 1, 2, 3 }, aArena.Rivals(4));
		Assert.Equal(new uint[] { 1, 4, 2 }, aArena.Rivals(3));
	}

	// The award goes by the rank at the count (later moves don't change it), once; every ten tokens make an edict;
	// a player not counted, or without a row for his rank, has none.
	[Fact]
	public void PVPAward_GoesByTheCountedRank_Once()
	{
		GameServer.State aState = new GameServer.State();
		GameServer.State.Player aFirst = Rival(aState, "First", 1), aSecond = Rival(aState, "Second", 9);
		aState.CountPVPAward();
		GameServer.State.Player aLate = Rival(aState, "Late", 1), aRival;
		aState.Challenge(aState.mPVP, aSecond, 15, 1, -1, out aRival);
		TPVPRankAwardData aRow;
		ushort aEdicts = aSecond.mBase.Edicts;
		Assert.Equal(1, aState.TakePVPAward(aSecond, out aRow));
		Assert.Equal(2, aRow.Rank);
		Assert.Equal(aEdicts + 2, aSecond.mBase.Edicts);
		Assert.Equal(7, aSecond.mBase.GBrand);
		Assert.Equal(2, aState.TakePVPAward(aSecond, out aRow));
		Assert.Equal(3, aState.TakePVPAward(aLate, out aRow));
		Assert.Equal(1, aState.TakePVPAward(aFirst, out aRow));
		Assert.Equal(1, aRow.Rank);
	}

	// A challenge is refused below the level, in the cooldown and without the rival; the stronger team wins.
	[Fact]
	public void PVPChallenge_IsRefusedByLevelCooldownAndRival_AndWonByTheStrongerTeam()
	{
		GameServer.State aState = new GameServer.State();
		GameServer.State.Player aWeak = Rival(aState, "Weak", 1), aStrong = Rival(aState, "Strong", 9), aRival;
		Assert.Equal(5, aState.Challenge(aState.mPVP, aStrong, 15, 0, 3, out aRival));
		Assert.Equal(4, aState.Challenge(aState.mPVP, aStrong, 50, 1, -1, out aRival));
		Assert.Equal(1, aState.Challenge(aState.mPVP, aStrong, 15, 1, -1, out aRival));
		Assert.Same(aWeak, aRival);
		Assert.Equal(3, aState.Challenge(aState.mPVP, aStrong, 15, 2, -1, out aRival));
		Assert.Equal(2, aState.Challenge(aState.mPVP, aWeak, 15, 1, -1, out aRival));
		Assert.Equal(1, aState.mPVP.Rank(aStrong.mBase.ManID));
	}
}
