using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Xunit;

// The collection menu and its settings screens, the account reset, and the app-level entry points (back key,
// pause/resume, quit).
public class OtherTests
{
	const string Anchor = "UIRoot/Camera/Anchor/";
	const string Menu = Anchor + "ShowCode/Frame/";

	const string OpenMenu = "click " + Anchor + "MainMenu_1/MainUi_Up/UpFrame/Other/OtherBtn";

	// A new player: registers a game account, makes a character and closes the welcome pages.
	static List<string> ToLobby(params string[] iThen)
	{
		return GameRun.ToLobby("player1", "Lord1", 1).Concat(iThen).ToList();
	}

	static string Saved(GameRun iRun, string iFile)
	{
		return File.ReadAllText(Path.Combine(iRun.mData, "GamerBundle", iFile));
	}

	[Fact]
	public void PlayerInfoAndCollectionMenu_Show_AndGameSettingsAreSavedAndSent()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play(ToLobby(
				"click " + Anchor + "MainMenu_1/MainUi_Up/UpFrame/PlayerName", "wait 3", "dump " + Anchor + "PlayerIDInfo",
				"click " + Anchor + "PlayerIDInfo/CloseBtn", "wait 1", OpenMenu, "wait 3", "dump " + Anchor + "ShowCode",
				"click " + Menu + "Frame_6", "wait 3", "dump " + Anchor + "GameSetting",
				"click " + Anchor + "GameSetting/Frame/BGM/OffBtn", "click " + Anchor + "GameSetting/Frame/Sort/OnBtn",
				"click " + Anchor + "GameSetting/Frame/BackBtn", "wait 3", "dump " + Anchor + "ShowCode").ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "PlayerIDInfo/Word_Name text=\"<color=#000000>Lord1</color>\"", aScreen);
			Assert.Contains(Anchor + "PlayerIDInfo/Word_ID text=\"<color=#000000>ID:1001</color>\"", aScreen);
			// The invite code is the player's id as code, with the invited count out of the maximum.
			Assert.Contains(Menu + "Frame_1/Word_YourCode text=\"" + GManData.IDtoEntertainCode(1001) + "\"", aScreen);
			Assert.Contains(Menu + "Frame_1/Word_InviteNum text=\"0/", aScreen);
			Assert.Contains(Menu + "Frame_3/Word_TitleName text=\"<color=#ffff99>Reset account</color>\"", aScreen);
			Assert.Contains(Menu + "Frame_12/Word_TitleName text=\"<color=#ffff99>Back to login</color>\"", aScreen);
			Assert.Contains(Anchor + "GameSetting/Frame/BGM/Word text=\"Other players\"", aScreen);

