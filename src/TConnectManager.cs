using System.Collections;
using UnityEngine;

/// <summary>
/// The connecting overlay shown while the game waits for the server or builds a screen. It
/// covers the whole screen so nothing can be tapped until it is closed.
/// </summary>
public class TConnectManager
{
	/// <summary>
	/// Wait kinds passed as the overlay's delay; NORMAL shows the overlay at once.
	/// </summary>
	public enum State
	{
		NORMAL = 0
	}

	public static TConnectManager Self;
	public MConnectUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TConnectManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Connect, Self.FinishData));
	}

	/// <summary>
	/// isColseBack true covers the screen at once; its spinner and text appear once the wait has
	/// lasted timeOut seconds (0 at once), so short waits do not flash. isColseBack false takes
	/// the overlay away.
	/// </summary>
	public void Open(bool isColseBack = true, float timeOut = 0f)
	{
		if (isColseBack)
		{
			mUI.Open(timeOut);
		}
		else
		{
			mUI.Close();
		}
	}

	public void Close()
	{
		mUI.Close();
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("Connect", "Connect");
		mUI = aMainObj.AddComponent<MConnectUI>();
		// Built aside while the atlases are plugged back, then moved back.
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// In front of every screen but behind the message box.
		mUI.LocalPostion(new Vector3(0f, 0f, -850f));
		mUI.Init();
	}
}
