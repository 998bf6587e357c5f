using UnityEngine;

/// <summary>
/// Where the promotion material tapped on the promotion screen can be won: one row per stage
/// dropping it ("Source_1".."Source_5", the stage name in "Word"). A row leaves for that stage's
/// list (YY stages or special stages); "CancelBtn" closes.
/// </summary>
public class MFindSourceUI : MBaseUI
{
	const int cRowCount = 5;

	GameObject[] mRowAy;
	TextMesh[] mRowWordAy;
	TextMesh mTitle;
	TMaterialSourceData mData;

	public void Init()
	{
		mTitle = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(mTitle);
		mRowAy = new GameObject[cRowCount];
		mRowWordAy = new TextMesh[cRowCount];
		for (int i = 0; i < cRowCount; i++)
		{
			mRowAy[i] = this.FindChild("Source_" + (i + 1)).gameObject;
			UIButtonMessage aBtn = mRowAy[i].AddComponent<UIButtonMessage>();
			aBtn.trigger = UIButtonMessage.Trigger.OnClick;
			aBtn.target = gameObject;
			aBtn.functionName = "SourceEvent";
			mRowAy[i].AddComponent<MItem>().mIdx = i;
			mRowWordAy[i] = mRowAy[i].GetComponent<TextMesh>("Word");
			TDynamicTextManager.Self.AddFont(mRowWordAy[i]);
		}
		UIButtonMessage aCancel = this.AddComponent<UIButtonMessage>("CancelBtn");
		aCancel.trigger = UIButtonMessage.Trigger.OnClick;
		aCancel.target = gameObject;
		aCancel.functionName = "CancelEvent";
		TextMesh aWord = this.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = TUITextManager.Self.GetUIText(100002);
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// The sources of the material last tapped on the promotion screen.
	/// </summary>
	public TMaterialSourceData GetMaterialData()
	{
		return mData;
	}

	/// <summary>
	/// Opens over the promotion screen with the tapped material's stages.
	/// </summary>
	public void ShowUI()
	{
		int aMaterialID = TSoldierPowerMixManager.Self.mMixProUI.GetMaterialID();
		// A copy, so that putting the chosen stage first leaves the table as it is.
		TMaterialSourceData aSource = TMaterialSourceManager.Self.FindData(aMaterialID);
		mData = new TMaterialSourceData();
		mData.ID = aSource.ID;
		mData.WarID = (int[])aSource.WarID.Clone();
		mTitle.text = TUITextManager.Self.GetUIText(TFileMonster.Self.mMonster.FindData(aMaterialID).NameID).ToHtmlColor("#000000");
		for (int i = 0; i < cRowCount; i++)
		{
			bool aHave = i < mData.WarID.Length;
			mRowAy[i].SetActive(aHave);
			if (aHave)
			{
				mRowWordAy[i].text = GetWarName(mData.WarID[i]).ToHtmlColor("#000000");
			}
		}
		gameObject.SetActive(true);
		Show();
	}

	static string GetWarName(int iWarID)
	{
		if (iWarID >= 30000 && iWarID < 40000)
		{
			TFileYYWarDataC aYY = TFileYYWar.Self.FindWar(iWarID);
			return TUITextManager.Self.GetUIText(aYY.MNAID) + " " + TUITextManager.Self.GetUIText(aYY.SNAID);
		}
		TFileWarDataC aWar = TFileWar.Self.FindWar(iWarID);
		return TUITextManager.Self.GetUIText(aWar.MWNID) + " " + TUITextManager.Self.GetUIText(aWar.SWNID);
	}

	void CancelEvent()
	{
		UnShow();
	}

	/// <summary>
	/// Leaves the promotion screen for the list holding the stage. The lists show the material's
	/// first source (GetMaterialData().WarID[0]), so the row tapped becomes the first.
	/// </summary>
	void SourceEvent(GameObject iObj)
	{
		int aIdx = iObj.GetComponent<MItem>().mIdx;
		if (aIdx > 0 && aIdx < mData.WarID.Length)
		{
			int aTmp = mData.WarID[0];
			mData.WarID[0] = mData.WarID[aIdx];
			mData.WarID[aIdx] = aTmp;
		}
		gameObject.SetActive(false);
		TSoldierPowerMixManager.Self.mMixProObj.SetActive(false);
		TMainUIManger.Self.mUI.RetrunBack(null, string.Empty);
		if (mData.WarID[0] >= 30000 && mData.WarID[0] < 40000)
		{
			TMainUIManger.Self.mUI.PowerMixProToYYWar();
		}
		else
		{
			TMainUIManger.Self.mUI.PowerMixProToSpecilWar();
		}
	}
}
