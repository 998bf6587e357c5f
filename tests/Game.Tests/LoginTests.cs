/*
 * Runs the login flows as xUnit tests against a scripted client. Each test opens a GameRun and
 * passes command strings (click, type, wait, dump) to Play. It then checks the returned dump text
 * for UI paths built from cA and cUp, and checks mErr for exceptions. Some tests first put an
 * account and player straight into the server's State, so the client can sign in with an ID
 * without registering. Every read or write of that State is made under its lock.
 */
using System.Linq;
using GameServer;
using Xunit;

// Log in, register and sign in with an ID, create a player, reach the lobby and go back to login.
public class LoginTests
{
	const string cA = GameRun.cAnchor;
	/// <summary>
	/// The dumps trim the trailing slash from this prefix, so the top bar itself is dumped.
	/// </summary>
	const string cUp = cA + "MainMenu_1/MainUi_Up/";

	/// <summary>
	/// The expected rank 1, 1000 coin and 10 jewel are starting values, so this check holds only
	/// for a newly made player.
	/// </summary>
	static void AssertLobbyOf(string iScreen, string iName)
	{
		Assert.Contains(cUp + "UpFrame/EXP/Word_PlayerName text=\"" + iName + "\"", iScreen);
		Assert.Contains(cUp + "UpFrame/EXP/Word_Rank_Num label=\"1\"", iScreen);
		Assert.Contains(cUp + "UpFrame/Coin/Word_Coin_Num label=\"1000\"", iScreen);
		Assert.Contains(cUp + "UpFrame/Jewel/Word_Jewel_Num label=\"10\"", iScreen);
	}

	// A player made straight in the server's memory, with the ID player01 / secret1 bound to it.
	static void SeedPlayer(GameRun iRun, string iName)
	{
		State aState = iRun.mServer.mState;
		lock (aState)
		{
			State.Account aAccount = aState.GetAccount("seeded-login-01", "10-nigol-dedees");
			aState.CreatePlayer(aAccount, new TCreateRole { Name = iName, PlayerKind = 2 });
			// The key joins mKind and mID. These are the ID and password that SignIn later types,
			// with secret1 as the right one.
			aState.mWebAccounts["SN:player01"] = new State.WebAccount { mID = "player01", mPassword = "secret1", mKind = "SN", mLogin = aAccount };
		}
	}

	/// <summary>
	/// These are the steps after the ID select screen: open the bind frame, type player01 and the
	/// given password, press login, then wait 3.
	/// </summary>
	static string[] SignIn(string iPassword)
	{
		return new[]
		{
			"click " + cA + "IDBind_2/Frame_1", "wait 2", "type " + cA + "IDInput/InputWordID player01",
			"type " + cA + "IDInput/InputWordPW " + iPassword, "click " + cA + "IDInput/LogginBtn", "wait 3",
		};
	}

	[Fact]
	public void NewDevice_CreatesAPlayer_ReachesTheLobby_AndLogsStraightBackIn()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play(GameRun.ToLobby("player01", "Hero1").Concat(new[] { "dump " + cUp.TrimEnd('/') }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			AssertLobbyOf(aScreen, "Hero1");
			Assert.Contains(cUp + "PlayerPic/SoldierFrame_1/Soldier sprite=Soldier_9", aScreen);
			// The player's first item ID of 9 matches the Soldier_9 sprite that the lobby dump
			// shows.
			lock (aRun.mServer.mState) Assert.Equal(9, aRun.mServer.mState.mPlayers.Single().mBase.ItemAy[0].ID);

			// The same run continues here. After cancelling the reminder and pressing start, the
			// client reaches the lobby again with no sign-in steps.
			aScreen = aRun.Play("wait 20", "click " + cA + "Reminder/CancelBtn", "wait 20", "click " + cA + "LoginMenu_4/StartBtn",
				"wait 25", "click " + cA + "Welcome/OkBtn", "wait 3", "dump " + cUp.TrimEnd('/'));
			Assert.DoesNotContain("Exception", aRun.mErr);
			AssertLobbyOf(aScreen, "Hero1");
		}
	}

