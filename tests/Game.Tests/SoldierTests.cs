using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

// The soldier jobs, from the lobby's soldier button, against the stand-in server.
public class SoldierTests
{
	const string Anchor = "UIRoot/Camera/Anchor/";

	// A player who has finished the tutorial, waiting on the server for this run's device, with a
	// soldier of each id (Lv 3) besides the first one (the leader).
	static GameServer.State.Player MakePlayer(GameRun iRun, params ushort[] iSoldiers)
	{
		string aDevice = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName + ":" + System.IO.Path.GetFullPath(iRun.mData).TrimEnd('/')))).ToLowerInvariant();
		GameServer.State aState = iRun.mServer.mState;
		lock (aState)
		{
			GameServer.State.Player aPlayer = aState.CreatePlayer(aState.GetAccount(aDevice, new string(aDevice.Reverse().ToArray())), new TCreateRole { Name = "Tester", PlayerKind = 1 });
			GMark.Is(ref aPlayer.mBase.GameMark, 1, true);
			foreach (ushort aID in iSoldiers) GameServer.State.AddSoldier(aPlayer.mBase, aID, 3);
			return aPlayer;
		}
	}

	// From the start to the soldier menu: the device's account is registered, the server chosen, the
	// welcome box closed and the lobby's soldier button pressed.
	static string[] ToSoldierMenu(params string[] iThen)
	{
		return new[]
		{
			"wait 20", "click " + Anchor + "LoginMenu_4/StartBtn", "wait 5", "click " + Anchor + "IDSelect/MainFrame", "wait 5",
			"click " + Anchor + "IDBind_2/Frame_1", "wait 5", "type " + Anchor + "IDSet/InputWordID tester1",
			"type " + Anchor + "IDSet/InputWordPW secret1", "type " + Anchor + "IDSet/InputWordPW2 secret1",
			"click " + Anchor + "IDSet/SetBtn", "wait 10", "click " + Anchor + "SeverSelect/Frame_1", "wait 40",
			"click " + Anchor + "Welcome/OkBtn", "wait 3", "click " + Anchor + "MainMenu_1/MainUi_Down/SoldierBtn", "wait 8",
		}.Concat(iThen).ToArray();
	}

	// C1: the list shows the stored soldiers; a soldier's info opens from its icon, and locking it
	// reaches the server (Mark bit 0) and marks the icon.
	[Fact]
	public void SoldierList_InfoAndLock()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Player aPlayer = MakePlayer(aRun, 5, 9);
			string aGrid = Anchor + "SoldierList/Frame/Grid/";
			string aScreen = aRun.Play(ToSoldierMenu("click " + Anchor + "SoldierMenu/Frame/3_ToolBtn", "wait 8", "dump " + Anchor + "SoldierList",
				"click " + aGrid + "0002_253_4294967293_253_Soldier", "wait 5", "click " + Anchor + "SoldierInfo/Page_1/LockBtn", "wait 3",
				"dump " + Anchor + "SoldierInfo", "click " + Anchor + "SoldierInfo/Page_1/CancelBtn", "wait 3", "dump " + Anchor + "SoldierList"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "SoldierList/Word_Info_2 label=\"3 / 20\"", aScreen);
			Assert.Contains(aGrid + "0002_253_4294967293_253_Soldier/Soldier sprite=Soldier_5", aScreen);
			Assert.Contains(Anchor + "SoldierInfo/Page_1/Word_SoldierName text=", aScreen);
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
			MakePlayer(aRun, 5);
			string aScreen = aRun.Play(ToSoldierMenu("click " + Anchor + "SoldierMenu/Frame/1_TeamBuild", "wait 8", "dump " + Anchor + "TeamBuild",
				"click " + Anchor + "TeamBuild/Team0/Soldier_1", "wait 5", "dump " + Anchor + "SoldierList"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(Anchor + "TeamBuild/Team0/Soldier_0/SoldierFrame_1/Soldier sprite=Soldier_1", aScreen);
			Assert.DoesNotContain(Anchor + "TeamBuild/Team0/Soldier_1/SoldierFrame_1/Soldier sprite", aScreen);
			Assert.Contains(Anchor + "SoldierList/Frame/Grid/0002_253_4294967293_253_Soldier/Soldier sprite=Soldier_5", aScreen);
		}
	}
}
