using UnityEngine;
using System.Collections;

/// <summary>
/// Confirmation of a mass decompose: the first tools picked ("Tool_1".."Tool_10"), how many and the
/// crystals they give ("Word_Info", from the tool list's totals), "OkBtn" (bound by the list) and
/// "CancelBtn".
/// </summary>
public class MToolDecomposeComfirmUI : MBaseUI
{
	const int cShowCount = 10;

	GameObject[] mToolPicAy;
	TextMesh mInfo;
	UIButtonMessage mOkBtn;
	int mCount;

	public void Init()
	{
		mToolPicAy = new GameObject[cShowCount];
		for (int i = 0; i < cShowCount; i++)
		{
			mToolPicAy[i] = this.FindChild("Tool_" + (i + 1)).gameObject;
		}
		mInfo = this.GetComponent<TextMesh>("Word_Info");
		TDynamicTextManager.Self.AddFont(mInfo);

		mOkBtn = this.AddComponent<UIButtonMessage>("OkBtn");
		mOkBtn.trigger = UIButtonMessage.Trigger.OnClick;
		TextMesh aWord = this.GetComponent<TextMesh>("OkBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100001);

		UIButtonMessage aCancel = this.AddComponent<UIButtonMessage>("CancelBtn");
		aCancel.trigger = UIButtonMessage.Trigger.OnClick;
		aCancel.target = gameObject;
		aCancel.functionName = "CancelEvent";
		aWord = this.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100002);
		Clear();
	}

	public void Clear()
	{
		mCount = 0;
		for (int i = 0; i < mToolPicAy.Length; i++)
		{
			mToolPicAy[i].SetActive(false);
		}
	}

	/// <summary>
	/// Row iRow shows tool iEItemIdx; rows past the tenth are only counted.
	/// </summary>
	public IEnumerator SetTool(int iRow, int iEItemIdx)
	{
		mCount++;
		if (iRow < 0 || iRow >= mToolPicAy.Length)
		{
			yield break;
		}
		TSaveEItem aItem = GManData.mPlayer.EItemAy[iEItemIdx];
		mToolPicAy[iRow].SetActive(true);
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(mToolPicAy[iRow], aItem.ID, true, true, aItem.AddLv, (int)aItem.Mark));
	}

	/// <summary>
	/// Writes the count and the crystals the list worked out.
	/// </summary>
	public void SetInfo()
	{
		int[] aGet = TToolListManager.Self.mUI.mMaterialGet;
		string aText = TUITextManager.Self.GetUIText(200323) + " x" + mCount.ToString() + "\n" + TUITextManager.Self.GetUIText(200321) + ":";
		for (int i = 0; i < aGet.Length; i++)
		{
			aText += (i == 0 ? " " : "/") + aGet[i].ToString();
		}
		mInfo.text = aText.ToHtmlColor("#000000");
	}

	public void SetOkBtnEvent(GameObject iTarget, string iFunctionName)
	{
		mOkBtn.target = iTarget;
		mOkBtn.functionName = iFunctionName;
	}

	public override void Show()
	{
		gameObject.SetActive(true);
		base.Show();
	}

	void CancelEvent()
	{
		UnShow();
	}
}
