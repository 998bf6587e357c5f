using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;

// The host run step by step: each Run sends its commands and returns what they printed once the host has run
// them, so that players can take turns.
public sealed class LiveHost : IDisposable
{
	readonly Process mProcess;
	readonly StringBuilder mOut = new StringBuilder(), mErr = new StringBuilder();
	int mStep;

	public LiveHost(GameRun iRun)
	{
		ProcessStartInfo aStart = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\" --data \"" + iRun.mData + "\"");
		aStart.WorkingDirectory = AppContext.BaseDirectory;
		aStart.RedirectStandardInput = aStart.RedirectStandardOutput = aStart.RedirectStandardError = true;
		aStart.Environment["GAME_WEB_URL"] = "http://127.0.0.1:" + iRun.mWebPort + "/";
		mProcess = Process.Start(aStart);
		mProcess.OutputDataReceived += (s, e) => { lock (mOut) mOut.AppendLine(e.Data); };
		mProcess.ErrorDataReceived += (s, e) => { lock (mErr) mErr.AppendLine(e.Data); };
		mProcess.BeginOutputReadLine();
		mProcess.BeginErrorReadLine();
	}

	public string Err { get { lock (mErr) return mErr.ToString(); } }

	public string Run(params string[] iCommands)
	{
		string aEnd = "no active object at end" + ++mStep;
		int aFrom;
		lock (mOut) aFrom = mOut.Length;
		foreach (string aLine in iCommands) mProcess.StandardInput.WriteLine(aLine);
		mProcess.StandardInput.WriteLine("dump end" + mStep);
		mProcess.StandardInput.Flush();
		for (int i = 0; i < 6000; i++)
		{
			lock (mOut)
			{
				string aPrinted = mOut.ToString(aFrom, mOut.Length - aFrom);
				if (aPrinted.Contains(aEnd)) return aPrinted;
			}
			Thread.Sleep(100);
		}
		throw new TimeoutException("host step " + mStep);
	}

	// Dumps iPath each game second until iSeen shows (a list the server fills may come late on a busy machine).
	public string Until(string iSeen, string iPath)
	{
		string aDump = "";
		for (int i = 0; i < 30 && !aDump.Contains(iSeen); i++) aDump = Run("wait 1", "dump " + iPath);
		return aDump;
	}

	public void Dispose()
	{
		mProcess.StandardInput.WriteLine("quit");
		mProcess.StandardInput.Close();
		if (!mProcess.WaitForExit(60000)) mProcess.Kill(true);
		mProcess.Dispose();
	}
}
