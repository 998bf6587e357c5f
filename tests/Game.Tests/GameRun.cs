using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

// Runs the game as a player would: the stand-in server in this process on ports of its own, the host program as
// a child process fed with commands, its screen dump and log read back.
public class GameRun : IDisposable
{
	// GAME_TEST_PORT moves the first run's ports (game, web = +1) off the default 26802.
	static int sNextPort = int.TryParse(Environment.GetEnvironmentVariable("GAME_TEST_PORT"), out int aPort) ? aPort - 2 : 26800;

	public readonly int mGamePort, mWebPort;
	public readonly string mData = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	public GameServer.Server mServer;
	public string mOut = "", mErr = "";

	// Tests block pool threads while they wait on hosts and players, and the in-process web server answers on the
	// pool: enough threads from the start that its answers don't queue behind them.
	static GameRun() { ThreadPool.SetMinThreads(64, 64); }

	public GameRun(bool iWithServer = true)
	{
		mGamePort = Interlocked.Add(ref sNextPort, 2);
		mWebPort = mGamePort + 1;
		if (!iWithServer) return;
		mServer = new GameServer.Server(GameServer.Program.FindAssets(), mGamePort, mWebPort);
		mServer.Start();
	}

	// A second player (own data folder, so own account) on the server of another run.
	public GameRun(GameRun iServerOf)
	{
		mGamePort = iServerOf.mGamePort;
		mWebPort = iServerOf.mWebPort;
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

	// Off the test thread: as soon as the character named iName is on this run's server (and iReady holds), iThen
	// on the server's memory.
	public Task OnPlayer(string iName, Action<GameServer.State, GameServer.State.Player> iThen,
		Func<GameServer.State, GameServer.State.Player, bool> iReady = null)
	{
		GameServer.State aState = mServer.mState;
		return Task.Run(() =>
		{
			for (int i = 0; i < 6000; i++)
			{
				lock (aState)
				{
					GameServer.State.Player aPlayer = aState.mPlayers.FirstOrDefault(p => p.mName == iName);
					if (aPlayer != null && (iReady == null || iReady(aState, aPlayer)))
					{
						iThen(aState, aPlayer);
						return;
					}
				}
				Thread.Sleep(20);
			}
		});
	}

	public const string cAnchor = "UIRoot/Camera/Anchor/";

	// A player past the tutorial, made on the server for this run's device (the account the device logs in with),
	// with a soldier of each id (Lv 3) besides the leader; sMadePlayerToLobby logs it in to the lobby.
	public GameServer.State.Player MakePlayer(params ushort[] iSoldiers)
	{
		string aDevice = Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes("device:" + Environment.MachineName + ":" + Path.GetFullPath(mData).TrimEnd('/')))).ToLowerInvariant();
		GameServer.State aState = mServer.mState;
		lock (aState)
		{
			GameServer.State.Player aPlayer = aState.CreatePlayer(aState.GetAccount(aDevice, new string(aDevice.Reverse().ToArray())), new TCreateRole { Name = "Tester", PlayerKind = 1 });
			GMark.Is(ref aPlayer.mBase.GameMark, 1, true);
			LeaderOnly(aPlayer.mBase);
			foreach (ushort aID in iSoldiers) GameServer.State.AddSoldier(aPlayer.mBase, aID, 3);
			return aPlayer;
		}
	}

	// The made players hold just the soldiers the tests name beside the leader and his first weapon: the new
	// player's companions (GameServer.State.sFirstMates) and their weapons are gone.
	public static void LeaderOnly(TBaseType iBase)
	{
		for (int i = 1; i < iBase.ItemAy.Length; i++) iBase.ItemAy[i] = new TSaveItem(true);
		for (int i = 1; i < iBase.EItemAy.Length; i++) iBase.EItemAy[i] = new TSaveEItem();
		iBase.TeamDataAy[0].DataAy = new ushort[] { 1, 0, 0, 0, 0 };
	}

	public static readonly string[] sMadePlayerToLobby =
	{
		"wait 20", "click " + cAnchor + "LoginMenu_4/StartBtn", "wait 5", "click " + cAnchor + "IDSelect/MainFrame", "wait 5",
		"click " + cAnchor + "IDBind_2/Frame_1", "wait 5", "type " + cAnchor + "IDSet/InputWordID tester1",
		"type " + cAnchor + "IDSet/InputWordPW secret1", "type " + cAnchor + "IDSet/InputWordPW2 secret1",
		"click " + cAnchor + "IDSet/SetBtn", "wait 10", "click " + cAnchor + "SeverSelect/Frame_1", "wait 40",
		"click " + cAnchor + "Welcome/OkBtn", "wait 3",
	};

	// From the start of a new device to the lobby: registers the ID iID (password secret1), takes the server, names
	// a new character iName with role iRole (1-4) and closes the welcome pages.
	public static string[] ToLobby(string iID, string iName, int iRole = 2)
	{
		return new[]
		{
			"wait 20", "click " + cAnchor + "LoginMenu_4/StartBtn", "wait 2",
			"click " + cAnchor + "IDSelect/MainFrame", "wait 2", "click " + cAnchor + "IDBind_2/Frame_1", "wait 2",
			"type " + cAnchor + "IDSet/InputWordID " + iID, "type " + cAnchor + "IDSet/InputWordPW secret1",
			"type " + cAnchor + "IDSet/InputWordPW2 secret1", "click " + cAnchor + "IDSet/SetBtn", "wait 3",
			"click " + cAnchor + "SeverSelect/Frame/Frame", "wait 8", "click " + cAnchor + "NewbieTeach/FullMask", "wait 8",
			"type " + cAnchor + "PlayerName/InputWordName " + iName, "click " + cAnchor + "PlayerName/OkBtn", "wait 5",
			"click " + cAnchor + "NewbieTeach/FullMask", "wait 8", "click " + cAnchor + "SelectBtn/RoleBtn_" + iRole, "wait 3",
			"click " + cAnchor + "SortInfo/OkBtn", "wait 20",
			"click " + cAnchor + "Welcome/OkBtn", "wait 1", "click " + cAnchor + "Welcome/OkBtn", "wait 3",
		};
	}

	public void Dispose()
	{
		if (mServer != null) mServer.Stop();
		try { Directory.Delete(mData, true); } catch (IOException) { }
	}
}
