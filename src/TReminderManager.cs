using System.Collections;
using UnityEngine;

/// <summary>
/// The soldier pack reminder of the start: built and shown when the soldier pack is not taken,
/// and freed once the player has answered.
/// </summary>
public class TReminderManager
{
	public static TReminderManager Self;
	public MReminderUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TReminderManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.Reminder, Self.FinishData));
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
		GAssetDLoad.FreeBundle(CBundle.Reminder);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("Reminder", "Reminder");
		mUI = aMainObj.AddComponent<MReminderUI>();
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		// In front of the load screen; it is shown at once and waits for the answer.
		mUI.LocalPostion(new Vector3(0f, 0f, -600f));
		mUI.Init();
	}
}
