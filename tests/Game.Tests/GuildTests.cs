using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// Guild jobs: from the lobby's guild button to the guild hub, founding a guild, the guild scene and its screens.
public class GuildTests
{
	const string A = "UIRoot/Camera/Anchor/";

	// From the first start to the lobby with a new game account and character.
	static string[] ToLobby(string iAccount, string iName)
	{
		return new[] { "wait 15", "click " + A + "LoginMenu_4/StartBtn", "wait 10", "click " + A + "IDSelect/MainFrame", "wait 5",
			"click " + A + "IDBind_2/Frame_1", "wait 5", "type " + A + "IDSet/InputWordID " + iAccount, "type " + A + "IDSet/InputWordPW secret1",
			"type " + A + "IDSet/InputWordPW2 secret1", "click " + A + "IDSet/SetBtn", "wait 10", "click " + A + "SeverSelect/Frame_1", "wait 20",
			"click " + A + "NewbieTeach/FullMask", "wait 3", "type " + A + "PlayerName/InputWordName " + iName, "click " + A + "PlayerName/OkBtn",
			"wait 10", "click " + A + "NewbieTeach/FullMask", "wait 5", "click " + A + "SelectBtn/RoleBtn_1", "wait 5", "click " + A + "SortInfo/OkBtn", "wait 30" };
	}

	// As soon as the character named iName exists on the server, it gets what founding or joining a guild takes.
	static Task Grow(GameRun iRun, string iName, ushort iLV)
	{
		GameServer.State aState = iRun.mServer.mState;
		return Task.Run(() =>
		{
			for (int i = 0; i < 6000; i++)
			{
				lock (aState)
				{
					GameServer.State.Player aPlayer = aState.mPlayers.FirstOrDefault(p => p.mName == iName);
					if (aPlayer != null)
					{
						aPlayer.mBase.LV = iLV;
						aPlayer.mBase.Money = 600000;
						aPlayer.mBase.KeepData.Diamond = 2000;
						return;
					}
				}
				Thread.Sleep(20);
			}
		});
	}

	static string[] Join(params string[][] iParts) { return iParts.SelectMany(p => p).ToArray(); }

	[Fact]
	public void FoundsAGuild_AndEntersTheGuildScene()
	{
		using (GameRun aRun = new GameRun())
		{
			Grow(aRun, "Lead1", 50);
			string aScreen = aRun.Play(Join(ToLobby("guildlead1", "Lead1"), new[] {
				"click " + A + "Welcome/OkBtn", "wait 2", "click " + A + "Welcome/OkBtn", "wait 3",
				"click " + A + "MainMenu_1/MainUi_Down/GroupBtn", "wait 5", "dump " + A + "Group",
				"click " + A + "Group/Frame/Frame", "wait 3", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 3",
				// A guild needs a name.
				"click " + A + "CreateGroup/CreateBtn", "wait 1", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"type " + A + "CreateGroup/InputName Tigers", "type " + A + "CreateGroup/InputInfo Brave and bold",
				"click " + A + "CreateGroup/CreateBtn", "wait 15", "dump " + A + "MainGroup_1" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Group/Frame/Frame/Word_TitleName text=\"<color=#ffff99>Found a guild</color>\"", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Please enter a guild name.", aScreen);
			// The server founded the guild with its leader, took the price, and the guild scene shows it.
			GameServer.State.Guild aGuild = aRun.mServer.mState.mGuildAy.Single();
			Assert.Equal("Tigers", aGuild.mName);
			Assert.Equal("Lead1", aGuild.Leader.mPlayer.mName);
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
				GameServer.State aState = aRun.mServer.mState;
				GameServer.State.Player aRival = aState.CreatePlayer(aState.GetAccount("rival", "rival"), new TCreateRole { Name = "Rival", PlayerKind = 1 });
				aState.CreateGuild(aRival, "Wolves", "Hunt together").mContribution = 900;
			}
			Grow(aRun, "Lead2", 50);
			string aScreen = aRun.Play(Join(ToLobby("guildlead2", "Lead2"), new[] {
				"click " + A + "Welcome/OkBtn", "wait 2", "click " + A + "Welcome/OkBtn", "wait 3",
				"click " + A + "MainMenu_1/MainUi_Down/GroupBtn", "wait 5",
				"click " + A + "Group/Frame/Frame", "wait 3", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 3",
				"type " + A + "CreateGroup/InputName Tigers", "type " + A + "CreateGroup/InputInfo Brave and bold",
				"click " + A + "CreateGroup/CreateBtn", "wait 15",
				"click " + A + "MainGroup_1/RankBtn", "wait 5", "click " + A + "Group/Frame/Frame", "wait 5", "dump " + A + "GroupJoin",
				// Looking at the first guild shows its manifesto.
				"click " + A + "GroupJoin/Frame/Frame_0/LookBtn", "wait 5", "dump UIRoot/Camera/Anchor" }));
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("GroupJoin/Frame/Frame_0/Word_Title text=\"Wolves(S:1)\"", aScreen);
			Assert.Contains("GroupJoin/Frame/Frame_1/Word_Title text=\"Tigers(S:2)\"", aScreen);
			Assert.Contains("GroupJoin/Frame/Frame_1/Word_Name text=\"Leader : Lead2\"", aScreen);
			Assert.Contains("GroupInfo/Word_Name text=\"<color=#000000>Wolves</color>\"", aScreen);
			Assert.Contains("GroupInfo/Word_Num text=\"<color=#000000>Contribution:900</color>\"", aScreen);
			Assert.Contains("GroupInfo/Word_Declaration text=\"<color=#000000>Hunt together</color>\"", aScreen);
		}
	}
}
