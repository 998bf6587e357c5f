using System;
using System.Linq;
using Xunit;

// The soldier jobs, from the lobby's soldier button, against the stand-in server.
public class SoldierTests
{
	const string Anchor = "UIRoot/Camera/Anchor/";

	// A player made on the run's server (soldiers as in GameRun.MakePlayer) on a link of its own: Ask sends one
	// request and returns the answer of the same main/sub.
	sealed class Client : IDisposable
	{
		readonly Link mLink;
		public readonly GameServer.State.Player mPlayer;

		public Client(GameRun iRun, string iLogin, params ushort[] iSoldiers)
		{
			GameServer.State aState = iRun.mServer.mState;
			lock (aState)
			{
				mPlayer = aState.CreatePlayer(aState.GetAccount(iLogin, "pw"), new TCreateRole { Name = iLogin, PlayerKind = 1 });
				GameRun.LeaderOnly(mPlayer.mBase);
				foreach (ushort aID in iSoldiers) GameServer.State.AddSoldier(mPlayer.mBase, aID, 3);
			}
			mLink = new Link(iRun, iLogin, "pw");
		}

		public GameServer.Packet Ask(GameServer.Packet iPacket)
		{
			byte[] aBody = mLink.Ask(iPacket);
			return new GameServer.Packet(aBody[0], aBody[1], aBody[2..]);
		}

		// The mix request of a main soldier and its materials (slots), as the client sends it.
		public GameServer.Packet Mix(byte iMain, byte iSub, int iSlot, params int[] iSubs)
		{
			GameServer.Packet aPacket = new GameServer.Packet(iMain, iSub);
			if (iSub == 14) aPacket.Put((byte)0);
			aPacket.Put((ushort)iSlot).Put(mPlayer.mBase.ItemAy[iSlot].NumStack).Put((byte)iSubs.Length);
			foreach (int s in iSubs) aPacket.Put((ushort)s).Put(mPlayer.mBase.ItemAy[s].NumStack);
			return Ask(aPacket);
		}

		public void Dispose() { mLink.Dispose(); }
	}