	[Fact]
	public void SignInWithAnID_AWrongPasswordStaysOnTheSignIn_ThenTheSamePlayer()
	{
		using (GameRun aRun = new GameRun())
		{
			SeedPlayer(aRun, "Hero2");
			string aScreen = aRun.Play(new[] { "wait 20", "click " + cA + "LoginMenu_4/StartBtn", "wait 2", "click " + cA + "IDSelect/Frame/Frame", "wait 2" }
				.Concat(SignIn("wrongpw1")).Concat(new[] { "dump " + cA.TrimEnd('/') }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			// The info box text is matched only by its prefix. The login button still being in the
			// dump shows that the client stayed on the sign-in screen.
			Assert.Contains(cA + "InfoBox/SystemFrame/Main_Word text=\"<color=#FFFFFF>The request did not go throu", aScreen);
			Assert.Contains(cA + "IDInput/LogginBtn", aScreen);

			// The retry restarts from the login menu by first cancelling the reminder.
			aScreen = aRun.Play(new[] { "wait 20", "click " + cA + "Reminder/CancelBtn", "wait 20", "click " + cA + "LoginMenu_4/StartBtn", "wait 2",
				"click " + cA + "IDSelect/Frame/Frame", "wait 2" }.Concat(SignIn("secret1"))
				.Concat(new[] { "click " + cA + "SeverSelect/Frame/Frame", "wait 20", "click " + cA + "Welcome/OkBtn", "wait 3", "dump " + cUp.TrimEnd('/') }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			AssertLobbyOf(aScreen, "Hero2");
		}
	}

	[Fact]
	public void BackToLoginFromTheCollectionMenu_AndInAgain()
	{
		using (GameRun aRun = new GameRun())
		{
			SeedPlayer(aRun, "Hero3");
			string aScreen = aRun.Play(new[] { "wait 20", "click " + cA + "LoginMenu_4/StartBtn", "wait 2", "click " + cA + "IDSelect/Frame/Frame", "wait 2" }
				.Concat(SignIn("secret1"))
				.Concat(new[] { "click " + cA + "SeverSelect/Frame/Frame", "wait 20", "click " + cA + "Welcome/OkBtn", "wait 3",
					"click " + cUp + "UpFrame/Other/OtherBtn", "wait 5", "click " + cA + "ShowCode/Frame/Frame_12", "wait 20", "dump " + cA.TrimEnd('/'),
					"click " + cA + "LoginMenu_4/StartBtn", "wait 25", "click " + cA + "Welcome/OkBtn", "wait 3", "dump " + cUp.TrimEnd('/') }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains(cA + "IndexServer/Word label=\"Account: player01\"", aScreen);
			AssertLobbyOf(aScreen, "Hero3");
		}
	}

	// The ID screen's rules: 6 to 50 characters, no spaces or quotes, the two passwords alike.
	[Fact]
	public void RegisteringAnID_ChecksLengthSpacesAndTheRepeatedPassword()
	{
		using (GameRun aRun = new GameRun())
		{
			string cOk = "click " + cA + "InfoBox/SystemFrame/Button_2";
			// Each bad try dumps the InfoBox and closes it with cOk before the next try. First,
			// abcde has 5 characters. Next, the password has a space. Last, player02 is kept while
			// secret1 and secret2 differ.
			string aScreen = aRun.Play("wait 20", "click " + cA + "LoginMenu_4/StartBtn", "wait 2", "click " + cA + "IDSelect/MainFrame", "wait 2",
				"click " + cA + "IDBind_2/Frame_1", "wait 2",
				"type " + cA + "IDSet/InputWordID abcde", "type " + cA + "IDSet/InputWordPW secret1", "type " + cA + "IDSet/InputWordPW2 secret1",
				"click " + cA + "IDSet/SetBtn", "wait 1", "dump " + cA + "InfoBox", cOk, "wait 1",
				"type " + cA + "IDSet/InputWordID player02", "type " + cA + "IDSet/InputWordPW sec ret1", "type " + cA + "IDSet/InputWordPW2 sec ret1",
				"click " + cA + "IDSet/SetBtn", "wait 1", "dump " + cA + "InfoBox", cOk, "wait 1",
				"type " + cA + "IDSet/InputWordPW secret1", "type " + cA + "IDSet/InputWordPW2 secret2",
				"click " + cA + "IDSet/SetBtn", "wait 1", "dump " + cA + "InfoBox");
			Assert.Contains("An ID must have 6 to 50 char", aScreen);
			Assert.Contains("Spaces and quotes are not al", aScreen);
			Assert.Contains("The passwords do not match.", aScreen);
			// None of the three tries may leave a saved ID account.
			lock (aRun.mServer.mState) Assert.Empty(aRun.mServer.mState.mWebAccounts);
		}
	}
}
