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
}
