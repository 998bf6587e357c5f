using System.Collections;
using UnityEngine;

/// <summary>
/// Holds the draw room's screen (MKachaLobbyUI) and the drawn soldier's card (MKachaOpenUI), built
/// from the KachaLobby bundle when the player enters the draw room and freed when he leaves it.
/// </summary>
public class TKachaLobbyManager
{
	public static TKachaLobbyManager Self;
	public MKachaLobbyUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TKachaLobbyManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.KachaLobby, Self.FinishData));
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.KachaLobby);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("KachaLobby", "KachaLobby");
		GameObject aOpenObj = iBundle.Build("KachaOpen", "KachaOpen");
		aMainObj.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aOpenObj));
		aMainObj.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(aMainObj);
		aMainObj.LocalScale(Vector3.one);
		aMainObj.LocalPostion(Vector3.zero);
		mUI = aMainObj.AddComponent<MKachaLobbyUI>();

		// The soldier card lies in front of the room's buttons and goes with them.
		aMainObj.AddChild(aOpenObj);
		aOpenObj.LocalScale(Vector3.one);
		aOpenObj.LocalPostion(new Vector3(0f, -250f, -200f));
		MKachaOpenUI aOpenUI = aOpenObj.AddComponent<MKachaOpenUI>();
		aOpenUI.Init();
		aOpenUI.UnShow();

		mUI.Init(aOpenUI);
		mUI.gameObject.SetActive(false);
	}
}
