using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using GameServer;
using Xunit;

// The social jobs from the lobby: chat, the friend list, searching and asking friends, other players in the
// lobby and the phone shake. Other players are bots on the same server (their own socket links) or players
// made straight in the server's memory.
public class SocialTests
{
	const string cMain = "UIRoot/Camera/Anchor/MainMenu_1";
	const string cChat = "Chat Root/Camera/Anchor/Chat";
	const string cFriend = "UIRoot/Camera/Anchor/FriendMenu";
	const string cList = "UIRoot/Camera/Anchor/FriendList";
	const string cInfoBox = "UIRoot/Camera/Anchor/InfoBox/SystemFrame";

	// From the start to the lobby with a new account (on this run's fresh device) and a new character named iName.
	static IEnumerable<string> ToLobby(string iName)
	{
		return GameRun.ToLobby("acct" + iName + "0000000", iName, 1);
	}

	static string[] Steps(string iName, params string[] iThen)
	{
		return ToLobby(iName).Concat(iThen).ToArray();
	}

	// Waits (off the test thread) until the host's player iName is in the lobby, then runs iThen on the server's memory.
	static Task WhenInLobby(GameRun iRun, string iName, Action<State.Player> iThen)
	{
		return iRun.OnPlayer(iName, (s, p) => iThen(p), (s, p) => p.mSession != null && p.mSession.mInLobby);
	}

	static bool Status(GameRun iRun, string iName, StatusIcon iStatus)
	{
		lock (iRun.mServer.mState)
		{
			State.Player aPlayer = iRun.mServer.mState.FindPlayer(iName);
			return aPlayer != null && aPlayer.mStatus == (byte)iStatus;
		}
	}

	// A player made in the server's memory (not online).
	static State.Player MakePlayer(GameRun iRun, string iName)
	{
		State aState = iRun.mServer.mState;
		lock (aState) return aState.CreatePlayer(aState.GetAccount("acct" + iName + "0000000", "pass" + iName), new TCreateRole { Name = iName, Sex = 1, Feature = 1, PlayerKind = 1 });
	}

