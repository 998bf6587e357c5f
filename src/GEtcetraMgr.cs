/*
 * Gives scene code one shared MonoBehaviour instance plus two static helpers: one opens a URL in a
 * custom Android web view, the other turns screen dpi and width into a pixel ratio.
 */
using UnityEngine;

public class GEtcetraMgr : MonoBehaviour
{
	public static GEtcetraMgr Instance
	{
		get
		{
			return GEtcetraMgr.mInstance;
		}
	}

	private void Awake()
	{
		// The first instance to wake is kept and later ones leave it in place; Instance is null
		// until then.
		if (GEtcetraMgr.mInstance == null)
		{
			GEtcetraMgr.mInstance = this;
		}
	}

	public void Init()
	{
	}

	public static void OpenWeb(string iURL)
	{
		EtceteraAndroid.showCustomWebView(iURL, true, false);
	}

	/// <summary>
	/// Dpi picks a band, then a width below that band's threshold drops one step; for example, dpi
	/// 240 with width 480 gives 1, and width 720 gives 1.5.
	/// </summary>
	public static float GetDevicePixelRatio()
	{
		if ((float)Screen.dpi <= 120f)
		{
			return 0.75f;
		}
		if ((float)Screen.dpi <= 160f)
		{
			if (Screen.width < 360)
			{
				return 0.75f;
			}
			return 1f;
		}
		else if ((float)Screen.dpi <= 240f)
		{
			if (Screen.width < 540)
			{
				return 1f;
			}
			return 1.5f;
		}
		else if ((float)Screen.dpi <= 320f)
		{
			if (Screen.width < 720)
			{
				return 1.5f;
			}
			return 2f;
		}
		else
		{
			if (Screen.width < 1080)
			{
				return 2f;
			}
			return 3f;
		}
	}

	private string mURL = string.Empty;

	public static bool mInlineOpened = false;

	private float xTarget;

	private float yTarget;

	private float wTarget;

	private float hTarget;

	private int mState;

	private float mTime;

	private UIButtonMessage mCloseBtn;

	private static GEtcetraMgr mInstance;
}
