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
			Assert.Contains("UIRoot/Camera/Anchor/LoginMenu_4", aScreen);

			aScreen = aRun.Play("wait 20", "dump");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("UIRoot/Camera/Anchor/LoginMenu_4", aScreen);
		}
	}

	[Fact]
	public void WithoutTheServer_ShowsTheConnectionErrorBox()
	{
		using (GameRun aRun = new GameRun(false))
		{
			string aScreen = aRun.Play("wait 15", "dump");
			Assert.Contains("Could not", aScreen);
			Assert.DoesNotContain("LoginMenu_4", aScreen);
		}
	}
}
