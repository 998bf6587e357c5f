using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

public class StageTests
{
	const string A = GameRun.cAnchor;
	const string cBoard = "drag " + A + "PuzzleUI(Clone)/Puzzle/ElementBtn0 ";
	// A finger over the whole board, row by row or column by column: the board is shuffled each time.
	static readonly string[] cSnakes = { cBoard + "535 0 0 -107 -535 0 0 -107 535 0 0 -107 -535 0 0 -107 535 0",
		cBoard + "0 -428 107 0 0 428 107 0 0 -428 107 0 0 428 107 0 0 -428 107 0 0 428" };
	static readonly string[] cToStage101 = { "click " + A + "MainMenu_1/MainUi_Down/FightBtn", "wait 3", "click " + A + "WarKind/NormalBtn", "wait 3",
		"click " + A + "MainWar/Frame/Frame", "wait 3", "click " + A + "SecondWar/Frame/Frame", "wait 5" };
	static readonly string[] cConfirm = { "click " + A + "SoldierHelp/Frame/Frame", "wait 3", "click " + A + "WarConfirm/OkBtn", "wait 30",
		"click " + A + "PuzzleUI(Clone)/AutoFight(Clone)/FightBtn_2", "wait 3" };

	// The host run live: the test sends commands as it goes and gets back what each batch printed.
	sealed class Live : IDisposable
	{
		readonly Process mHost;
		readonly BlockingCollection<string> mLines = new BlockingCollection<string>();
		public readonly StringBuilder mErr = new StringBuilder();
		int mMark;

		public Live(GameRun iRun)
		{
			ProcessStartInfo aStart = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "host.dll") + "\" --data \"" + iRun.mData + "\"");
			aStart.WorkingDirectory = AppContext.BaseDirectory;
			aStart.RedirectStandardInput = aStart.RedirectStandardOutput = aStart.RedirectStandardError = true;
			aStart.Environment["GAME_WEB_URL"] = "http://127.0.0.1:" + iRun.mWebPort + "/";
			mHost = Process.Start(aStart);
			mHost.OutputDataReceived += (s, e) => { if (e.Data != null) mLines.Add(e.Data); };
			mHost.ErrorDataReceived += (s, e) => { lock (mErr) mErr.AppendLine(e.Data); };
			mHost.BeginOutputReadLine();
			mHost.BeginErrorReadLine();
		}

		public string Do(params string[] iCommands)
		{
			string aEnd = "unknown command: end" + (++mMark), aLine;
			foreach (string aCommand in iCommands) mHost.StandardInput.WriteLine(aCommand);
			mHost.StandardInput.WriteLine("end" + mMark);
			mHost.StandardInput.Flush();
			StringBuilder aOut = new StringBuilder();
			while (mLines.TryTake(out aLine, 600000) && aLine != aEnd) aOut.AppendLine(aLine);
			return aOut.ToString();
		}

		public void Dispose()
		{
			mHost.StandardInput.WriteLine("quit");
			mHost.StandardInput.Close();
			if (!mHost.WaitForExit(60000)) mHost.Kill(true);
			mHost.Dispose();
		}
	}

	// Drags on the board until the battle is over; returns every look at the reward screen.
	static string PlayToEnd(Live iLive)
	{
		string aReward = "";
		for (int i = 0; i < 90; i++)
		{
			string aScreen = iLive.Do(cSnakes[i % 2], "wait 2", "dump " + A + "ClearReward");
			if (aScreen.Contains(A + "ClearReward")) aReward += aScreen;
			else if (aReward != "" || aScreen.Contains(A + "MainMenu_1")) break;
		}
		return aReward;
	}

	// The player named iName, once the server has made it, is past the tutorial (GameMark bit 1), with
	// two wood soldiers beside his fire leader.
	static Task PastTutorial(GameRun iRun, string iName, Action<GameServer.State.Player> iMore = null)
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
						GMark.Is(ref aPlayer.mBase.GameMark, 1, true);
						GameServer.State.AddSoldier(ref aPlayer.mBase, 1, 1);
						GameServer.State.AddSoldier(ref aPlayer.mBase, 5, 1);
						aPlayer.mBase.TeamDataAy[0].DataAy = new ushort[] { 1, 2, 3, 0, 0 };
						aPlayer.mBase.LeadPower = 100;
						if (iMore != null) iMore(aPlayer);
						return;
					}
				}
				Thread.Sleep(20);
			}
		});
	}

	[Fact]
	public void Probe()
	{
		using (GameRun aRun = new GameRun())
		using (Live aLive = new Live(aRun))
		{
			Task aMark = PastTutorial(aRun, "Stage2");
			string aOut = aLive.Do(GameRun.ToLobby("stageprobe1", "Stage2"));
			aOut += aLive.Do(cToStage101.Concat(cConfirm).ToArray());
			string aReward = PlayToEnd(aLive);
			aOut += aLive.Do("wait 3", "dump");
			File.WriteAllText("/tmp/stage/out.txt", aOut);
			File.WriteAllText("/tmp/stage/reward.txt", aReward);
			File.WriteAllText("/tmp/stage/err.txt", aLive.mErr.ToString());
			lock (aRun.mServer.mState) { var p = aRun.mServer.mState.mPlayers.First(x => x.mName == "Stage2"); File.WriteAllText("/tmp/stage/state.txt", Newtonsoft.Json.JsonConvert.SerializeObject(p.mBase)); }
		}
	}
}
