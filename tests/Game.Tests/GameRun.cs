using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

// Runs the game as a player would: the stand-in server in this process on ports of its own, the host program as
// a child process fed with commands, its screen dump and log read back.
public class GameRun : IDisposable
{
	static int sNextPort = 26800;

	public readonly int mGamePort, mWebPort;
	public readonly string mData = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public GameServer.Server mServer;
	public string mOut = "", mErr = "";

	public GameRun(bool iWithServer = true)
	{
		mGamePort = Interlocked.Add(ref sNextPort, 2);
		mWebPort = mGamePort + 1;
		if (!iWithServer) return;
		mServer = new GameServer.Server(GameServer.Program.FindAssets(), mGamePort, mWebPort);
		mServer.Start();
	}

	// Runs the host with the commands, one a line, then quit; returns what it printed.
	public string Play(params string[] iCommands)
	{
		ProcessStartInfo aStart = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\" --data \"" + mData + "\"");
		aStart.WorkingDirectory = AppContext.BaseDirectory;
		aStart.RedirectStandardInput = aStart.RedirectStandardOutput = aStart.RedirectStandardError = true;
		aStart.Environment["GAME_WEB_URL"] = "http://127.0.0.1:" + mWebPort + "/";
		using (Process aHost = Process.Start(aStart))
		{
			System.Threading.Tasks.Task<string> aErr = aHost.StandardError.ReadToEndAsync();
			System.Threading.Tasks.Task<string> aOut = aHost.StandardOutput.ReadToEndAsync();
			foreach (string aLine in iCommands) aHost.StandardInput.WriteLine(aLine);
			aHost.StandardInput.WriteLine("quit");
			aHost.StandardInput.Close();
			if (!aHost.WaitForExit(600000)) aHost.Kill(true);
			mOut = aOut.Result;
			mErr = aErr.Result;
		}
		return mOut;
	}

	public void Dispose()
	{
		if (mServer != null) mServer.Stop();
		try { Directory.Delete(mData, true); } catch (IOException) { }
	}
}