			// Confirmed: saved on the device, the other-player choice (1 = hide) sent, back on the menu.
			string aSaved = Saved(aRun, "DATA/GameSet.xml");
			Assert.Contains("<bViewOtherPlayer>false</bViewOtherPlayer>", aSaved);
			Assert.Contains("<bViewPVPFight>true</bViewPVPFight>", aSaved);
			Assert.Contains("Send002_014@1", aRun.mErr);
			Assert.True(aScreen.LastIndexOf(Menu + "Frame_12") > aScreen.LastIndexOf(Anchor + "GameSetting/"));
		}
	}

	[Fact]
	public void BattleAndDownloadSettings_AreSavedOnConfirm()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play(ToLobby(OpenMenu, "wait 3",
				"click " + Menu + "Frame_4", "wait 3", "dump " + Anchor + "WarSetting",
				"click " + Anchor + "WarSetting/Frame/Cute/OnBtn", "click " + Anchor + "WarSetting/Frame/BackBtn", "wait 3",
				"click " + Menu + "Frame_7", "wait 3", "dump " + Anchor + "DownloadSetting",
				"click " + Anchor + "DownloadSetting/Frame/Sort/OnBtn", "click " + Anchor + "DownloadSetting/Frame/BackBtn", "wait 3",
				"dump " + Anchor + "InfoBox").ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "WarSetting/Frame/Word_Title text=\"<color=#000000>Battle settings</color>\"", aScreen);
			Assert.Contains("<mCutePicEff>true</mCutePicEff>", Saved(aRun, "DATA/WarSet.xml"));
			Assert.Contains(Anchor + "DownloadSetting/Frame/Sort/Word text=\"Action pack\"", aScreen);
			Assert.Contains("<AnimIsOpen>true</AnimIsOpen>", Saved(aRun, "UpdateVer30.xml"));
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Saved.", aScreen);
		}
	}

	[Fact]
	public void Reset_NeedsTheWordReset_ThenDeletesTheCharacterAndGoesBackToLogin()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play(ToLobby(OpenMenu, "wait 3",
				"click " + Menu + "Frame_3", "wait 3",
				"type " + Anchor + "Reset/Word_Name RESE", "click " + Anchor + "Reset/OkBtn", "wait 2", "dump " + Anchor + "Reset",
				"type " + Anchor + "Reset/Word_Name T", "click " + Anchor + "Reset/OkBtn", "wait 20", "dump").ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			// Not the word: nothing is sent and the screen stays.
			Assert.Contains(Anchor + "Reset/Word_Name text=\"<color=#000000>RESE</color>\"", aScreen);
			Assert.Contains("Type RESET", aScreen);
			// The word: the character is gone on the server and the game is back on the login screen.
			Assert.Contains("Rec001_003@1", aRun.mErr);
			Assert.Contains(Anchor + "LoginMenu_4/StartBtn", aScreen);
			Assert.Empty(aRun.mServer.mState.mPlayers);
		}
	}

	[Fact]
	public void PauseSchedulesNotifications_ResumeCancelsThem_BackKeyAsksThenQuits()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play("wait 20", "pause", "wait 1", "resume", "wait 1",
				"key Escape", "wait 1", "dump " + Anchor + "InfoBox", "click " + Anchor + "InfoBox/SystemFrame/Button_2", "wait 2", "dump");
			Assert.DoesNotContain("Exception", aRun.mErr);
			int aPause = aRun.mErr.IndexOf("scheduleNotification 2 ");
			Assert.True(aPause >= 0);
			Assert.True(aRun.mErr.IndexOf("cancelNotification 2", aPause) > aPause);
			Assert.Contains("Title_Word text=\"<color=#000000>Quit</color>\"", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Quit the game?</color>\"", aScreen);
			// OK ends the game (its notifications scheduled first): the last dump never comes.
			Assert.DoesNotContain("LoginMenu_4/StartBtn", aScreen);
			Assert.Contains("OutGame", aRun.mErr);
		}
	}

	// H8, H1: a level-1 player past the tutorial (as after the first battle) with two edicts, made on the server for
	// this run's device. The castle and PVP buttons show the level notice; two draws mark the soldier book, which
	// counts them after a new login and opens each one's details.
	[Fact]
	public void LevelNotice_ShowsForCastleAndPVP_AndTheSoldierBookFollowsTheDraws()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State aState = aRun.mServer.mState;
			GameServer.State.Player aPlayer = aRun.MakePlayer();
			lock (aState) aPlayer.mBase.Edicts = 2;
			string aUp = "click " + Anchor + "MainMenu_1/MainUi_Up/UpBtn/";
			string aScreen = aRun.Play(GameRun.sMadePlayerToLobby.Concat(new[] { aUp + "GoFightBtn", "wait 3", "dump " + Anchor + "LVEventBox",
				"click " + Anchor + "LVEventBox/LVEvent/OkBtn", "wait 1", aUp + "PVPBtn", "wait 3", "dump " + Anchor + "LVEventBox",
				"click " + Anchor + "LVEventBox/LVEvent/OkBtn", "wait 1", "dump " + Anchor + "LVEventBox",
				"click " + Anchor + "MainMenu_1/MainUi_Down/KachaBtn", "wait 10", "click " + Anchor + "Kacha/Frame/Frame_1", "wait 15",
				"click " + Anchor + "KachaLobby/DrawBtn", "wait 10", "click " + Anchor + "KachaLobby/KachaOpen", "wait 2",
				"click " + Anchor + "KachaLobby/DrawBtn", "wait 10", "click " + Anchor + "KachaLobby/KachaOpen", "wait 2",
				"click " + Anchor + "KachaLobby/BackBtn", "wait 20", "dump", OpenMenu, "wait 3", "click " + Menu + "Frame_2", "wait 5", "dump " + Anchor + "SoldierBook" }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			// Each notice with its own picture (the level in the art), closed by OK.
			string[] aBoxes = aScreen.Split(Anchor + "LVEventBox\n");
			Assert.Contains(Anchor + "LVEventBox/LVEvent/Pic sprite=PVPPic\n", aBoxes[1]);
			Assert.Contains(Anchor + "LVEventBox/LVEvent/Pic sprite=PVPPic_2\n", aBoxes[2]);
			Assert.Contains("no active object at " + Anchor + "LVEventBox\n", aScreen);
			ushort[] aHeld;
			lock (aState) aHeld = aPlayer.mBase.ItemAy.Where(x => x.ID != 0).Select(x => x.ID).Distinct().ToArray();
			List<string> aBook = new List<string> { "wait 20", "click " + Anchor + "Reminder/CancelBtn", "wait 20", "click " + Anchor + "LoginMenu_4/StartBtn",
				"wait 25", "click " + Anchor + "Welcome/OkBtn", "wait 3", OpenMenu, "wait 3", "click " + Menu + "Frame_2", "wait 5", "dump " + Anchor + "SoldierBook/Word_Count" };
			foreach (ushort aID in aHeld)
			{
				string aIcon = aScreen.Split('\n').First(l => l.StartsWith(Anchor + "SoldierBook/") && l.EndsWith("/SoldierFrame_1/Soldier sprite=Soldier_" + aID)).Split("/SoldierFrame_1")[0];
				aBook.AddRange(new[] { "click " + aIcon, "wait 5", "dump " + Anchor + "SoldierInfoList", "click " + Anchor + "MainMenu_1/MainUi_Title/BackBtn", "wait 3" });
			}
			aScreen = aRun.Play(aBook.ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			// Kept by the server: after the new login the book counts every soldier had, and opens each one.
			Assert.Contains(Anchor + "SoldierBook/Word_Count text=\"<color=#000000>" + aHeld.Length + "/", aScreen);
			Assert.Equal(aHeld.Length, aScreen.Split('\n').Count(l => l == Anchor + "SoldierInfoList"));
		}
	}
}
