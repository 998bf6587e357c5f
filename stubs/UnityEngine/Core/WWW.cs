// Stand-in for Unity's WWW (UnityEngine), for running the game off-engine: file:// (and Android's
// jar:file://<dataPath>!/assets/, which is <dataPath>/StreamingAssets/) reads from disk, a folder being an asset
// bundle; http:// makes a real request, to the loopback address only.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		sealed class Reply
		{
			public byte[] Bytes;
			public string Error;
			public string Charset;
		}

		static readonly HttpClient sHttp = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };

		readonly string mUrl;
		Task<Reply> mTask;
		CancellationTokenSource mCancel;
		bool mDone;
		byte[] mBytes;
		string mError;
		string mCharset;
		string mText;
		string mFolder;
		AssetBundle mBundle;
		Texture2D mTexture;

		public WWW(string url) : this(url, null) { }

		public WWW(string url, byte[] postData)
		{
			mUrl = url ?? "";
			Start(postData);
		}

		void Start(byte[] iPost)
		{
			string aUrl = mUrl;
			if (aUrl.StartsWith("jar:file://", StringComparison.OrdinalIgnoreCase))
			{
				// jar:file://<package>!/assets/<rest>: the package is dataPath, its assets folder StreamingAssets
				string aInner = aUrl.Substring("jar:file://".Length);
				int aBang = aInner.IndexOf("!/", StringComparison.Ordinal);
				string aPackage = aBang < 0 ? aInner : aInner.Substring(0, aBang);
				string aRest = aBang < 0 ? "" : aInner.Substring(aBang + 2);
				if (aRest.StartsWith("assets/", StringComparison.Ordinal)) aRest = aRest.Substring("assets/".Length);
				if (aBang >= 0 && Directory.Exists(aPackage))
					ReadPath(Path.Combine(aPackage, "StreamingAssets", Uri.UnescapeDataString(aRest)));
				else
					Fail("Couldn't open file " + aInner);
				return;
			}
			if (aUrl.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
			{
				ReadPath(Uri.UnescapeDataString(aUrl.Substring("file://".Length)));
				return;
			}
			Uri aUri;
			if (!Uri.TryCreate(aUrl, UriKind.Absolute, out aUri) || (aUri.Scheme != "http" && aUri.Scheme != "https"))
			{
				Fail("<url> malformed");
				return;
			}
			if (!aUri.IsLoopback)
			{
				// only the stand-in servers on this machine are ever reached
				Fail("couldn't connect to host");
				return;
			}
			mCancel = new CancellationTokenSource();
			mTask = Fetch(aUri, iPost, mCancel.Token);
		}

		static async Task<Reply> Fetch(Uri iUri, byte[] iPost, CancellationToken iToken)
		{
			Reply aReply = new Reply();
			try
			{
				HttpRequestMessage aReq = new HttpRequestMessage(iPost == null ? HttpMethod.Get : HttpMethod.Post, iUri);
				if (iPost != null)
				{
					aReq.Content = new ByteArrayContent(iPost);
					aReq.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				using (HttpResponseMessage aRes = await sHttp.SendAsync(aReq, iToken).ConfigureAwait(false))
				{
					aReply.Bytes = await aRes.Content.ReadAsByteArrayAsync(iToken).ConfigureAwait(false);
					aReply.Charset = aRes.Content.Headers.ContentType == null ? null : aRes.Content.Headers.ContentType.CharSet;
					if ((int)aRes.StatusCode >= 400) aReply.Error = (int)aRes.StatusCode + " " + aRes.ReasonPhrase;
				}
			}
			catch (HttpRequestException e)
			{
				aReply.Error = e.InnerException is System.Net.Sockets.SocketException ? "couldn't connect to host" : e.Message;
			}
			catch (TaskCanceledException)
			{
				aReply.Error = iToken.IsCancellationRequested ? "aborted" : "timed out";
			}
			catch (Exception e)
			{
				aReply.Error = e.Message;
			}
			return aReply;
		}

		void ReadPath(string iPath)
		{
			if (Directory.Exists(iPath))
			{
				mFolder = iPath;
				mBytes = new byte[0];
				mDone = true;
				return;
			}
			if (!File.Exists(iPath))
			{
				Fail("Couldn't open file " + iPath);
				return;
			}
			try
			{
				mBytes = File.ReadAllBytes(iPath);
				mDone = true;
			}
			catch (Exception e)
			{
				Fail(e.Message);
			}
		}

		void Fail(string iError)
		{
			mError = iError;
			mBytes = new byte[0];
			mDone = true;
		}

		bool Poll()
		{
			if (mDone) return true;
			if (mTask == null || !mTask.IsCompleted) return false;
			Reply r = mTask.Result;
			mBytes = r.Bytes ?? new byte[0];
			mError = r.Error;
			mCharset = r.Charset;
			mDone = true;
			return true;
		}

		// A value that needs the reply waits for it.
		void Wait()
		{
			if (Poll()) return;
			try { mTask.Wait(); } catch (AggregateException) { }
			Poll();
		}

		public string url { get { return mUrl; } }
		public bool isDone { get { return Poll(); } }
		/// <summary>
		/// The progress is 0 until the reply is in and then 1, while Unity's progress rises through
		/// the values in between as data arrives.
		/// </summary>
		public float progress { get { return Poll() ? 1f : 0f; } }

		public string error
		{
			get
			{
				Wait();
				return mError;
			}
		}

		public byte[] bytes
		{
			get
			{
				Wait();
				return mBytes;
			}
		}

		public int size
		{
			get
			{
				Wait();
				if (mFolder != null)
				{
					long aSum = 0;
					foreach (string f in Directory.GetFiles(mFolder, "*", SearchOption.AllDirectories)) aSum += new FileInfo(f).Length;
					return (int)aSum;
				}
				return mBytes.Length;
			}
		}

		public string text
		{
			get
			{
				Wait();
				if (mText == null)
				{
					System.Text.Encoding aEnc = null;
					if (!string.IsNullOrEmpty(mCharset))
						try { aEnc = System.Text.Encoding.GetEncoding(mCharset.Trim('"')); } catch (ArgumentException) { }
					mText = aEnc == null || aEnc is System.Text.UTF8Encoding ? AssetFiles.DecodeText(mBytes) : aEnc.GetString(mBytes);
				}
				return mText;
			}
		}

		// The asset bundle when the URL names a bundle folder; else null.
		public AssetBundle assetBundle
		{
			get
			{
				Wait();
				if (mBundle == null && mFolder != null) mBundle = new AssetBundle(mFolder);
				if (mBundle == null) Debug.LogError("The asset bundle '" + mUrl + "' can't be loaded because it is not a bundle folder.");
				return mBundle;
			}
		}

		// The downloaded image (an 8x8 stand-in texture when the bytes are no image, as Unity gives).
		public Texture2D texture
		{
			get
			{
				Wait();
				if (mTexture == null)
				{
					mTexture = Texture2D.FromImage(Path.GetFileNameWithoutExtension(new Uri(mUrl, UriKind.RelativeOrAbsolute).IsAbsoluteUri ? new Uri(mUrl).AbsolutePath : mUrl), mBytes);
					if (mTexture.width == 0) { mTexture.width = 8; mTexture.height = 8; }
				}
				return mTexture;
			}
		}

		public void Dispose()
		{
			if (mCancel != null && !mDone) mCancel.Cancel();
			mBytes = new byte[0];
			mText = null;
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
