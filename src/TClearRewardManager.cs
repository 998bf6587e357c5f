using System.Collections;
using UnityEngine;

/// <summary>
/// Builds the stage clear reward screen and plays it: the coin and EXP count-up, level-ups and the
/// items won. Init returns only when the screen has been tapped through, so the caller frees it
/// right after.
/// </summary>
public class TClearRewardManager
{
	public static TClearRewardManager Self;
	public MClearRewardUI mUI;

	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TClearRewardManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.ClearReward, Self.FinishData));

		// Nothing to show when no bonus came with the battle's end (a battle left or lost): the lobby
		// comes back as after the reward screen.
		if (!GMsgWar.mIsGetBonus)
		{
			MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.None);
			TMainUIManger.Self.mUI.FinishWar2();
			yield break;
		}

		// Siege battles and quick raids pay out silver, reputation and materials (the siege bonus);
		// the other battles pay coins, EXP and soldiers.
		if (GMsgWar.mQuickRaid || MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
		{
			yield return MGameSys.Self.StartCoroutine(Self.mUI.ShowPVPClearReward());
		}
		else
		{
			yield return MGameSys.Self.StartCoroutine(Self.mUI.ShowClearReward());
		}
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
		GAssetDLoad.FreeBundle(CBundle.ClearReward);
		Self.mUI.Free();
		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		yield return true;

		GameObject aMainObj = iBundle.Build("ClearReward", "ClearReward");
		mUI = aMainObj.AddComponent<MClearRewardUI>();
		mUI.transform.Translate(1000f, 0f, 0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
		mUI.gameObject.SetActive(false);
		mUI.transform.Translate(-1000f, 0f, 0f);

		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.mOrinPos = mUI.transform.localPosition;
		mUI.HidePos = new Vector3(724.29f, mUI.mOrinPos.y, mUI.mOrinPos.z);
		mUI.Init();
	}
}
