using Xunit;

// The start: the host boots the game through MGameSys to its login screen.
public class BootTests
{
	[Fact]
	public void BootsToTheLoginMenu_AndAgainWithTheSavedData()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = aRun.Play("wait 20", "dump");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("UIRoot/Camera/Anchor/LoginMenu_4/StartBtn", aScreen);
			Assert.Contains("UIRoot/Camera/Anchor/LoginMenu_4/Ver text=", aScreen);

			// The second boot reads the saved files back and asks about the soldier pack first.
			aScreen = aRun.Play("wait 20", "dump UIRoot/Camera/Anchor/Reminder", "click UIRoot/Camera/Anchor/Reminder/CancelBtn", "wait 20", "dump");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("UIRoot/Camera/Anchor/Reminder/Word_Title", aScreen);
			Assert.Contains("UIRoot/Camera/Anchor/LoginMenu_4/StartBtn", aScreen);
		}
	}

	[Fact]
	public void WithoutTheServer_ShowsTheConnectionErrorBox()
	{
		using (GameRun aRun = new GameRun(false))
		{
			string aScreen = aRun.Play("wait 15", "dump");
			Assert.Contains("InfoBox/SystemFrame/Main_Word text=\"<color=#FFFFFF>Could not connect", aScreen);
			Assert.DoesNotContain("LoginMenu_4", aScreen);
		}
	}

	// The guild hub's three entries are clones on one path: "#N" taps the Nth as dump numbers them, and typing keeps
	// the text as given.
	[Fact]
	public void TheNthRowOfOnePath_IsTapped_AndTextIsTypedAsGiven()
	{
		using (GameRun aRun = new GameRun())
		{
			const string G = GameRun.cAnchor + "Group/Frame/Frame";
			string aScreen = aRun.Play(System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Concat(GameRun.ToLobby("hostrows1", "Rows1"), new[] {
				"click " + GameRun.cAnchor + "MainMenu_1/MainUi_Down/GroupBtn", "wait 3", "dump " + GameRun.cAnchor + "Group",
				"click " + G + "#2", "wait 3", "dump " + GameRun.cAnchor + "InfoBox", "click " + GameRun.cAnchor + "InfoBox/SystemFrame/Button_2", "wait 1",
				"click " + G + "#3", "wait 3", "type " + GameRun.cAnchor + "SearchGroup/InputInfo  Ti gers ", "dump " + GameRun.cAnchor + "SearchGroup" })));
			Assert.Contains(G + "/Word_TitleName#2 text=\"<color=#ffff99>Join a guild", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>No guild found.", aScreen);
			Assert.Contains("SearchGroup/InputInfo input=\" Ti gers \"", aScreen);
		}
	}
}
