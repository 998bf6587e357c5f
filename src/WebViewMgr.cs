using UnityEngine;

/// <summary>
/// The web page shown over the game (banners, help, store pages). One page at a time, in a rect
/// given as parts of the screen (left, top, width, height from 0 to 1); the back key closes it.
/// The page is not drawn off-engine: the manager keeps what is open.
/// </summary>
public class WebViewMgr : MonoBehaviour
{
	static WebViewMgr sInstance;

	/// <summary>
	/// A page is open.
	/// </summary>
	public static bool mIsWebViewOpen = false;

	/// <summary>
	/// The page open now, and its rect in screen pixels.
	/// </summary>
	public string mUrl = string.Empty;
	public Rect mRect;

	/// <summary>
	/// The manager, made on first use.
	/// </summary>
	public static WebViewMgr instance
	{
		get
		{
			if (sInstance == null)
			{
				GameObject aObj = new GameObject("WebViewMgr");
				DontDestroyOnLoad(aObj);
				sInstance = aObj.AddComponent<WebViewMgr>();
			}
			return sInstance;
		}
	}

	public void OpenWebView(string iUrl, float iLeft, float iTop, float iWidth, float iHeight)
	{
		mUrl = iUrl;
		mRect = new Rect(iLeft * Screen.width, iTop * Screen.height, iWidth * Screen.width, iHeight * Screen.height);
		mIsWebViewOpen = true;
		Debug.Log("WebView open: " + iUrl);
	}

	public void CloseWebView()
	{
		if (mIsWebViewOpen)
		{
			Debug.Log("WebView close: " + mUrl);
		}
		mUrl = string.Empty;
		mIsWebViewOpen = false;
	}

	void OnDestroy()
	{
		if (sInstance == this)
		{
			sInstance = null;
			mIsWebViewOpen = false;
		}
	}
}
