// Stand-in for the game's web server: server list, update list, version check and the web calls, on loopback HTTP.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace GameServer
{
	public partial class WebServer
	{
		// The client's own bundle version (DefineCenter.sCheckBundleVer): the version check names no newer one.
		const int ClientVersion = 33001;
		// The update packs in the order of the list's version line, by their query letter.
		static readonly string[] sPacks = { "b", "w", "a", "f", "m", "n", "v", "z" };

		readonly State mState;
		readonly string mAssets;
		readonly int mGamePort;
		readonly HttpListener mListener = new HttpListener();
		readonly string mBase;

		public WebServer(State iState, string iAssets, int iPort, int iGamePort)
		{
			mState = iState;
			mAssets = iAssets;
			mGamePort = iGamePort;
			mBase = "http://127.0.0.1:" + iPort + "/";
			mListener.Prefixes.Add(mBase);
		}

		public void Start()
		{
			mListener.Start();
			new Thread(Loop) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			mListener.Close();
		}

		void Loop()
		{
			while (mListener.IsListening)
			{
				HttpListenerContext aContext;
				try { aContext = mListener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Answer(aContext));
			}
		}

		void Answer(HttpListenerContext iContext)
		{
			string aBody;
			int aStatus = 200;
			try
			{
				string aPath = iContext.Request.Url.AbsolutePath.Trim('/');
				NameValueCollection aQuery = iContext.Request.QueryString;
				if (iContext.Request.HasEntityBody)
				{
					string aForm = new StreamReader(iContext.Request.InputStream, Encoding.UTF8).ReadToEnd();
					NameValueCollection aPosted = System.Web.HttpUtility.ParseQueryString(aForm);
					foreach (string aKey in aPosted.AllKeys) if (aKey != null) aQuery[aKey] = aPosted[aKey];
				}
				aBody = Route(aPath, aQuery, out aStatus);
			}
			catch (Exception e)
			{
				aStatus = 500;
				aBody = "Error " + e.Message;
			}
			byte[] aBytes = Encoding.UTF8.GetBytes(aBody);
			string aFile = Path.Combine(mAssets, iContext.Request.Url.AbsolutePath.Trim('/'));
			if (iContext.Request.Url.AbsolutePath.StartsWith("/AssetDownLoad/") && File.Exists(aFile))
			{
				aStatus = 200;
				aBytes = File.ReadAllBytes(aFile);
			}
			try
			{
				iContext.Response.StatusCode = aStatus;
				iContext.Response.ContentType = "text/plain; charset=utf-8";
				iContext.Response.ContentLength64 = aBytes.Length;
				iContext.Response.OutputStream.Write(aBytes, 0, aBytes.Length);
				iContext.Response.Close();
			}
			// The game that asked has quit (or the server stops): nobody is left to answer.
			catch (HttpListenerException) { }
			catch (ObjectDisposedException) { }
		}

		// The store's web calls (gift codes, purchases), beside the account ones.
		partial void StoreWebCall(string iPath, NameValueCollection iQuery, ref string oAnswer);

		string Route(string iPath, NameValueCollection iQuery, out int oStatus)
		{
			oStatus = 200;
			switch (iPath)
			{
			case "SeverList": return SeverList();
			case "AssetDownLoad": return UpdateList(iQuery);
			case "NewVersion": return ClientVersion + "|" + mBase;
			}
			string aAnswer = WebCall(iPath, iQuery);
			if (aAnswer == null) StoreWebCall(iPath, iQuery, ref aAnswer);
			if (aAnswer != null) return aAnswer;
			oStatus = 404;
			return "Error not found: " + iPath;
		}

		// Num|Name|IP|State lines, one recommended ("S") row, the game port as the last line (no newline after it).
		string SeverList()
		{
			StringBuilder aText = new StringBuilder();
			foreach (State.Sever aSever in mState.mSeverAy)
				aText.Append(aSever.Num).Append('|').Append(aSever.Name).Append("|127.0.0.1|").Append(aSever.State).Append('\n');
			State.Sever aRecommend = mState.mSeverAy.First(x => x.State == 1);
			aText.Append("S|").Append(aRecommend.Name).Append("|127.0.0.1|").Append(aRecommend.State).Append('\n');
			return aText.Append(mGamePort).ToString();
		}

		// The version line, then one line per file newer than the client's version of an open pack:
		// FileName|FileSize|FileSize2|SecondName|DLoadPath. The files are those under assets/AssetDownLoad/<pack>/<version>/.
		string UpdateList(NameValueCollection iQuery)
		{
			StringBuilder aFiles = new StringBuilder();
			List<string> aVers = new List<string>();
			foreach (string aPack in sPacks)
			{
				string aClient = iQuery[aPack];
				ulong aClientVer;
				string aDir = Path.Combine(mAssets, "AssetDownLoad", aPack);
				if (aClient == null || aClient == "c" || !ulong.TryParse(aClient, out aClientVer) || !Directory.Exists(aDir))
				{
					aVers.Add("N");
					continue;
				}
				ulong aNewest = aClientVer;
				foreach (string aVerDir in Directory.GetDirectories(aDir))
				{
					ulong aVer;
					if (!ulong.TryParse(Path.GetFileName(aVerDir), out aVer) || aVer <= aClientVer) continue;
					aNewest = Math.Max(aNewest, aVer);
					foreach (string aFile in Directory.GetFiles(aVerDir))
					{
						long aSize = new FileInfo(aFile).Length;
						string aName = Path.GetFileNameWithoutExtension(aFile);
						aFiles.Append('\n').Append(aName).Append('|').Append(aSize).Append('|').Append(aSize).Append('|')
							.Append(Path.GetExtension(aFile)).Append('|').Append(mBase).Append("AssetDownLoad/").Append(aPack).Append('/')
							.Append(Path.GetFileName(aVerDir)).Append('/').Append(Uri.EscapeDataString(Path.GetFileName(aFile)));
					}
				}
				aVers.Add(aNewest > aClientVer ? aNewest.ToString() : "N");
			}
			return string.Join("|", aVers) + aFiles;
		}
	}
}