	// From the start to the soldier menu: the made player's lobby, then the lobby's soldier button.
	static string[] ToSoldierMenu(params string[] iThen)
	{
		return GameRun.sMadePlayerToLobby.Concat(new[] { "click " + Anchor + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 8" }).Concat(iThen).ToArray();
	}

	// C1: the list shows the stored soldiers, the team's marked in use; a soldier's info opens from its icon, and locking it
	// reaches the server (Mark bit 0) and marks the icon.
	[Fact]
	public void SoldierList_InfoAndLock()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(5, 9);
			string aGrid = Anchor + "SoldierList/Frame/Grid/";
			string aScreen = aRun.Play(ToSoldierMenu("click " + Anchor + "SoldierMenu/Frame/3_ToolBtn", "wait 8", "dump " + Anchor + "SoldierList",
				"click " + aGrid + "0002_253_4294967293_253_Soldier", "wait 5", "click " + Anchor + "SoldierInfo/Page_1/LockBtn", "wait 3",
				"dump " + Anchor + "SoldierInfo", "click " + Anchor + "SoldierInfo/Page_1/CancelBtn", "wait 3", "dump " + Anchor + "SoldierList"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "SoldierList/Word_Info_2 label=\"3 / 20\"", aScreen);
			Assert.Contains(aGrid + "0002_253_4294967293_253_Soldier/Soldier sprite=Soldier_5", aScreen);
			Assert.Contains(aGrid + "0001_255_4294967294_255_Soldier/USE label=\"In use\"", aScreen);
			Assert.Contains(Anchor + "SoldierInfo/Page_1/Word_SoldierName text=", aScreen);
			// Each caption sits on its own label: attack beside the attack number, heal beside the heal number.
			Assert.Contains(Anchor + "SoldierInfo/Page_1/Word_ATK text=\"Attack\"", aScreen);
			Assert.Contains(Anchor + "SoldierInfo/Page_1/Word_ANA text=\"Heal\"", aScreen);
			Assert.Contains(Anchor + "SoldierInfo/Page_1/LockBtn/Word text=\"Unlock\"", aScreen);
			Assert.Contains(aGrid + "0002_253_4294967293_253_Soldier/Lock", aScreen);
			lock (aRun.mServer.mState) Assert.True(GMark.Is(aPlayer.mBase.ItemAy[1].Mark, 0));
		}
	}

	// C2 (open): the team screen shows the adventure team in use, leader first, and a slot opens the
	// soldier list to pick from.
	[Fact]
	public void TeamBuild_ShowsTeamAndPicksFromList()
	{
		using (GameRun aRun = new GameRun())
		{
			aRun.MakePlayer(5);
			string aScreen = aRun.Play(ToSoldierMenu("click " + Anchor + "SoldierMenu/Frame/1_TeamBuild", "wait 8", "dump " + Anchor + "TeamBuild",
				"click " + Anchor + "TeamBuild/Team0/Soldier_1", "wait 5", "dump " + Anchor + "SoldierList"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "TeamBuild/Team0/Soldier_0/SoldierFrame_1/Soldier sprite=Soldier_1", aScreen);
			Assert.DoesNotContain(Anchor + "TeamBuild/Team0/Soldier_1/SoldierFrame_1/Soldier sprite", aScreen);
			Assert.Contains(Anchor + "SoldierList/Frame/Grid/0002_253_4294967293_253_Soldier/Soldier sprite=Soldier_5", aScreen);
		}
	}

	// C1: Details shows a soldier's formation (monster row 9000 + FMT: its picture, and its name and
	// text in the box of the formation icon) and its leader skill, for two soldiers.
	[Fact]
	public void SoldierInfo_DetailsShowFormationAndSkills()
	{
		using (GameRun aRun = new GameRun())
		{
			aRun.MakePlayer(5, 9);
			Func<string, string[]> aDetails = iIcon => new[] { "click " + Anchor + "SoldierList/Frame/Grid/" + iIcon, "wait 5",
				"click " + Anchor + "SoldierInfo/Page_1/DetailBtn", "wait 8", "click " + Anchor + "SoldierInfoList/mFormationSkillPic", "wait 2",
				"dump " + Anchor + "SoldierInfoList", "dump " + Anchor + "InfoBox" };
			string aScreen = aRun.Play(ToSoldierMenu(new[] { "click " + Anchor + "SoldierMenu/Frame/3_ToolBtn", "wait 8" }
				.Concat(aDetails("0002_253_4294967293_253_Soldier")).Concat(new[] { cBack, "wait 5" }).Concat(aDetails("0002_252_4294967292_252_Soldier")).ToArray()));
			Assert.DoesNotContain("Exception", aRun.mErr);
			string aInfo = Anchor + "SoldierInfoList/";
			foreach (string[] aSoldier in new[] { new[] { "Liu Bei", "Benevolent lord", "9001", "Crane wing" }, new[] { "Sun Quan", "Lord of the river", "9002", "Fish scale" } })
			{
				Assert.Contains(aInfo + "TitleInfo/Word_Name text=\"<color=#000000>" + aSoldier[0] + "</color>\"", aScreen);
				Assert.Contains(aInfo + "LeaderSkill/Word_Skill text=\"" + aSoldier[1] + "\"", aScreen);
				Assert.Contains(aInfo + "FormationPic/SoldierFrame_1/Soldier sprite=Soldier_" + aSoldier[2], aScreen);
				Assert.Contains(aSoldier[3] + ":", aScreen);
			}
		}
	}

	// C7: bulk sell picks the 4-star soldiers by their checkbox, leaving out the leader (in a team)
	// and a locked one, and sells them for SEC x Lv each.
	[Fact]
	public void LargeSell_PicksByCheckbox_LeavesTeamAndLockedOut()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(5, 9, 9, 2);
			lock (aRun.mServer.mState) GMark.Is(ref aPlayer.mBase.ItemAy[1].Mark, 0, true);
			string aScreen = aRun.Play(ToSoldierMenu("click " + Anchor + "SoldierMenu/Frame/8_LargeSell", "wait 8", "dump " + Anchor + "LargeSell",
				"click " + Anchor + "LargeSell/Checkbox_4", "wait 1", "click " + Anchor + "LargeSell/OkBtn", "wait 5", "dump " + Anchor + "SoldierList",
				"click " + Anchor + "SoldierList/SoldierSell/OkBtn", "wait 3", "dump " + Anchor + "InfoBox", "click " + Anchor + "InfoBox/SystemFrame/Button_2", "wait 8",
				"dump " + Anchor + "InfoBox"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "LargeSell/Checkbox_4/Word text=\"4 stars\"", aScreen);
			Assert.Contains(Anchor + "SoldierList/SoldierSell/Word_Select_Num text=\"1800\"", aScreen);
			Assert.DoesNotContain("Grid/0002_253_4294967293_253_Soldier", aScreen);
			Assert.Contains("Sell 2 soldiers for 1800 coi", aScreen);
			Assert.Contains("The soldiers were sold.", aScreen);
			lock (aRun.mServer.mState)
				Assert.Equal(new[] { 1, 5, 0, 0, 2, 2800 }, new[] { aPlayer.mBase.ItemAy[0].ID, aPlayer.mBase.ItemAy[1].ID, aPlayer.mBase.ItemAy[2].ID,
					aPlayer.mBase.ItemAy[3].ID, aPlayer.mBase.ItemAy[4].ID, aPlayer.mBase.Money });
		}
	}

	// Power mix: the material's experience and the fodder cost by the game's formulas; short of
	// money is refused and nothing is eaten.
	[Fact]
	public void PowerMix_GivesTheEatenExperience_ForTheFodderCost()
	{
		using (GameRun aRun = new GameRun(true))
		using (Client aClient = new Client(aRun, "mixer", 5, 9, 9))
		{
			GameServer.State.Player aP = aClient.mPlayer;
			lock (aRun.mServer.mState) aP.mBase.Money = 1000;
			GameServer.Packet aAnswer = aClient.Mix(3, 14, 1, 2);
			Assert.Equal(1, aAnswer.Byte());
			lock (aRun.mServer.mState)
			{
				Assert.Equal((uint)Puzzle.CalcEatExperience(3, 200, false, 0), aP.mBase.ItemAy[1].Experience); // Wood (5) eats Fire (9)
				Assert.Equal(1000 - Puzzle.CalcEatCost(3, 4, 0), aP.mBase.Money);
				Assert.Equal(0, aP.mBase.ItemAy[2].ID);
				aP.mBase.Money = Puzzle.CalcEatCost(3, 4, 0) - 1;
			}
			aAnswer = aClient.Mix(3, 14, 1, 3);
			Assert.Equal(new byte[] { 255, 6 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			lock (aRun.mServer.mState) Assert.Equal(9, aP.mBase.ItemAy[3].ID);
		}
	}

	// Evolution: the next form's materials (UIDAy) and STAR x 100 x MLLV money are needed; then the
	// soldier becomes the next form at Lv 1 and the material is eaten.
	[Fact]
	public void Evolution_ChecksMoneyAndMaterials()
	{
		using (GameRun aRun = new GameRun(true))
		using (Client aClient = new Client(aRun, "evolver", 5, 9, 1))
		{
			GameServer.State.Player aP = aClient.mPlayer;
			lock (aRun.mServer.mState) aP.mBase.Money = 27999;
			GameServer.Packet aAnswer = aClient.Mix(3, 7, 1, 2);
			Assert.Equal(new byte[] { 255, 6 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			lock (aRun.mServer.mState) aP.mBase.Money = 28000;
			aAnswer = aClient.Mix(3, 7, 1, 3);
			Assert.Equal(new byte[] { 255, 8 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			aAnswer = aClient.Mix(3, 7, 2);
			Assert.Equal(new byte[] { 255, 5 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			aAnswer = aClient.Mix(3, 7, 1, 2);
			Assert.Equal(1, aAnswer.Byte());
			lock (aRun.mServer.mState)
			{
				Assert.Equal(new[] { 6, 1, 0, 0 }, new[] { aP.mBase.ItemAy[1].ID, aP.mBase.ItemAy[1].Lv, aP.mBase.ItemAy[2].ID, aP.mBase.Money });
			}
		}
	}

	// Selling: each soldier pays SEC x Lv; one in a team or locked is refused and nothing is sold.
	[Fact]
	public void Sell_PaysSecTimesLevel_RefusesTeamAndLocked()
	{
		using (GameRun aRun = new GameRun(true))
		using (Client aClient = new Client(aRun, "seller", 5, 9, 9))
		{
			GameServer.State.Player aP = aClient.mPlayer;
			lock (aRun.mServer.mState) { GMark.Is(ref aP.mBase.ItemAy[1].Mark, 0, true); aP.mBase.Money = 0; }
			Func<ushort[], GameServer.Packet> aSell = iSlots => aClient.Ask(new GameServer.Packet(3, 1).PutJson(new TSellDataType
				{ Num = (byte)iSlots.Length, IDXAy = iSlots, NoAy = iSlots.Select(s => aP.mBase.ItemAy[s].NumStack).ToArray() }));
			GameServer.Packet aAnswer = aSell(new ushort[] { 2, 0 });
			Assert.Equal(new byte[] { 2, 2 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			aAnswer = aSell(new ushort[] { 1 });
			Assert.Equal(new byte[] { 2, 3 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			aAnswer = aSell(new ushort[] { 2, 3 });
			Assert.Equal(1, aAnswer.Byte());
			lock (aRun.mServer.mState) Assert.Equal(new[] { 1800, 0, 0 }, new[] { aP.mBase.Money, aP.mBase.ItemAy[2].ID, aP.mBase.ItemAy[3].ID });
		}
	}

	// Tools: breaking one down gives the decompose table's crystals (a worn one is refused); the
	// upgrade takes the table's soldier, crystals and money, each short one refused, and only once.
	[Fact]
	public void Tool_DecomposeGivesCrystals_UpgradeNeedsSoldierCrystalsAndMoney()
	{
		using (GameRun aRun = new GameRun(true))
		using (Client aClient = new Client(aRun, "smith", 714, 714, 9))
		{
			GameServer.State.Player aP = aClient.mPlayer;
			lock (aRun.mServer.mState)
			{
				// Tools as stage rewards leave them: the third is worn by soldier 9.
				for (int i = 0; i < 3; i++) aP.mBase.EItemAy[i] = new TSaveEItem { ID = 1001, No = (uint)(i + 1) };
				GMark.Is(ref aP.mBase.EItemAy[2].Mark, 0, true);
				aP.mBase.ItemAy[3].EquipAy = new ushort[] { 3, 0, 0 };
				aP.mBase.Money = 99999;
			}
			Func<int, int, GameServer.Packet> aUpgrade = (iTool, iSoldier) => aClient.Ask(new GameServer.Packet(3, 16).Put((ushort)iTool)
				.Put(aP.mBase.EItemAy[iTool].No).Put((ushort)iSoldier).Put(aP.mBase.ItemAy[iSoldier].NumStack));
			GameServer.Packet aAnswer = aClient.Ask(new GameServer.Packet(3, 11).Put((ushort)2).Put(3u));
			Assert.Equal(new byte[] { 255, 2 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			aAnswer = aUpgrade(0, 1);
			Assert.Equal(new byte[] { 255, 9 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			aAnswer = aClient.Ask(new GameServer.Packet(3, 11).Put((ushort)1).Put(2u));
			Assert.Equal(1, aAnswer.Byte());
			lock (aRun.mServer.mState) Assert.Equal(new byte[] { 60, 0, 0, 0, 0 }, aP.mBase.MtarialAy);
			lock (aRun.mServer.mState) aP.mBase.MtarialAy[0] = 100;
			aAnswer = aUpgrade(0, 3);
			Assert.Equal(new byte[] { 255, 2 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			aAnswer = aUpgrade(0, 1);
			Assert.Equal(new byte[] { 255, 10 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
			lock (aRun.mServer.mState) aP.mBase.Money = 100000;
			aAnswer = aUpgrade(0, 1);
			Assert.Equal(1, aAnswer.Byte());
			lock (aRun.mServer.mState)
			{
				Assert.True(GMark.Is(aP.mBase.EItemAy[0].Mark, 1));
				Assert.Equal(new[] { 0, 0, 0 }, new[] { aP.mBase.Money, aP.mBase.MtarialAy[0], aP.mBase.ItemAy[1].ID });
			}
			aAnswer = aUpgrade(0, 2);
			Assert.Equal(new byte[] { 255, 5 }, new[] { aAnswer.Byte(), aAnswer.Byte() });
		}
	}


	// A battle of the hero history stage iWarID won with its boss group (group 1000 + soldier) captured.
	static void WinCapturing(GameServer.State.Player iPlayer, int iWarID, int iGroup)
	{
		GameServer.SocketServer.PayBattle(iPlayer, new GameServer.State.Battle { mWarID = iWarID, mData = new GMsgWar.TWarData {
			DataAy = new[] { new GMsgWar.TWarRound { DataAy = new[] { new GMsgWar.TWarMon { ID = (ushort)iGroup, MK = 2 } } } } } });
	}

	// Once the made player's next battle is on, its last round (the boss group) is captured and nothing else is
	// captured or drops a treasure: by chance in play.
	static void CaptureTheBossOnly(GameRun iRun)
	{
		iRun.OnPlayer("Tester", (s, p) =>
		{
			GMsgWar.TWarRound[] aRounds = s.mBattles[p.mBase.ManID].mData.DataAy;
			foreach (GMsgWar.TWarRound r in aRounds) foreach (GMsgWar.TWarMon m in r.DataAy) m.MK = (byte)(r == aRounds.Last() ? 2 : 0);
		}, (s, p) => s.mBattles.ContainsKey(p.mBase.ManID));
	}

	// From the lobby, the war kinds' hero history list (rows from the table's last trial up) to the stage of row iRow,
	// with the first helper; only its boss group is captured (CaptureTheBossOnly), and the battle fights by itself to
	// the reward screen, then the lobby, and lets the lobby settle. Returns the list and the reward screen.
	static string WinTrial(GameRun iRun, LiveHost iLive, string iRow)
	{
		string aScreen = iLive.Run("click " + Anchor + "MainMenu_1/MainUi_Down/FightBtn", "wait 10", "click " + Anchor + "WarKind/YYBtn", "wait 8",
			"dump " + Anchor + "MainWar", "click " + Anchor + "MainWar/Frame/" + iRow, "wait 8", "click " + Anchor + "SecondWar/Frame/Frame", "wait 5",
			"click " + Anchor + "SoldierHelp/Frame/Frame", "wait 3");
		CaptureTheBossOnly(iRun);
		aScreen += iLive.Run("click " + Anchor + "WarConfirm/OkBtn");
		string aLobby = "";
		for (int i = 0; i < 150 && !aLobby.Contains(Anchor + "MainMenu_1/MainUi_Down/SoldierBtn/Word_2"); i++)
			aScreen += aLobby = iLive.Run("wait 1", "dump " + Anchor + "ClearReward", "dump " + Anchor + "MainMenu_1/MainUi_Down/SoldierBtn");
		// the lobby's buttons take taps once its data refresh (4/3) is answered
		return aScreen + iLive.Run("wait 5");
	}

	// Weapon kinds (EMK bit AKind - 1): each first soldier wields its own kind and its prize weapon's (the bits
	// GManData.SetBeginnerData gives), so it can wear that weapon; a soldier gained later wields its own kind
	// (the guide's bit for a first soldier, else its monster's weapon): a drawn one, a forge spirit captured on
	// its stage (one kind: strong enough for a 1-star tool upgrade), none for a soul soldier.
	[Fact]
	public void WeaponKinds_FirstSoldierWearsItsPrize_LaterSoldiersTheirOwnKind()
	{
		GameServer.State aState = new GameServer.State();
		byte[][] aBits = { new byte[] { 0, 1 }, new byte[] { 7, 2 }, new byte[] { 4, 2 }, new byte[] { 7, 2 } };
		for (byte aKind = 1; aKind <= 4; aKind++)
		{
			TBaseType aBase = aState.CreatePlayer(aState.GetAccount("kind" + aKind, "pw"), new TCreateRole { Name = "Kind" + aKind, PlayerKind = aKind }).mBase;
			Assert.Equal(aBits[aKind - 1].Aggregate(0, (b, i) => b | 1 << i), aBase.ItemAy[0].EMK);
			Assert.True(GMark.Is(aBase.ItemAy[0].EMK, GameServer.State.Equip(aBase.EItemAy[0].ID).Value.AKind - 1));
		}
		GameServer.State.Player aPlayer = aState.mPlayers[0];
		int[] aAdded = new ushort[] { 1, 5, 9, 2 }.Select(id => GameServer.State.AddSoldier(aPlayer.mBase, id, 1)).ToArray();
		Assert.Equal(new[] { 1, 16, 128, 0 }, aAdded.Select(i => (int)aPlayer.mBase.ItemAy[i].EMK).ToArray());
		TSaveItem aDrawn;
		Assert.Equal(GameServer.State.DrawOk, aState.Draw(aPlayer, 1, out aDrawn));
		Assert.Equal(aDrawn.ID == 1 ? 1 : aDrawn.ID == 5 ? 16 : 128, aDrawn.EMK);
		WinCapturing(aPlayer, 30201, 1714);
		TSaveItem aSpirit = aPlayer.mBase.ItemAy.Last(x => x.ID != 0);
		Assert.Equal(714, aSpirit.ID);
		Assert.Equal(new MToolUpgradeUI().mUpgradeInfo[0].MatSoldierExtend, GManData.GetStrengthLv(aSpirit.EMK));
	}

	// Back in from the login menu on the same device, to the soldier menu.
	static readonly string[] cRelogin = { "wait 20", "click " + Anchor + "Reminder/CancelBtn", "wait 20", "click " + Anchor + "LoginMenu_4/StartBtn",
		"wait 25", "click " + Anchor + "Welcome/OkBtn", "wait 3", "click " + Anchor + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 8" };
	const string cBack = "click " + Anchor + "MainMenu_1/MainUi_Title/BackBtn";

	// C5: evolving Liu Bei into his next form (PID) is refused with the code's text while money is
	// short; with enough money (after a new login) he evolves, eating the material the form names, and
	// his info shows the new form.
	[Fact]
	public void Evolution_RefusedWithoutMoney_ThenEvolves()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(5, 9);
			lock (aRun.mServer.mState) aPlayer.mBase.Money = 27999;
			string aIcon = "click " + Anchor + "SoldierList/Frame/Grid/0002_253_4294967293_253_Soldier";
			string[] aEvolve = { "click " + Anchor + "SoldierMenu/Frame/3_ToolBtn", "wait 8", aIcon, "wait 5", "click " + Anchor + "SoldierInfo/Page_1/UpBtn", "wait 8",
				"dump " + Anchor + "PowerMixPro", "click " + Anchor + "PowerMixPro/MixBtn" };
			string aScreen = aRun.Play(ToSoldierMenu(aEvolve.Concat(new[] { "wait 3", "dump " + Anchor + "InfoBox" }).ToArray()));
			Assert.Contains(Anchor + "PowerMixPro/SoldierAfter/SoldierFrame_1/Soldier sprite=Soldier_6", aScreen);
			Assert.Contains(Anchor + "PowerMixPro/SoldierSubIcon_0/SoldierFrame_1/Soldier sprite=Soldier_9", aScreen);
			Assert.Contains("InfoBox/SystemFrame/Main_Word text=\"<color=#FFFFFF>Not enough coins.</color>\"", aScreen);
			lock (aRun.mServer.mState) aPlayer.mBase.Money = 28000;
			aScreen = aRun.Play(cRelogin.Concat(aEvolve).Concat(new[] { "wait 15", "click " + Anchor + "MixAnimation", "wait 2", "click " + Anchor + "MixAnimation",
				"wait 5", "dump " + Anchor + "SoldierList", aIcon, "wait 5", "dump " + Anchor + "SoldierInfo" }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "SoldierList/Frame/Grid/0002_253_4294967293_253_Soldier/Soldier sprite=Soldier_6", aScreen);
			Assert.Contains("Liu Bei, Lord of Shu", aScreen);
			lock (aRun.mServer.mState) Assert.Equal(new[] { 6, 1, 0, 0 }, new[] { aPlayer.mBase.ItemAy[1].ID, aPlayer.mBase.ItemAy[1].Lv, aPlayer.mBase.ItemAy[2].ID, aPlayer.mBase.Money });
		}
	}

	// C5: the icon of Liu Bei's missing evolution material (Sun Quan) opens its source screen, which names the
	// hero history stage giving it and leads to that stage's list; the stage is entered and won (its battle
	// fights by itself), and it gives the material: its boss, captured (by chance in play, so here once the
	// battle is on).
	[Fact]
	public void MaterialSource_LeadsToTheStageThatGivesIt()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(5);
			using (LiveHost aLive = new LiveHost(aRun))
			{
				string aScreen = aLive.Run(ToSoldierMenu("click " + Anchor + "SoldierMenu/Frame/3_ToolBtn", "wait 8",
					"click " + Anchor + "SoldierList/Frame/Grid/0002_253_4294967293_253_Soldier", "wait 5", "click " + Anchor + "SoldierInfo/Page_1/UpBtn", "wait 8",
					"click " + Anchor + "PowerMixPro/SoldierSubIcon_0/SoldierFrame_1", "wait 5", "dump " + Anchor + "FindSource",
					"click " + Anchor + "FindSource/Source_1", "wait 8", "dump " + Anchor + "SecondWar", "click " + Anchor + "SecondWar/Frame/Frame", "wait 5",
					"click " + Anchor + "SoldierHelp/Frame/Frame", "wait 3"));
				CaptureTheBossOnly(aRun);
				aScreen += aLive.Run("click " + Anchor + "WarConfirm/OkBtn");
				Assert.Contains(Anchor + "FindSource/Word_Title text=\"<color=#000000>Sun Quan</color>\"", aScreen);
				Assert.Contains(Anchor + "FindSource/Source_1/Word text=\"<color=#000000>Wu trial Sun Quan's camp</color>\"", aScreen);
				Assert.Contains(Anchor + "SecondWar/Frame/Frame/Word_WarName text=\"<color=#ffff99>Sun Quan's camp</color>\"", aScreen);
				// The reward screen goes on by itself two seconds after its last look.
				string aSoldier = "ClearReward/AllSoilder/.* sprite=Soldier_9\n";
				for (int i = 0; i < 150 && !System.Text.RegularExpressions.Regex.IsMatch(aScreen, aSoldier); i++)
					aScreen = aLive.Run("wait 1", "dump " + Anchor + "ClearReward");
				Assert.Matches(aSoldier, aScreen);
				Assert.Contains(Anchor + "ClearReward/Word_MainWar text=\"<color=#000000>~Wu trial</color>\"", aScreen);
				Assert.DoesNotContain("Exception", aLive.Err);
				lock (aRun.mServer.mState) Assert.Contains(aPlayer.mBase.ItemAy, x => x.ID == 9);
			}
		}
	}

	// C3: at level 10 (grown on the server with the leadership its level-ups give) the player puts
	// Sun Quan beside the leader in PVP team 1; the server keeps it, and it is shown after a new login.
	[Fact]
	public void PVPTeam_SetAtLevel10_KeptAfterANewLogin()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(5, 9);
			lock (aRun.mServer.mState) { aPlayer.mBase.LV = 10; aPlayer.mBase.LeadPower = 30; }
			string aScreen = aRun.Play(ToSoldierMenu("click " + Anchor + "SoldierMenu/Frame/2_PowerMix", "wait 8",
				"click " + Anchor + "PVPTeamBuild/Soldier_2", "wait 5", "click " + Anchor + "SoldierList/Frame/Grid/0002_252_4294967292_252_Soldier", "wait 5",
				"dump " + Anchor + "SoldierInfo", "click " + Anchor + "SoldierInfo/Page_2/OkBtn", "wait 5", "dump " + Anchor + "PVPTeamBuild", cBack, "wait 5"));
			lock (aRun.mServer.mState) Assert.Equal(new ushort[] { 1, 3, 0, 0, 0 }, aPlayer.mBase.PvPTeam);
			aScreen = aRun.Play(cRelogin.Concat(new[] { "click " + Anchor + "SoldierMenu/Frame/2_PowerMix", "wait 8", "dump " + Anchor + "PVPTeamBuild" }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "PVPTeamBuild/Soldier_2/SoldierFrame_1/Soldier sprite=Soldier_9", aScreen);
		}
	}

	// C8: past the tutorial the leader wears the prize weapon it was made with (the tool list offers it, his
	// attack goes up by the weapon's); the server keeps it worn after a new login, and it is taken off. Two equal
	// soldiers' swords are taken off one after the other from their tool screens.
	[Fact]
	public void PrizeWeapon_WornPastTheTutorial_KeptAfterANewLogin_TakenOff()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(235, 235);
			lock (aRun.mServer.mState)
			{
				for (int i = 1; i <= 2; i++)
				{
					aPlayer.mBase.EItemAy[i] = new TSaveEItem { ID = 1001, No = (uint)(i + 1) };
					GMark.Is(ref aPlayer.mBase.EItemAy[i].Mark, 0, true);
					aPlayer.mBase.ItemAy[i].EquipAy[0] = (ushort)(i + 1);
				}
			}
			Func<string, string[]> aToolsOf = iIcon => new[] { "click " + Anchor + "SoldierList/Frame/Grid/" + iIcon, "wait 5",
				"click " + Anchor + "SoldierInfo/Page_1/ToolBtn", "wait 8", "dump " + Anchor + "SoldierTool" };
			string[] aToTools = new[] { "click " + Anchor + "SoldierMenu/Frame/3_ToolBtn", "wait 8" }.Concat(aToolsOf("0001_255_4294967294_255_Soldier")).ToArray();
			string aScreen = aRun.Play(ToSoldierMenu(aToTools.Concat(new[] { "click " + Anchor + "SoldierTool/Tool_1", "wait 8", "dump " + Anchor + "ToolList",
				"click " + Anchor + "ToolList/Frame/Tool0", "wait 8", "dump " + Anchor + "SoldierTool" }).ToArray()));
			Assert.Contains(Anchor + "ToolList/Frame/Tool0/SoldierFrame_1/Soldier sprite=Equip_2215", aScreen);
			Assert.DoesNotContain("Can't use", aScreen);
			Assert.Contains(Anchor + "SoldierTool/Word_ATK_Num text=\"300\"", aScreen);
			Assert.Contains(Anchor + "SoldierTool/Word_ATK_Num text=\"450\"", aScreen);
			lock (aRun.mServer.mState) Assert.Equal(1, aPlayer.mBase.ItemAy[0].EquipAy[0]);
			string[] aRemove = { "click " + Anchor + "SoldierTool/RemoveBtn", "wait 5", "dump " + Anchor + "SoldierTool", cBack, "wait 5" };
			aScreen = aRun.Play(cRelogin.Concat(aToTools).Concat(aRemove).Concat(aToolsOf("0002_253_4294967293_253_Soldier")).Concat(aRemove)
				.Concat(aToolsOf("0002_252_4294967292_252_Soldier")).Concat(aRemove).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "SoldierTool/Tool_1/SoldierFrame_1/Soldier sprite=Equip_2215", aScreen);
			Assert.Matches("Word_ATK_Num text=\"450\"(.|\n)*Word_ATK_Num text=\"300\"", aScreen);
			lock (aRun.mServer.mState)
				Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { (int)aPlayer.mBase.ItemAy[0].EquipAy[0], aPlayer.mBase.EItemAy[0].Mark, aPlayer.mBase.ItemAy[1].EquipAy[0],
					aPlayer.mBase.EItemAy[1].Mark, aPlayer.mBase.ItemAy[2].EquipAy[0], aPlayer.mBase.EItemAy[2].Mark });
		}
	}

	// C8: the forge trial, second in the hero history list, is won and gives its boss, the forge spirit. Tools won in play
	// (placed as a stage reward leaves them) beside the leader's prize weapon (worn, so marked in use in the list) are worn
	// by Liu Bei (his HP goes up by the armour's) and taken off; the prize weapon's upgrade short of crystals is
	// refused, breaking a sword down gives the crystals, then the upgrade eats the forge spirit, the crystals and money,
	// and the prize weapon (the list's first tool) is taken off from its info screen; the last sword goes by mass decompose.
	[Fact]
	public void Tools_PrizeWeaponUpgradeEatsTheForgeSpiritWonOnTheForgeTrial()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(5);
			lock (aRun.mServer.mState)
			{
				ushort[] aTools = { 2001, 1001, 1001 };
				for (int i = 1; i <= 3; i++) aPlayer.mBase.EItemAy[i] = new TSaveEItem { ID = aTools[i - 1], No = (uint)(i + 1) };
				aPlayer.mBase.ItemAy[0].EquipAy[0] = 1;
				GMark.Is(ref aPlayer.mBase.EItemAy[0].Mark, 0, true);
				aPlayer.mBase.Money = 200000;
				aPlayer.mBase.MtarialAy[0] = 50;
			}
			string aTool = "click " + Anchor + "ToolList/Frame/Tool";
			using (LiveHost aLive = new LiveHost(aRun))
			{
				aLive.Run(GameRun.sMadePlayerToLobby);
				string aScreen = WinTrial(aRun, aLive, "Frame00000001");
				int aMoney;
				lock (aRun.mServer.mState) aMoney = aPlayer.mBase.Money;
				aScreen += aLive.Run("click " + Anchor + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 8", "click " + Anchor + "SoldierMenu/Frame/3_ToolBtn", "wait 8",
					"click " + Anchor + "SoldierList/Frame/Grid/0002_253_4294967293_253_Soldier", "wait 5", "click " + Anchor + "SoldierInfo/Page_1/ToolBtn", "wait 8",
					"click " + Anchor + "SoldierTool/Tool_2", "wait 8", aTool + "1", "wait 8", "dump " + Anchor + "SoldierTool",
					"click " + Anchor + "SoldierTool/RemoveBtn", "wait 5", "dump " + Anchor + "SoldierTool", cBack, "wait 5", cBack, "wait 5");
				aScreen += aLive.Run("click " + Anchor + "SoldierMenu/Frame/5_SellSoldier", "wait 8", "dump " + Anchor + "ToolList", aTool + "0", "wait 5", "click " + Anchor + "SoldierInfo/Page_1/UpBtn", "wait 8", "dump " + Anchor + "ToolUpgrade/SoldierSubIcon_0",
					"click " + Anchor + "ToolUpgrade/MixBtn", "wait 3", "dump " + Anchor + "InfoBox", "click " + Anchor + "InfoBox/SystemFrame/Button_2", "wait 2", cBack, "wait 5",
					aTool + "2", "wait 5", "click " + Anchor + "SoldierInfo/Page_3/ToolBtn", "wait 8", "click " + Anchor + "ToolDecompose/DecomposeBtn", "wait 2",
					"click " + Anchor + "InfoBox/SystemFrame/Button_2", "wait 5", "dump " + Anchor + "InfoBox", "click " + Anchor + "InfoBox/SystemFrame/Button_2", "wait 5",
					aTool + "0", "wait 5", "click " + Anchor + "SoldierInfo/Page_1/UpBtn", "wait 8", "click " + Anchor + "ToolUpgrade/MixBtn", "wait 5",
					"dump " + Anchor + "InfoBox", "click " + Anchor + "InfoBox/SystemFrame/Button_2", "wait 2", cBack, "wait 5",
					aTool + "0", "wait 5", "click " + Anchor + "SoldierInfo/Page_1/DetailBtn", "wait 5", cBack, "wait 5",
					"click " + Anchor + "SoldierMenu/Frame/7_MassDecompose", "wait 8", aTool + "3", "wait 2", "click " + Anchor + "ToolList/ToolListPanel/OkBtn", "wait 3",
					"dump " + Anchor + "ToolDecomposeComfirm", "click " + Anchor + "ToolDecomposeComfirm/OkBtn", "wait 5", "dump " + Anchor + "InfoBox");
				Assert.DoesNotContain("Exception", aLive.Err);
				Assert.Contains(Anchor + "MainWar/Frame/Frame00000001/Word_WarName text=\"<color=#ffff99>Forge trial</color>\"", aScreen);
				Assert.Contains(Anchor + "SoldierTool/Word_HP_Num text=\"1273\"", aScreen);
				Assert.Contains(Anchor + "SoldierTool/Word_HP_Num text=\"973\"", aScreen);
				Assert.Contains(Anchor + "ToolList/Frame/Tool0/SoldierFrame_1/USE label=\"In use\"", aScreen);
				Assert.Contains("Not enough materials.", aScreen);
				Assert.Contains(Anchor + "ToolUpgrade/SoldierSubIcon_0/SoldierFrame_1/Num label=\"100/50\"", aScreen);
				Assert.Contains("The tool was upgraded.", aScreen);
				Assert.Contains(Anchor + "ToolDecomposeComfirm/Word_Info text=\"<color=#000000>Break down x1\\nCrystals: 60/0/0/0/0</color>\"", aScreen);
				Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(aScreen, "Main_Word text=\"<color=#FFFFFF>Tools broken down").Count);
				lock (aRun.mServer.mState)
				{
					Assert.True(GMark.Is(aPlayer.mBase.EItemAy[0].Mark, 1));
					Assert.False(GMark.Is(aPlayer.mBase.EItemAy[0].Mark, 0));
					Assert.Equal(0, aPlayer.mBase.ItemAy[0].EquipAy[0]);
					Assert.Equal(new[] { 2215, 2001, 0, 0, 70, 100000, 0 }, new[] { aPlayer.mBase.EItemAy[0].ID, aPlayer.mBase.EItemAy[1].ID, aPlayer.mBase.EItemAy[2].ID,
						aPlayer.mBase.EItemAy[3].ID, aPlayer.mBase.MtarialAy[0], aMoney - aPlayer.mBase.Money, aPlayer.mBase.ItemAy[2].ID });
				}
			}
		}
	}

	// C6: the soul trial, first in the hero history list, is won and gives its boss, a soul soldier (SKD 10). Liu Bei's
	// soul screen shows his awake skills; Sun Quan, no soul soldier, is refused with its text; the soul mix eats the
	// soul soldier won, takes the fodder cost and opens his first soul skill: his picture gets the awake mark.
	[Fact]
	public void SoulMix_FeedsTheSoulSoldierWonOnTheSoulTrial()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = aRun.MakePlayer(5, 9);
			lock (aRun.mServer.mState) aPlayer.mBase.Money = 50000;
			using (LiveHost aLive = new LiveHost(aRun))
			{
				aLive.Run(GameRun.sMadePlayerToLobby);
				string aScreen = WinTrial(aRun, aLive, "Frame");
				int aMoney;
				lock (aRun.mServer.mState) aMoney = aPlayer.mBase.Money;
				string aGrid = Anchor + "SoldierList/Frame/Grid/";
				aScreen += aLive.Run("click " + Anchor + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 8", "click " + Anchor + "SoldierMenu/Frame/4_OpenSoldierSoul", "wait 8",
					"click " + aGrid + "0002_253_4294967293_253_Soldier", "wait 5", "dump " + Anchor + "OpenSoldierSoul", "click " + Anchor + "OpenSoldierSoul/OpenBtn", "wait 8",
					"click " + Anchor + "SoldierSoulMix/AddBtn", "wait 8", "dump " + Anchor + "SoldierList", "click " + aGrid + "0001_0002_0001_0002_0002_0002_0002_0009_003_0000000003_003_Soldier", "wait 2", "dump " + Anchor + "InfoBox",
					"click " + Anchor + "InfoBox/SystemFrame/Button_2", "wait 2", "click " + aGrid + "0001_0001_0001_0002_0002_0001_0001_0002_004_0000000004_004_Soldier", "wait 1",
					cBack, "wait 5", "dump " + Anchor + "SoldierSoulMix", "click " + Anchor + "SoldierSoulMix/OpenBtn", "wait 20",
					"click " + Anchor + "MixAnimation", "wait 3", "click " + Anchor + "MixAnimation", "wait 3", "dump " + Anchor + "SoldierSoulMix");
				Assert.DoesNotContain("Exception", aLive.Err);
				Assert.Contains(Anchor + "MainWar/Frame/Frame/Word_WarName text=\"<color=#ffff99>Soul trial</color>\"", aScreen);
				Assert.Contains(Anchor + "OpenSoldierSoul/Frame_1/Word text=\"Raises HP a little.\"", aScreen);
				Assert.Contains("InfoBox/SystemFrame/Main_Word text=\"<color=#FFFFFF>Only soul soldiers can be fe", aScreen);
				Assert.Contains(Anchor + "SoldierSoulMix/mSelectPic0/SoldierFrame_1/Soldier sprite=Soldier_2", aScreen);
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(aScreen, "SoldierSoulMix/SoldierPic/SoldierFrame_1/Awake\n"));
				lock (aRun.mServer.mState)
				{
					Assert.True(GMark.Is(aPlayer.mBase.ItemAy[1].Mark2, 0));
					Assert.Equal(new[] { 9, 0, aMoney - Puzzle.CalcEatCost(3, 4, 0) }, new[] { aPlayer.mBase.ItemAy[2].ID, aPlayer.mBase.ItemAy[3].ID, aPlayer.mBase.Money });
				}
			}
		}
	}

}
