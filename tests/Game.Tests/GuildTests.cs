/*
 * Drives the game's guild screens end to end against a test server, and checks both what the
 * client shows and the server's guild state. Each test first shapes the server state, either
 * directly or through Prepare once a character exists. It then plays a script of clicks, typing,
 * waits and dumps through GameRun, LiveHost, or several clients sharing one server, and asserts on
 * the dumped UI text and on GameServer.State. The last two tests skip the UI and send raw messages
 * through Link, checking the server's rules by result code. Direct changes to the state while the
 * server runs are made under its lock.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Guild jobs: from the lobby's guild button to the guild hub, founding a guild, the guild scene and its screens.
public class GuildTests
{
	/// <summary>
	/// Every UI path in the scripts starts under this root, and a script line is built by adding
	/// the rest of the path to it.
	/// </summary>
	const string A = "UIRoot/Camera/Anchor/";

	/// <summary>
	/// Flattens script pieces in their order, so a login script from GameRun.ToLobby can be
	/// followed by a test's own steps.
	/// </summary>
	static string[] Join(params string[][] iParts) { return iParts.SelectMany(p => p).ToArray(); }

	// As soon as the character named iName exists on the server: level 50, the money founding takes, and iThen.
	static Task Prepare(GameRun iRun, string iName, Action<GameServer.State, GameServer.State.Player> iThen, Func<GameServer.State, bool> iReady = null)
	{
		// With 2000 diamonds, founding a guild leaves 500 (see FoundsAGuild), and level 50 meets
		// what an assistant needs. iReady holds the callback back until other state is there, as
		// members wait for the leader's guild so that mGuildAy[0] exists. Null means the callback
		// may run at once.
		return iRun.OnPlayer(iName, (s, p) =>
		{
			p.mBase.LV = 50;
			p.mBase.Money = 600000;
			p.mBase.KeepData.Diamond = 2000;
			iThen(s, p);
		}, (s, p) => iReady == null || iReady(s));
	}

	// The player leads a new guild.
	static GameServer.State.Guild Lead(GameServer.State iState, GameServer.State.Player iPlayer)
	{
		// CreateGuild is given the leader. GangID is set here as well, so the player's own record
		// points at the new guild.
		GameServer.State.Guild aGuild = iState.CreateGuild(iPlayer, "Tigers", "Brave and bold");
		iPlayer.mBase.Gang.GangID = aGuild.mID;
		return aGuild;
	}

	// The player is a plain member of the guild.
	static void Enter(GameServer.State.Guild iGuild, GameServer.State.Player iPlayer)
	{
		// Takes the first null slot of the member array, so the leader stays at index 0 and the
		// first member entered lands at 1, which GuildBossPostAndDonationRules relies on. With no
		// null slot, IndexOf gives -1 and the write throws.
		iGuild.mMembers[Array.IndexOf(iGuild.mMembers, null)] = new GameServer.State.GuildMember { mPlayer = iPlayer };
		iPlayer.mBase.Gang.GangID = iGuild.mID;
	}

	// The path under Member/Frame/ of iChild in the row that shows iName (rows are clones named alike or numbered).
	static string InRow(string iDump, string iName, string iChild)
	{
		// Group 1 is the row's object name. Group 2 is an optional #n suffix that tells same-named
		// clones apart, and the child gets the same suffix. For example,
		// Member/Frame/Frame/Word_PlayerName#3 text="MembA" gives Frame/MemberBtn#3. iName goes
		// into the pattern unescaped, and with no match the result is just a slash and iChild.
		Match aRow = Regex.Match(iDump, "Member/Frame/([^/]+)/Word_PlayerName(#\\d+)? text=\"" + iName + "\"");
		return aRow.Groups[1].Value + "/" + iChild + aRow.Groups[2].Value;
	}

	/// <summary>
	/// The message box's text, its confirm button, and the main menu's back button, which the
	/// scripts below share.
	/// </summary>
	const string cBox = A + "InfoBox/SystemFrame/Main_Word", cOk = A + "InfoBox/SystemFrame/Button_2", cBack = A + "MainMenu_1/MainUi_Title/BackBtn";

	[Fact]
	public void FoundsAGuild_AndEntersTheGuildScene()
	{
		using (GameRun aRun = new GameRun())
		{
			Prepare(aRun, "Lead1", (s, p) => { });
			// Two Welcome confirmations come first, then the guild button. Group is dumped before
			// its founding entry is clicked, and the box from the empty-name attempt is dumped and
			// confirmed before the name and manifesto are typed.
			string aScreen = aRun.Play(Join(GameRun.ToLobby("guildlead1", "Lead1", 1), new[] {
				"click " + A + "Welcome/OkBtn", "wait 2", "click " + A + "Welcome/OkBtn", "wait 3",
				"click " + A + "MainMenu_1/MainUi_Down/GroupBtn", "wait 5", "dump " + A + "Group",
				"click " + A + "Group/Frame/Frame", "wait 3", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 3",
				// A guild needs a name.
				"click " + A + "CreateGroup/CreateBtn", "wait 1", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"type " + A + "CreateGroup/InputName Tigers", "type " + A + "CreateGroup/InputInfo Brave and bold",
				"click " + A + "CreateGroup/CreateBtn", "wait 15", "dump " + A + "MainGroup_1" }));
			// No exception may show in the run's error text. Every test checks this before its
			// screen checks.
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Group/Frame/Frame/Word_TitleName text=\"<color=#ffff99>Found a guild</color>\"", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Please enter a guild name.", aScreen);
			// The server founded the guild with its leader, took the price, and the guild scene shows it.
			GameServer.State.Guild aGuild = aRun.mServer.mState.mGuildAy.Single();
			Assert.Equal("Tigers", aGuild.mName);
			Assert.Equal("Lead1", aGuild.Leader.mPlayer.mName);
			// Prepare gave 2000 diamonds, so 500 left means founding took 1500. The Jewel label
			// below must show the same.
			Assert.Equal(500u, aGuild.Leader.mPlayer.mBase.KeepData.Diamond);
			Assert.Contains("MainGroup_1/Up/GroupName/Word_1 text=\"Tigers\"", aScreen);
			Assert.Contains("MainGroup_1/Up/Jewel/Word_1 label=\"500\"", aScreen);
		}
	}

	[Fact]
	public void RanksTheGuilds_FromTheGuildScene()
	{
		using (GameRun aRun = new GameRun())
		{
			// A rival guild with more contribution ranks first.
			lock (aRun.mServer.mState)
			{
				// The rival and its guild are made in the state before the client logs in, so the
				// ranking holds both guilds from the start.
				GameServer.State aState = aRun.mServer.mState;
				GameServer.State.Player aRival = aState.CreatePlayer(aState.GetAccount("rival", "rival"), new TCreateRole { Name = "Rival", PlayerKind = 1 });
				aState.CreateGuild(aRival, "Wolves", "Hunt together").mContribution = 900;
			}
			Prepare(aRun, "Lead2", (s, p) => { });
			string aScreen = aRun.Play(Join(GameRun.ToLobby("guildlead2", "Lead2", 1), new[] {
				"click " + A + "Welcome/OkBtn", "wait 2", "click " + A + "Welcome/OkBtn", "wait 3",
				"click " + A + "MainMenu_1/MainUi_Down/GroupBtn", "wait 5",
				"click " + A + "Group/Frame/Frame", "wait 3", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 3",
				"type " + A + "CreateGroup/InputName Tigers", "type " + A + "CreateGroup/InputInfo Brave and bold",
				"click " + A + "CreateGroup/CreateBtn", "wait 15",
				"click " + A + "MainGroup_1/RankBtn", "wait 5", "click " + A + "Group/Frame/Frame", "wait 5", "dump " + A + "GroupJoin",
				// Looking at the first guild shows its manifesto.
				"click " + A + "GroupJoin/Frame/Frame_0/LookBtn", "wait 5", "dump UIRoot/Camera/Anchor" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			// Tigers, founded by Lead2 in the script, has less than Wolves' 900 contribution, so
			// it ranks second. (S:n) carries each guild's rank.
			Assert.Contains("GroupJoin/Frame/Frame_0/Word_Title text=\"Wolves(S:1)\"", aScreen);
			Assert.Contains("GroupJoin/Frame/Frame_1/Word_Title text=\"Tigers(S:2)\"", aScreen);
			Assert.Contains("GroupJoin/Frame/Frame_1/Word_Name text=\"Leader : Lead2\"", aScreen);
			Assert.Contains("GroupInfo/Word_Name text=\"<color=#000000>Wolves</color>\"", aScreen);
			Assert.Contains("GroupInfo/Word_Num text=\"<color=#000000>Contribution:900</color>\"", aScreen);
			Assert.Contains("GroupInfo/Word_Declaration text=\"<color=#000000>Hunt together</color>\"", aScreen);
		}
	}

	const string cGroupBtn = A + "MainMenu_1/MainUi_Down/GroupBtn";

	[Fact]
	public void JoinsAGuildFromTheList_AndIsRecruited()
	{
		using (GameRun aRun = new GameRun())
		using (GameRun aRun2 = new GameRun(aRun))
		{
			Prepare(aRun, "Lead3", (s, p) => Lead(s, p));
			Prepare(aRun, "Memb3", (s, p) => { });
			using (LiveHost aLeader = new LiveHost(aRun))
			using (LiveHost aMember = new LiveHost(aRun2))
			{
				// The leader logs in on a worker task while the member logs in on this thread. The
				// Wait makes sure both are in the lobby before the member acts.
				Task<string> aLeaderIn = Task.Run(() => aLeader.Run(GameRun.ToLobby("guildlead3", "Lead3")));
				aMember.Run(GameRun.ToLobby("guildmemb3", "Memb3"));
				aLeaderIn.Wait();
				// Frame#2 is the second object named Frame in the guild hub, and clicking it opens
				// GroupJoin.
				aMember.Run("click " + cGroupBtn, "wait 5", "click " + A + "Group/Frame/Frame#2");
				// Until waits for the GroupJoin dump to show the leader's row. Its text is kept
				// together with the join result's box.
				string aList = aMember.Until("Leader : Lead3", A + "GroupJoin") + aMember.Run("click " + A + "GroupJoin/Frame/Frame_0/JoinBtn", "wait 4",
					"dump " + cBox, "click " + cOk);
				// The leader reaches the player from the manage screen's Frame_1 and then Frame_2,
				// and takes the player with the row's MemberBtn and a confirmation. The leader
				// then goes back twice and opens Frame_0, the member list.
				string aRecruit = aLeader.Run("click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/ManageBtn", "wait 4", "click " + A + "Group/Frame/Frame_1",
					"wait 4", "click " + A + "Group/Frame/Frame_2", "wait 5", "click " + A + "Member/Frame/Frame/MemberBtn", "wait 1", "click " + cOk, "wait 4",
					"dump " + cBox, "click " + cOk, "click " + cBack, "wait 2", "click " + cBack, "wait 2", "click " + A + "Group/Frame/Frame_0", "wait 5",
					"dump " + A + "Member");
				// The member reopens the guild from the lobby to see the same member list from its
				// own side.
				string aMembers = aMember.Run("click " + cBack, "wait 2", "click " + cBack, "wait 2", "click " + cGroupBtn, "wait 8",
					"click " + A + "MainGroup_1/ManageBtn", "wait 4", "click " + A + "Group/Frame/Frame_0", "wait 5", "dump " + A + "Member");
				Assert.DoesNotContain("Exception", aLeader.Err + aMember.Err);
				Assert.Contains("GroupJoin/Frame/Frame_0/Word_Name text=\"Leader : Lead3\"", aList);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>Your request to join", aList);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>The player joined", aRecruit);
				foreach (string aScreen in new[] { aRecruit, aMembers })
				{
					Assert.Contains("text=\"Lead3\"", aScreen);
					Assert.Contains("text=\"Memb3\"", aScreen);
				}
				// Both leader and recruit are in the server's only guild.
				Assert.Equal(2, aRun.mServer.mState.mGuildAy.Single().Members.Count());
			}
		}
	}

	[Fact]
	public void SearchesAGuildByName_AndApplies()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Guild aGuild;
			lock (aRun.mServer.mState)
			{
				GameServer.State aState = aRun.mServer.mState;
				// Lead names the guild Tigers. It is renamed before any client sees it, so the
				// search has to find Wolves.
				aGuild = Lead(aState, aState.CreatePlayer(aState.GetAccount("rival", "rival"), new TCreateRole { Name = "Rival", PlayerKind = 1 }));
				aGuild.mName = "Wolves";
			}
			Prepare(aRun, "Memb4", (s, p) => { });
			// Frame#3 opens SearchGroup. After the failed search the screen is left and reopened
			// before the second search.
			string aScreen = aRun.Play(Join(GameRun.ToLobby("guildmemb4", "Memb4"), new[] {
				"click " + cGroupBtn, "wait 5", "click " + A + "Group/Frame/Frame#3", "wait 4",
				// A name no guild has.
				"type " + A + "SearchGroup/InputInfo Bears", "click " + A + "SearchGroup/SearchBtn", "wait 4", "dump " + cBox, "click " + cOk,
				"click " + cBack, "wait 2", "click " + A + "Group/Frame/Frame#3", "wait 2",
				"type " + A + "SearchGroup/InputInfo wol", "click " + A + "SearchGroup/SearchBtn", "wait 5", "dump " + A + "GroupJoin",
				"click " + A + "GroupJoin/Frame/Frame/JoinBtn", "wait 4", "dump " + cBox }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>No guild found.", aScreen);
			// The lower-case part "wol" found Wolves, so the search matches part of the name
			// whatever its case.
			Assert.Contains("GroupJoin/Frame/Frame/Word_Title text=\"Wolves\"", aScreen);
			Assert.Contains("GroupJoin/Frame/Frame/Word_Name text=\"Leader : Rival\"", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Your request to join", aScreen);
			// mApplicants has empty slots. Only one slot is filled, and it holds Memb4.
			Assert.Equal("Memb4", aGuild.mApplicants.Single(p => p != null).mName);
		}
	}

	[Fact]
	public void AppointsKicksAndLeaves_SeenOnBothClients()
	{
		using (GameRun aRun = new GameRun())
		using (GameRun aRun2 = new GameRun(aRun))
		using (GameRun aRun3 = new GameRun(aRun))
		{
			// Enter takes mGuildAy[0], so a member is entered only once the leader's guild exists.
			// Without this condition, a member's callback could run before the leader's.
			Func<GameServer.State, bool> aHasGuild = s => s.mGuildAy.Count > 0;
			Prepare(aRun, "Lead7", (s, p) => Lead(s, p));
			Prepare(aRun, "MembA", (s, p) => Enter(s.mGuildAy[0], p), aHasGuild);
			Prepare(aRun, "MembB", (s, p) => Enter(s.mGuildAy[0], p), aHasGuild);
			using (LiveHost aLeader = new LiveHost(aRun))
			using (LiveHost aMemberA = new LiveHost(aRun2))
			using (LiveHost aMemberB = new LiveHost(aRun3))
			{
				// All three clients log in at once. Every later step starts after all three are in
				// the lobby.
				Task.WaitAll(Task.Run(() => aLeader.Run(GameRun.ToLobby("guildlead7", "Lead7"))), Task.Run(() => aMemberA.Run(GameRun.ToLobby("guildmembA", "MembA"))),
					Task.Run(() => aMemberB.Run(GameRun.ToLobby("guildmembB", "MembB"))));
				// The manage screen, then Frame_1 twice and Frame, lead to the member list. Until
				// then waits for MembA's row to appear in the dump.
				string aList = aLeader.Run("click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/ManageBtn", "wait 4", "click " + A + "Group/Frame/Frame_1",
					"wait 4", "click " + A + "Group/Frame/Frame_1", "wait 4", "click " + A + "Group/Frame/Frame");
				aList = aLeader.Until("text=\"MembA\"", A + "Member");
				// MembA's row is found by name through InRow rather than by position. The same
				// button later turns the assistant back into a plain member.
				string aAppointBtn = "click " + A + "Member/Frame/" + InRow(aList, "MembA", "MemberBtn");
				string aAppoint = aLeader.Run(aAppointBtn, "wait 1", "click " + cOk, "wait 4", "dump " + cBox, "click " + cOk);
				// Member A opens its own member list to read its new post.
				string aSeen = aMemberA.Run("click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/ManageBtn", "wait 4", "click " + A + "Group/Frame/Frame_0",
					"wait 5", "dump " + A + "Member");
				// An assistant can't be removed: back to a plain member first, then out.
				aList = aLeader.Run(aAppointBtn, "wait 1", "click " + cOk, "wait 4", "click " + cOk, "click " + cBack, "wait 2", "click " + cBack, "wait 2",
					"click " + A + "Group/Frame/Frame_3");
				// Frame_3 opens the list that removal is made from, and MembA's row is looked up
				// again there.
				aList = aLeader.Until("text=\"MembA\"", A + "Member");
				string aKick = aLeader.Run("click " + A + "Member/Frame/" + InRow(aList, "MembA", "MemberBtn"), "wait 1", "click " + cOk, "wait 4", "dump " + cBox,
					"click " + cOk);
				// Member A's client gets the removal box without doing anything; it only waits and
				// dumps.
				string aKicked = aMemberA.Run("wait 2", "dump " + cBox);
				// Member B leaves by itself through the manage screen's Frame_2 and a
				// confirmation.
				string aLeave = aMemberB.Run("click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/ManageBtn", "wait 4", "click " + A + "Group/Frame/Frame_2",
					"wait 1", "click " + cOk, "wait 4", "dump " + cBox);
				string aLeft = aLeader.Run("click " + cBack, "wait 2", "click " + cBack, "wait 2", "click " + A + "Group/Frame/Frame_0", "wait 5", "dump " + A + "Member");
				Assert.DoesNotContain("Exception", aLeader.Err + aMemberA.Err + aMemberB.Err);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>The post was changed.", aAppoint);
				// The post is read from MembA's own row in member A's list.
				Assert.Contains(InRow(aSeen, "MembA", "Word_Position") + " text=\"Post:Assistant\"", aSeen);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>The member was removed.", aKick);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>You were removed", aKicked);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>You left the guild.", aLeave);
				Assert.Contains("text=\"Lead7\"", aLeft);
				Assert.DoesNotContain("text=\"MembA\"", aLeft);
				Assert.DoesNotContain("text=\"MembB\"", aLeft);
				// Only the leader is left in the guild on the server.
				Assert.Equal("Lead7", aRun.mServer.mState.mGuildAy[0].Members.Single().mPlayer.mName);
			}
		}
	}

	// G7: the leader starts a dismissal and calls it off, each with its text; the posts and recruit lists read a member
	// and an applicant online now as just online, though the leader's clock came with a login two minutes back, and a
	// member last online 30 hours back as a day ago.
	[Fact]
	public void DismissesAndCallsOff_ListsShowOnlinePlayersJustOnline()
	{
		// The two Links log MembD and ApplD in before Prepare's callback runs. Their characters
		// therefore exist to be found by name, and both stay online for the 0 min rows.
		using (GameRun aRun = new GameRun())
		using (Link aMember = new Link(aRun, "linkMembD0000", "linkpass", "MembD"))
		using (Link aApplicant = new Link(aRun, "linkApplD0000", "linkpass", "ApplD"))
		{
			GameServer.State aState = aRun.mServer.mState;
			GameServer.State.Guild aGuild = null;
			Prepare(aRun, "Lead11", (s, p) =>
			{
				aGuild = Lead(s, p);
				Enter(aGuild, s.mPlayers.Single(x => x.mName == "MembD"));
				aGuild.mApplicants[0] = s.mPlayers.Single(x => x.mName == "ApplD");
				aGuild.mApplicants[0].mBase.Gang.ApplyID = aGuild.mID;
				// AwayD is made and entered without logging in. Being last online 30 hours before
				// now reads as 1 day, since 30 / 24 is rounded down.
				GameServer.State.Player aAway = s.CreatePlayer(s.GetAccount("awayD", "awayD"), new TCreateRole { Name = "AwayD", PlayerKind = 1 });
				Enter(aGuild, aAway);
				s.mLastOnline[aAway.mBase.ManID] = s.Now.AddHours(-30);
			});
			using (LiveHost aLeader = new LiveHost(aRun))
			{
				// The shift lasts only for the leader's login, so the client's clock starts two
				// minutes behind. It is reset before any list is read.
				lock (aState) aState.mClockShift = TimeSpan.FromMinutes(-2);
				aLeader.Run(GameRun.ToLobby("guildlead11", "Lead11"));
				lock (aState) aState.mClockShift = TimeSpan.Zero;
				// The member list is reached through Frame_1 twice and Frame, and the applicant
				// list through Frame_2. Both dumps go into one string.
				string aLists = aLeader.Run("click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/ManageBtn", "wait 4", "click " + A + "Group/Frame/Frame_1",
					"wait 4", "click " + A + "Group/Frame/Frame_1", "wait 4", "click " + A + "Group/Frame/Frame", "wait 5", "dump " + A + "Member",
					"click " + cBack, "wait 2", "click " + cBack, "wait 2", "click " + A + "Group/Frame/Frame_2", "wait 5", "dump " + A + "Member");
				// Frame_4 opens DissolveGroup, and the first DissolveBtn press starts the
				// dismissal.
				string aStart = aLeader.Run("click " + cBack, "wait 2", "click " + A + "Group/Frame/Frame_4", "wait 3",
					"click " + A + "DissolveGroup/DissolveBtn", "wait 4", "dump " + cBox, "click " + cOk, "wait 1");
				// This value is read between the two presses. Starting sets the countdown to
				// GuildDismissDays, and calling off sets it back to 0.
				int aDays = aGuild.mDismissDay;
				string aCallOff = aLeader.Run("click " + A + "DissolveGroup/DissolveBtn", "wait 4", "dump " + cBox, "click " + cOk);
				Assert.DoesNotContain("Exception", aLeader.Err);
				Assert.Contains("Word_PlayerName text=\"MembD\"", aLists);
				Assert.Contains("Word_PlayerName text=\"ApplD\"", aLists);
				// The rows of MembD and ApplD both read 0 min, despite the two-minute clock shift.
				Assert.Equal(2, Regex.Matches(aLists, "Word_Rank text=\"<color=#66ffff>Last online:0 min<").Count);
				Assert.Contains(InRow(aLists, "AwayD", "Word_Rank") + " text=\"<color=#66ffff>Last online:1 days<", aLists);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>The guild will be dismissed.", aStart);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>The dismissal was called off", aCallOff);
				Assert.Equal(GameServer.State.GuildDismissDays, aDays);
				Assert.Equal(0, aGuild.mDismissDay);
			}
		}
	}

	// G8: the armoury's three investments make the 1000 experience its level 1 row asks and give as much granary, of
	// which some is given (more than is left is refused); the diamonds given show in the guild info at once, and the
	// granary lifts the guild to level 2, so the armoury rises to level 2. The contribution and granary screens were
	// first opened before the investments, when the player had none of either.
	[Fact]
	public void DonatesEachKind_GranaryFromInvesting_TheGuildAndABuildingRise()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Guild aGuild = null;
			GameServer.State.Player aLeader = null;
			Prepare(aRun, "Lead8", (s, p) =>
			{
				aGuild = Lead(s, p);
				// 900 contribution and 4900 granary sit just under level 1's row of 1000 and 5000.
				// The 100 diamonds and 100 granary given later lift the guild to exactly that row.
				aGuild.mContribution = 900;
				aGuild.mGranary = 4900;
				// ATKLV is the armoury level that the final upgrade raises to 2.
				p.mBase.ATKLV = 1;
				aLeader = p;
			});
			// In the donation list, Frame_1 is diamonds, #2 is contribution and #3 is granary.
			// Frame_2 of BuildingCreate is the armoury.
			string aDonate = "click " + A + "DonatuinGroup_List/Frame/Frame_1", aArmoury = "click " + A + "BuildingCreate/Frame/Frame_2";
			string aInvest = "click " + A + "BuildingDetail/BuildBtn";
			string aScreen = aRun.Play(Join(GameRun.ToLobby("guildlead8", "Lead8"), new[] {
				"click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/BuildBtn", "wait 5",
				// The contribution and granary screens, opened and left with nothing to give.
				"click " + A + "BuildingCreate/Frame/Frame_1", "wait 5", aDonate + "#2", "wait 4", "click " + cBack, "wait 2", aDonate + "#3", "wait 4",
				"click " + cBack, "wait 2", "click " + cBack, "wait 2",
				// The three investments: 10000, 20000 and 60000 money, 0, 10 and 90 diamonds, for 100 + 210 + 690 experience.
				aArmoury, "wait 5", aInvest, "wait 4", aInvest, "wait 4", aInvest, "wait 4", "click " + cBack, "wait 2", "click " + A + "BuildingCreate/Frame/Frame_1", "wait 5",
				// Diamonds: 100 given (they become contribution), then more than the 1800 left.
				aDonate, "wait 4", "type " + A + "DonationGroup/InputInfo 100", "click " + A + "DonationGroup/Btn", "wait 4", "dump " + cBox, "click " + cOk, "wait 2",
				aDonate, "wait 2", "type " + A + "DonationGroup/InputInfo 5000", "click " + A + "DonationGroup/Btn", "wait 2", "dump " + cBox, "click " + cOk, "click " + cBack, "wait 2",
				// Contribution: 50 of the 1100 (1000 from investing, 100 from the diamonds), then more than the 1050 left.
				aDonate + "#2", "wait 4", "type " + A + "DonationGroup_Items/InputInfo 50", "click " + A + "DonationGroup_Items/Btn", "wait 4", "dump " + cBox, "click " + cOk, "wait 2",
				aDonate + "#2", "wait 2", "type " + A + "DonationGroup_Items/InputInfo 5000", "click " + A + "DonationGroup_Items/Btn", "wait 2", "dump " + cBox, "click " + cOk, "click " + cBack, "wait 2",
				// Granary: 100 of the 1000 the investments gave, then more than the 900 left.
				aDonate + "#3", "wait 4", "type " + A + "DonationGroup_Foods/InputInfo 100", "click " + A + "DonationGroup_Foods/Btn", "wait 4", "dump " + cBox, "click " + cOk, "wait 2",
				aDonate + "#3", "wait 2", "type " + A + "DonationGroup_Foods/InputInfo 5000", "click " + A + "DonationGroup_Foods/Btn", "wait 2", "dump " + cBox, "click " + cOk,
				"click " + cBack, "wait 2", "click " + cBack, "wait 2", "click " + cBack, "wait 3", "click " + A + "MainGroup_1/Up/GroupInfoBth", "wait 4", "dump " + A + "GroupInfo",
				"click " + A + "GroupInfo/BackBtn", "wait 1", "click " + A + "MainGroup_1/BuildBtn", "wait 5", aArmoury, "wait 5",
				"click " + A + "BuildingDetail/UpgradeBtn", "wait 4", "dump " + cBox, "click " + cOk, "wait 1", "dump " + A + "BuildingDetail/Word_LV" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			// Only the amounts over what is left are refused.
			Assert.Single(Regex.Matches(aScreen, "You don't have that much con"));
			Assert.Single(Regex.Matches(aScreen, "You don't have that much gra"));
			// There are three accepted donations, one of each kind, and each over-large amount
			// gets its own refusal.
			Assert.Equal(3, Regex.Matches(aScreen, "Thank you for your").Count);
			Assert.Contains("You don't have that many di", aScreen);
			Assert.Contains("You don't have that much con", aScreen);
			Assert.Contains("You don't have that much gra", aScreen);
			Assert.Contains("GroupInfo/Word_LV label=\"Level:2\"", aScreen);
			// This is 900 plus the 100 diamonds given.
			Assert.Contains("GroupInfo/Word_Active text=\"<color=#000000>Contribution:1000</color>\"", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Done.", aScreen);
			Assert.Contains("BuildingDetail/Word_LV text=\"LV2\"", aScreen);
			// Donated diamonds end up in mGlory, and donated contribution in mRes.
			Assert.Equal(100, aGuild.mGlory);
			Assert.Equal(50, aGuild.mRes);
			Assert.Equal(2, aGuild.mLV);
			// The armoury's level 2 took the guild's 5000 granary.
			Assert.Equal(0, aGuild.mGranary);
			// This is the 1000 granary from investing, less the 100 given.
			Assert.Equal(900, aGuild.Leader.mAllGranary);
			Assert.Equal(2, aLeader.mBase.ATKLV);
			// This is 2000, less the 100 diamonds spent on investments and the 100 given.
			Assert.Equal(1800u, aLeader.mBase.KeepData.Diamond);
		}
	}

	[Fact]
	public void BuysLuckyBags_TheCounterRisesToTheLimit()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Guild aGuild = null;
			// The guild is set to level 2 and the leader to 150 contribution. The three bags
			// bought leave 50.
			Prepare(aRun, "Lead9", (s, p) => { aGuild = Lead(s, p); aGuild.mLV = 2; aGuild.Leader.mContribution = 150; });
			// Frame is the small bag and Frame#2 the large one, and each counter reads
			// bought/limit.
			string aBuy = "click " + A + "LuckyBagStore/Frame/Frame/Btn", aCount = "dump " + A + "LuckyBagStore/Frame/Frame/Word_Num";
			string aScreen = aRun.Play(Join(GameRun.ToLobby("guildlead9", "Lead9"), new[] {
				"click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/StoreBtn", "wait 6", "click " + A + "GroupStore/Frame/Frame_4", "wait 6", aCount, aCount + "#2",
				aBuy, "wait 1", "click " + cOk, "wait 4", "dump " + cBox, "click " + cOk, "wait 1", aCount,
				aBuy, "wait 1", "click " + cOk, "wait 4", "click " + cOk, "wait 1", aCount,
				aBuy, "wait 1", "dump " + cBox, "click " + cOk,
				aBuy + "#2", "wait 1", "click " + cOk, "wait 4", "dump " + cBox, "click " + cOk, "wait 1", aCount + "#2",
				aBuy + "#2", "wait 1", "dump " + cBox }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			// The small bag's counter must read 0/2, then 1/2, then 2/2 in dump order. The third
			// small buy and the second large buy get the limit box at once, with no confirmation
			// before it.
			int aAt = aScreen.IndexOf("0/2");
			Assert.True(aAt >= 0 && aScreen.IndexOf("1/2", aAt) > aAt && aScreen.IndexOf("2/2", aAt) > aScreen.IndexOf("1/2", aAt), aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>You bought Small lucky bag.", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>You bought Large lucky bag.", aScreen);
			// The large bag's own counter, then its limit.
			aAt = aScreen.IndexOf("0/1");
			Assert.True(aAt >= 0 && aScreen.IndexOf("1/1", aAt) > aAt, aScreen);
			// Two refusals are expected: the third small bag and the second large one.
			Assert.Equal(2, Regex.Matches(aScreen, "Main_Word text=\"<color=#FFFFFF>You have bought as many").Count);
			// GuildStoreBuys counts per player and per item: two small bags and one large.
			Assert.Equal(2, aRun.mServer.mState.GuildStoreBuys(aGuild.Leader.mPlayer)[0]);
			Assert.Equal(1, aRun.mServer.mState.GuildStoreBuys(aGuild.Leader.mPlayer)[1]);
			Assert.Equal(50, aGuild.Leader.mContribution);
		}
	}

	[Fact]
	public void OpensAGuildBossStage_EntersAndAttacks()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State.Guild aGuild = null;
			// 500 glory pays for the stage. Opening it takes 100, leaving 400.
			Prepare(aRun, "Lead10", (s, p) => { aGuild = Lead(s, p); aGuild.mGlory = 500; });
			using (LiveHost aLeader = new LiveHost(aRun))
			{
				aLeader.Run(GameRun.ToLobby("guildlead10", "Lead10"));
				string aList = aLeader.Run("click " + cGroupBtn, "wait 8", "click " + A + "MainGroup_1/FightBtn", "wait 6", "dump " + A + "GroupWar_List");
				// The first stage, opened with glory.
				string aFight = aLeader.Run("click " + A + "GroupWar_List/Frame/Frame", "wait 2", "click " + A + "KeyCheckFrame/Button_1", "wait 2", "click " + cOk,
					"wait 12", "click " + A + "GroupWar_Boss/BCBtn", "wait 4", "dump " + A + "GroupWar_Boss");
				// The single ranking entry is the leader's damage from the first attack.
				uint aDamage = aGuild.mInjure.Single().Value;
				// The next hit beats the boss: the reward, then the settlement.
				lock (aRun.mServer.mState) aGuild.mBossHP = 1;
				// The script waits before the second attack. With 1 HP left, that hit counts 1
				// damage, so the entry becomes aDamage + 1, the boss is cleared, and the reward
				// box names the last hit.
				string aEnd = aLeader.Run("wait 60", "click " + A + "GroupWar_Boss/BCBtn", "wait 4", "dump " + cBox, "click " + cOk, "wait 4", "dump " + A + "InfoBox");
				Assert.DoesNotContain("Exception", aLeader.Err);
				Assert.Contains("GroupWar_List/Frame/Frame/Word_WarName text=\"<color=#FFFF98>Bandit camp</color>\"", aList);
				Assert.Contains("GroupWar_List/Frame/Frame/Word_WarName#2 text=\"<color=#FFFF98>Rebel fort</color>\"", aList);
				// The attack's damage is recorded and shown in the ranking.
				Assert.True(aDamage > 0);
				Assert.Equal(400, aGuild.mGlory);
				Assert.Contains("Word_NowRank text=\"1. <color=#66FF00>Lead10</color> <color=#FF0000>" + aDamage + "</color>", aFight);
				Assert.Contains("Main_Word text=\"<color=#FFFFFF>Boss rewards", aEnd);
				Assert.Contains("Last hit: Lead10", aEnd);
				Assert.Null(aGuild.mBoss);
				Assert.Equal(aDamage + 1, aGuild.mInjure.Single().Value);
			}
		}
	}

	// A message of the given bytes as the client sends it.
	static GameServer.Packet Msg(byte iMain, byte iSub, params byte[] iBytes)
	{
		// The bytes are put one by one after the main and sub codes. Amounts wider than a byte are
		// built with Packet.Put directly instead.
		GameServer.Packet aPacket = new GameServer.Packet(iMain, iSub);
		foreach (byte b in iBytes) aPacket.Put(b);
		return aPacket;
	}

	// The server's guild rules: only the leader opens a boss stage, the guild's glory must cover it and opens it once
	// a day, one stage at a time, no key no key opening; an assistant needs level 50 and can't be removed; nobody gives
	// more contribution than they have.
	[Fact]
	public void GuildBossPostAndDonationRules()
	{
		using (GameRun aRun = new GameRun())
		using (Link aLeader = new Link(aRun, "linkLeadR0000", "linkpass", "LeadR"))
		using (Link aMember = new Link(aRun, "linkMembR0000", "linkpass", "MembR"))
		{
			GameServer.State aState = aRun.mServer.mState;
			GameServer.State.Guild aGuild;
			lock (aState)
			{
				aGuild = Lead(aState, aState.mPlayers.Single(p => p.mName == "LeadR"));
				Enter(aGuild, aState.mPlayers.Single(p => p.mName == "MembR"));
				aGuild.mGlory = 150;
			}
			// Replies to a stage request start 13, 8, 1, with the result code at byte 3. The
			// requests carry 5, a stage number and an opening kind.
			byte[] aOpened = { 13, 8, 1 };
			// Each raw test sends this same first request and waits for its 14, 1, 13 answer.
			aLeader.Ask(Msg(14, 1, 20), new byte[] { 14, 1, 13 });
			// The results are 9 when the member asks, 10 for stage 12 at 150 glory, 8 for kind 1
			// without a key, 7 when stage 11 opens for 100 glory, and 6 when another stage is
			// asked while one is open.
			Assert.Equal(9, aMember.Ask(Msg(13, 8, 5, 11, 2), aOpened)[3]);
			Assert.Equal(10, aLeader.Ask(Msg(13, 8, 5, 12, 2), aOpened)[3]);
			Assert.Equal(8, aLeader.Ask(Msg(13, 8, 5, 11, 1), aOpened)[3]);
			Assert.Equal(7, aLeader.Ask(Msg(13, 8, 5, 11, 2), aOpened)[3]);
			Assert.Equal(6, aLeader.Ask(Msg(13, 8, 5, 12, 2), aOpened)[3]);
			// With the boss cleared, the same stage again gives 12, and glory stays at 150 − 100 =
			// 50.
			lock (aState) aGuild.mBoss = null;
			Assert.Equal(12, aLeader.Ask(Msg(13, 8, 5, 11, 2), aOpened)[3]);
			Assert.Equal(50, aGuild.mGlory);

			// Post changes are answered with 14, 1, 1, 4 and the code at byte 4. The member is
			// refused with 6 at first, and once raised to level 50 the same request gives 1.
			byte[] aAppoint = { 14, 1, 1, 4 };
			Assert.Equal(6, aLeader.Ask(Msg(14, 1, 4, 2, 2), aAppoint)[4]);
			lock (aState) aGuild.mMembers[1].mPlayer.mBase.LV = 50;
			Assert.Equal(1, aLeader.Ask(Msg(14, 1, 4, 2, 2), aAppoint)[4]);
			// Removing the assistant is refused with 2, so both stay members.
			Assert.Equal(2, aLeader.Ask(Msg(14, 1, 7, 2), new byte[] { 14, 1, 1, 7 })[4]);
			Assert.Equal(2, aGuild.Members.Count());

			// Kind 2 is a contribution donation, with the amount 1 sent as an int. The member has
			// no contribution, so the answer is 3.
			Assert.Equal(3, aMember.Ask(new GameServer.Packet(14, 1).Put((byte)21).Put((byte)2).Put(1), 14, 1, 21)[3]);
		}
	}

	// What gives a member granary: an investment in a building, as much as the experience it makes (a diamond donation
	// gives none). A guild rises once its contribution and granary reach its level's row, up to the table's last level;
	// a building can't pass the guild's level, and rising from level 1 spends that row's experience and the guild's granary.
	[Fact]
	public void GranaryAndGuildLevelRules()
	{
		using (GameRun aRun = new GameRun())
		using (Link aLeader = new Link(aRun, "linkLeadG0000", "linkpass", "LeadG"))
		{
			GameServer.State aState = aRun.mServer.mState;
			GameServer.State.Guild aGuild;
			GameServer.State.Player aPlayer;
			lock (aState)
			{
				aPlayer = aState.mPlayers.Single(p => p.mName == "LeadG");
				aGuild = Lead(aState, aPlayer);
				// The money and diamonds cover the first two investments: 10000 + 20000 money and
				// 0 + 10 diamonds. Contribution 999 is one short of level 1's row, and granary
				// 4900 is a hundred short.
				aPlayer.mBase.Money = 100000;
				aPlayer.mBase.KeepData.Diamond = 100;
				aPlayer.mBase.ATKLV = 1;
				aGuild.mContribution = 999;
				aGuild.mGranary = 4900;
			}
			aLeader.Ask(Msg(14, 1, 20), new byte[] { 14, 1, 13 });
			aLeader.Ask(Msg(14, 2, 1, 1), 14, 2, 1, 1);
			aLeader.Ask(Msg(14, 2, 1, 1), 14, 2, 1, 1);
			// The two investments make 100 + 210 experience, and the leader gets as much granary.
			Assert.Equal(310, aGuild.Leader.mAllGranary);
			// Upgrading the armoury is refused with 10 while the guild is at level 1, since a
			// building can't pass the guild's level.
			Assert.Equal(10, aLeader.Ask(Msg(14, 2, 2, 1), 14, 2, 2)[3]);

			// Kind 3 gives 100 granary, so the guild's granary reaches 5000, but at 999
			// contribution the guild stays at level 1.
			aLeader.Ask(new GameServer.Packet(14, 1).Put((byte)21).Put((byte)3).Put(100), 14, 1, 21);
			Assert.Equal(1, aGuild.mLV);
			// A one-diamond donation (kind 1) adds 1 contribution, reaching 1000. It gives no
			// granary, so the 210 left is 310 less the 100 given.
			Assert.Equal(2, aLeader.Ask(new GameServer.Packet(14, 1).Put((byte)21).Put((byte)1).Put(1), 14, 1, 2, 1)[4]);
			Assert.Equal(210, aGuild.Leader.mAllGranary);

			// The refusal is now 11 instead of 10: the guild level no longer blocks the upgrade,
			// and the armoury's experience falls short.
			Assert.Equal(11, aLeader.Ask(Msg(14, 2, 2, 1), 14, 2, 2)[3]);
			// Filling the armoury's experience to level 1's 1000 lets the upgrade through, and the
			// upgrade spends the guild's 5000 granary.
			lock (aState) aState.BuildingOf(aPlayer).mExp[1] = 1000;
			aLeader.Ask(Msg(14, 2, 2, 1), 14, 2, 1, 2);
			Assert.Equal(2, aPlayer.mBase.ATKLV);
			Assert.Equal(0, aGuild.mGranary);

			lock (aState)
			{
				// At level 2 the row asks 3000 contribution and 15000 granary. At level 3, the
				// table's last, the guild can't rise whatever it holds.
				aGuild.mContribution = 3000;
				aGuild.mGranary = 14999;
				Assert.False(GameServer.State.CanRise(aGuild));
				aGuild.mGranary = 15000;
				Assert.True(GameServer.State.CanRise(aGuild));
				aGuild.mLV = 3;
				Assert.False(GameServer.State.CanRise(aGuild));
			}
		}
	}
}