	[Fact]
	public void Chat_WorldLinesReachTheTickerAndTheChatScreen_BlockedSpeakerIsHidden_BlankIsNotSent()
	{
		const string cBox = "Chat Root/Camera/Anchor/InfoBox/SystemFrame";
		using (GameRun aRun = new GameRun())
		using (Bot aBob = new Bot(aRun, "Bob"))
		{
			// Bob speaks once Ann has the chat open (her status icon), and again once she has blocked him and spoken;
			// then he leaves.
			Task aSay = Task.Run(() =>
			{
				for (int i = 0; i < 6000 && !Status(aRun, "Ann", StatusIcon.Chat); i++) Thread.Sleep(50);
				aBob.Say("hello from bob");
				for (int i = 0; i < 6000 && !aBob.Heard().Contains("Ann: hi bob"); i++) Thread.Sleep(50);
				aBob.Say("still here");
				Thread.Sleep(1000);
				aBob.Dispose();
			});
			string aScreen = aRun.Play(Steps("Ann",
				"wait 3",
				"click " + cMain + "/MainUi_System",
				"wait 3",
				"dump " + cMain + "/MainUi_System",
				// Block Bob from his line in the world list, then once more.
				"click " + cChat + "/Up/LockBtn",
				"click " + cChat + "/Frame/0/PlusBtn",
				"wait 1",
				"dump " + cBox,
				"click " + cBox + "/Button_2",
				"click " + cChat + "/Up/LockBtn",
				"click " + cChat + "/Frame/0/PlusBtn",
				"wait 1",
				"dump " + cBox,
				"click " + cBox + "/Button_2",
				"type " + cChat + "/Up/InputWord hi bob",
				"click " + cChat + "/Up/EnterBtn",
				"wait 2",
				"type " + cChat + "/Up/InputWord    ",
				"click " + cChat + "/Up/EnterBtn",
				"wait 3",
				"dump " + cChat + "/Frame",
				"dump " + cMain + "/MainUi_System",
				// A private line to Bob, gone by now, from his row.
				"click " + cChat + "/Frame/0",
				"type " + cChat + "/Up/InputWord are you there",
				"click " + cChat + "/Up/EnterBtn",
				"wait 2",
				"dump UIRoot/Camera/Anchor/Connect"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.True(aSay.IsCompleted);
			// The lobby ticker and the chat's world list show Bob's line, then Ann's own line back from the server.
			Assert.Contains("[World] Bob：hello from bob", aScreen);
			Assert.Contains("Frame/0/Word_Talk text=\"<color=#ffffff>hello from bob</color>\"", aScreen);
			Assert.Contains("[World] Ann：hi bob", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>The player was blocked.</color>\"", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>That player is already block", aScreen);
			// Bob's line after the block shows nowhere.
			Assert.DoesNotContain("still here", aScreen);
			// Bob got Ann's line; the one of spaces was never sent.
			Assert.Equal(new[] { "Ann: hi bob" }, aBob.Heard().Where(x => x.StartsWith("Ann:")).ToArray());
			// The server answers that Bob is not online, and the connecting overlay opened by the send is gone.
			Assert.Contains("無此玩家", aRun.mErr);
			Assert.Contains("no active object at UIRoot/Camera/Anchor/Connect", aScreen);
		}
	}

	// A world line said before the chat screen is first opened is listed once when it opens.
	[Fact]
	public void Chat_ALineFromBeforeTheChatOpens_IsListedOnce()
	{
		using (GameRun aRun = new GameRun())
		using (Bot aBob = new Bot(aRun, "Bob"))
		{
			Task aSay = WhenInLobby(aRun, "Ann", p => aBob.Say("early line"));
			string aScreen = aRun.Play(Steps("Ann", "wait 5", "click " + cMain + "/MainUi_System", "wait 5", "dump " + cChat + "/Frame"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.True(aSay.IsCompleted);
			Assert.Single(Regex.Matches(aScreen, "text=\"<color=#ffffff>early line<"));
		}
	}

	[Fact]
	public void FriendList_OfTwo_GreetsTheSecond_AndDeletesTheFirst()
	{
		const string cBox = "UIRoot/Camera/Anchor/InfoBox/SystemFrame/Button_2";
		const string cBack = "click " + cMain + "/MainUi_Title/BackBtn";
		using (GameRun aRun = new GameRun())
		using (Bot aCat = new Bot(aRun, "Cat"))
		using (Bot aDan = new Bot(aRun, "Dan"))
		{
			// Cat, then Dan, ask Ann to be friends while she is in the lobby.
			Task aAsk = WhenInLobby(aRun, "Ann", p => { aCat.AskFriend(p.mBase.ManID); Thread.Sleep(200); aDan.AskFriend(p.mBase.ManID); });
			string aScreen = aRun.Play(Steps("Ann",
				"wait 3",
				"click " + cMain + "/MainUi_Down/FriendBtn",
				"wait 3",
				"click " + cFriend + "/Frame/Frame_3",
				"wait 2",
				"click UIRoot/Camera/Anchor/FriendMail/Frame/Frame/OkBtn",
				"wait 2",
				"click " + cBox,
				"wait 2",
				"click UIRoot/Camera/Anchor/FriendMail/Frame/Frame/OkBtn",
				"wait 2",
				"click " + cBox,
				"wait 2",
				cBack,
				"wait 2",
				"click " + cFriend + "/Frame/Frame_1",
				"wait 5",
				"dump " + cList,
				// Greet the second friend.
				cBack,
				"wait 2",
				"click " + cFriend + "/Frame/Frame_2",
				"wait 5",
				"click " + cList + "/Frame/Frame/ChatBtn#2",
				"wait 3",
				cBack,
				"wait 2",
				// Delete the first.
				"click " + cFriend + "/Frame/Frame_1",
				"wait 5",
				"click " + cList + "/Frame/Frame/DelBtn",
				"wait 2",
				"click " + cBox,
				"wait 3",
				"dump UIRoot/Camera/Anchor/InfoBox",
				"click " + cBox,
				"wait 5",
				"dump " + cList));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.True(aAsk.IsCompleted);
			// Both friends are listed, Cat first.
			int aBoth = aScreen.IndexOf("Frame/Frame/Word_PlayerName#2 text=\"Dan\"");
			Assert.True(aBoth > 0);
			Assert.Contains("Frame/Frame/Word_PlayerName text=\"Cat\"", aScreen.Substring(0, aBoth));
			Assert.Contains("The friend was removed.", aScreen);
			// Dan was greeted and took the greeting; after Cat was removed, Dan stays alone in the list.
			Assert.Equal(new[] { "greeted" }, aDan.Heard().Where(x => x == "greeted").ToArray());
			Assert.Empty(aCat.Heard().Where(x => x == "greeted"));
			string aLast = aScreen.Substring(aScreen.LastIndexOf(cList + "\n"));
			Assert.Contains("Frame/Frame/Word_PlayerName text=\"Dan\"", aLast);
			Assert.DoesNotContain("Cat", aLast);
			lock (aRun.mServer.mState)
			{
				State aState = aRun.mServer.mState;
				State.Player aDanP = aState.FindPlayer("Dan");
				Assert.Equal((uint)State.GreetFShip, aDanP.mBase.FShip);
				Assert.Equal(new uint[] { aDanP.mBase.ManID }, aState.FriendSlots(aState.FindPlayer("Ann")).Where(x => x != 0).ToArray());
			}
		}
	}

	[Fact]
	public void Lobby_ATapWalks_TheOtherSeesIt_AndOtherPlayersCanBeHidden()
	{
		const string cAnchor = "UIRoot/Camera/Anchor/";
		using (GameRun aRun = new GameRun())
		using (Bot aBob = new Bot(aRun, "Bob"))
		{
			aBob.Move(1.5f, 0f, 2f);
			// The lobby tutorial ends with the first battle; Ann has had it (GameMark bit 1), so the ground is hers to walk.
			State aState = aRun.mServer.mState;
			Task aTaught = Task.Run(() =>
			{
				for (int i = 0; i < 6000; i++)
				{
					lock (aState)
					{
						State.Player aAnn = aState.FindPlayer("Ann");
						if (aAnn != null) { GMark.Is(ref aAnn.mBase.GameMark, 1, true); return; }
					}
					Thread.Sleep(20);
				}
			});
			string aScreen = aRun.Play(Steps("Ann",
				"wait 3",
				"dump NpcManager",
				"touch 320 200",
				"wait 3",
				"click " + cMain + "/MainUi_Up/UpFrame/Other/OtherBtn",
				"wait 3",
				"click " + cAnchor + "ShowCode/Frame/Frame_6",
				"wait 3",
				"click " + cAnchor + "GameSetting/Frame/BGM/OffBtn",
				"click " + cAnchor + "GameSetting/Frame/BackBtn",
				"wait 2",
				"click " + cMain + "/MainUi_Title/BackBtn",
				"wait 3",
				"dump NpcManager"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.True(aTaught.IsCompleted);
			// Bob stands in Ann's lobby with his name over his head, beside Ann.
			const string cBob = "text=\"<color=#ffff00><color=#ffff00>Bob</color></color>\"";
			int aHidden = aScreen.LastIndexOf("NpcManager\n");
			Assert.Contains(cBob, aScreen.Substring(0, aHidden));
			Assert.Contains("Name text=\"<color=#ffff00><color=#ffff00>Ann</color></color>\"", aScreen);
			// The tap moved Ann on the server, and Bob's lobby got her move; with other players off, Bob is gone.
			string aMove;
			lock (aState)
			{
				State.Player aAnn = aState.FindPlayer("Ann");
				aMove = "move " + aAnn.mBase.ManID + " " + aAnn.mX + " " + aAnn.mY + " " + aAnn.mZ;
				Assert.True(aAnn.mZ > 4f);
			}
			Assert.Contains(aMove, aBob.Heard());
			Assert.DoesNotContain(cBob, aScreen.Substring(aHidden));
			Assert.Contains("Name text=\"<color=#ffff00><color=#ffff00>Ann</color></color>\"", aScreen.Substring(aHidden));
		}
	}

	[Fact]
	public void PhoneShake_GivesTheGiftOncePerDay()
	{
		using (GameRun aRun = new GameRun())
		{
			State aState = aRun.mServer.mState;
			int aMoney = 0;
			Task aBefore = WhenInLobby(aRun, "Ann", p => aMoney = p.mBase.Money);
			string aScreen = aRun.Play(Steps("Ann",
				"wait 2",
				"dump " + cMain + "/MainUi_Up/UpFrame/Coin/Word_Coin_Num",
				"shake",
				"wait 3",
				"dump " + cMain + "/MainUi_Up/UpFrame/Coin/Word_Coin_Num",
				"shake",
				"wait 3"));
			Assert.DoesNotContain("Exception", aRun.mErr);
			lock (aState)
			{
				State.Player aAnn = aState.mPlayers.First(p => p.mName == "Ann");
				Assert.True(aState.mShakeDay.ContainsKey(aAnn.mBase.ManID));
				// One gift of bullions only, though the phone was shaken twice: the day's mark (GameMark bit 8) came with
				// the gift's money, so the second shake was not sent; the coins shown rise with it.
				Assert.Equal(1, aRun.mErr.Split("Rec_PhoneShake_Msg").Length - 1);
				Assert.True(GMark.Is(aAnn.mBase.GameMark, 8));
				Assert.True(aBefore.IsCompleted);
				Assert.Equal(aMoney + 1000, aAnn.mBase.Money);
				Assert.Contains("Word_Coin_Num label=\"" + aMoney + "\"", aScreen);
				Assert.Contains("Word_Coin_Num label=\"" + (aMoney + 1000) + "\"", aScreen);
			}
		}
	}

	// Three players leave the lobby at the same moment: the messages to the ones already gone are dropped, the server
	// goes on and a fourth comes in.
	[Fact]
	public void ClosedLinks_AreDropped_AndTheServerGoesOn()
	{
		using (GameRun aRun = new GameRun())
		{
			State aState = aRun.mServer.mState;
			Bot[] aBots = new[] { "Cid", "Dan", "Eve" }.Select(n => new Bot(aRun, n)).ToArray();
			Session aGone;
			lock (aState) aGone = aState.FindPlayer("Cid").mSession;
			Parallel.ForEach(aBots, b => b.Dispose());
			Thread.Sleep(500);
			aGone.Send(new Packet(2, 8).Put(0u));
			aGone.Send(new Packet(2, 8).Put(0u));
			using (Bot aFay = new Bot(aRun, "Fay"))
			lock (aState)
			{
				Assert.True(aState.FindPlayer("Fay").mSession.mInLobby);
				Assert.All(new[] { "Cid", "Dan", "Eve" }, n => Assert.Null(aState.FindPlayer(n).mSession));
			}
		}
	}

	// Another player on the same server over its own link: logs in, makes its character and enters the lobby;
	// it can talk and walk, and keeps what it hears.
	class Bot : IDisposable
	{
		readonly Link mLink;
		readonly List<string> mHeard = new List<string>();

		public Bot(GameRun iRun, string iName)
		{
			mLink = new Link(iRun, "bot" + iName + "000000000", "botpass", iName, Hear);
			mLink.Send(new Packet(2, 15));
			Thread.Sleep(300);
		}

		public void Say(string iText) { mLink.Send(new Packet(7, 1).Put(iText).Put((byte)1)); }

		public void Move(float iX, float iY, float iZ) { mLink.Send(new Packet(2, 3).Put(iX).Put(iY).Put(iZ).Put((byte)0).Put((byte)1)); }

		public void AskFriend(uint iManID) { mLink.Send(new Packet(11, 1).Put(iManID)); }

		public string[] Heard() { lock (mHeard) return mHeard.ToArray(); }

		// World lines (7/1 channel 1) as "name: text", others' moves (2/3) as "move id x y z", and a friend's greeting
		// (11/13 kind 2), which it takes at once, as "greeted".
		void Hear(Link iLink, byte[] iBody)
		{
			Packet aIn = new Packet(iBody[0], iBody[1], iBody[2..]);
			string aLine = null;
			if (iBody[0] == 7 && iBody[1] == 1 && iBody[2] == 1)
			{
				aIn.Byte();
				aIn.DWord();
				string aName = aIn.Str();
				aLine = aName + ": " + aIn.Str();
			}
			else if (iBody[0] == 2 && iBody[1] == 3)
				aLine = "move " + BitConverter.ToUInt32(iBody, 2) + " " + BitConverter.ToSingle(iBody, 6) + " " + BitConverter.ToSingle(iBody, 10) + " " + BitConverter.ToSingle(iBody, 14);
			else if (iBody[0] == 11 && iBody[1] == 13 && iBody[2] == 2)
			{
				aLine = "greeted";
				iLink.Send(new Packet(11, 13).Put((byte)3).Put(BitConverter.ToUInt32(iBody, 3)));
			}
			if (aLine != null) lock (mHeard) mHeard.Add(aLine);
		}

		public void Dispose() { mLink.Dispose(); }
	}
}
