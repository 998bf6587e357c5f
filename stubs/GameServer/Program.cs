// Stand-in for the game's server and web server: TCP game socket on 127.0.0.1:15800, HTTP on 127.0.0.1:15801.
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		// --port N / --web-port N move the servers off 15800 / 15801 (the client then needs GAME_WEB_URL).
		public static int Main(string[] iArgs)
		{
			int aGamePort = 15800, aWebPort = 15801;
			for (int i = 0; i + 1 < iArgs.Length; i++)
			{
				if (iArgs[i] == "--port") aGamePort = int.Parse(iArgs[i + 1]);
				if (iArgs[i] == "--web-port") aWebPort = int.Parse(iArgs[i + 1]);
			}
			Server aServer = new Server(FindAssets(), aGamePort, aWebPort);
			aServer.Start();
			System.Console.WriteLine("game server on 127.0.0.1:" + aGamePort + ", web server on http://127.0.0.1:" + aWebPort + "/");
			ManualResetEventSlim aStop = new ManualResetEventSlim();
			System.Console.CancelKeyPress += (s, e) => { e.Cancel = true; aStop.Set(); };
			new Thread(() => { while (System.Console.In.ReadLine() != null) { } aStop.Set(); }) { IsBackground = true }.Start();
			aStop.Wait();
			aServer.Stop();
			return 0;
		}

		// The repository's assets/ folder, found upward from the working folder or the program's folder.
		public static string FindAssets()
		{
			foreach (string aStart in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo d = new DirectoryInfo(aStart); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "assets"))) return Path.Combine(d.FullName, "assets");
			return Path.Combine(Directory.GetCurrentDirectory(), "assets");
		}
	}
}
