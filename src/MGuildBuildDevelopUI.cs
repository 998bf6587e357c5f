using UnityEngine;

/// <summary>
/// Page of one guild building (weapon, pharmacy, military or wine house): its level, the bonus
/// the level gives, the building experience and what the next investment costs. Investing sends
/// guild build kind 1 (money and diamonds for experience), upgrading kind 2 (the guild's granary
/// turns the experience into a level). The experience of the four buildings arrives with the
/// build kind 3 reply, before the page opens.
/// </summary>
public class MGuildBuildDevelopUI : MBaseUI
{
	public static int mWeaponExp;
	public static int mPharmacyExp;
	public static int mMilitaryExp;
	public static int mWineExp;

	private eBuildingKind mNowBuilding = eBuildingKind.Weapon;
	/// <summary>
	/// Investments made today in each building, as the server last told.
	/// </summary>
	private byte[] mBuildCountAy = new byte[5];

	private TextMesh mName;
	private TextMesh mLv;
	private TextMesh mContent;
	private TextMesh mExp;
	private TextMesh mCost;
	private UISprite mPic;

	public void Init()
	{
		mName = Word("Word_TitleName");
		mLv = Word("Word_LV");
		mContent = Word("Word");
		mExp = Word("Word_Exp");
		mCost = Word("Word_Cost");
		mPic = this.GetComponent<UISprite>("Pic/Pic");

		SetButton("BuildBtn", "BuildEvent", TUITextManager.Self.GetUIText(101200));
		SetButton("UpgradeBtn", "UpgradeEvent", TUITextManager.Self.GetUIText(100001));
	}

	TextMesh Word(string iPath)
	{
		TextMesh aWord = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = string.Empty;
		return aWord;
	}

	void SetButton(string iPath, string iFunctionName, string iText)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		TextMesh aWord = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = iText;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Chooses the building the page shows (the building menu row).
	/// </summary>
	public void SetNowBuilding(eBuildingKind iKind)
	{
		mNowBuilding = iKind;
		SetContent();
	}

	/// <summary>
	/// Opens the page (sent by name after the title bar's move).
	/// </summary>
	void ToGuildBuildDevelop()
	{
		SetContent();
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("GuildBuildDevelopToGuildBuildMenu", gameObject, BuildingName(mNowBuilding));
	}

	void GuildBuildDevelopToGuildBuildMenu()
	{
		UnShow();
		TGuildBuildMenuManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack(TGuildBuildMenuManager.Self.mUI.gameObject, "ToGuildBuildMenu");
	}

	static string BuildingName(eBuildingKind iKind)
	{
		switch (iKind)
		{
			case eBuildingKind.Weapon: return TUITextManager.Self.GetUIText(200987);
			case eBuildingKind.Wine: return TUITextManager.Self.GetUIText(200988);
			case eBuildingKind.Pharmacy: return TUITextManager.Self.GetUIText(200989);
			case eBuildingKind.Military: return TUITextManager.Self.GetUIText(200990);
		}
		return TUITextManager.Self.GetUIText(101210);
	}

	static int BuildingExp(eBuildingKind iKind)
	{
		switch (iKind)
		{
			case eBuildingKind.Weapon: return mWeaponExp;
			case eBuildingKind.Pharmacy: return mPharmacyExp;
			case eBuildingKind.Military: return mMilitaryExp;
			case eBuildingKind.Wine: return mWineExp;
		}
		return 0;
	}

	/// <summary>
	/// The bonus line of the building at its level, as the building menu writes it.
	/// </summary>
	static string BuildingBonus(eBuildingKind iKind, byte iLv)
	{
		TGuildUpgradeData aData = TGuildUpgradeManager.Self.GetData(iLv);
		switch (iKind)
		{
			case eBuildingKind.Weapon: return string.Format(TUITextManager.Self.GetUIText(200992), aData.Atk);
			case eBuildingKind.Pharmacy: return string.Format(TUITextManager.Self.GetUIText(200994), aData.Hp);
			case eBuildingKind.Military: return string.Format(TUITextManager.Self.GetUIText(200995), aData.Recovery);
			case eBuildingKind.Wine: return string.Format(TUITextManager.Self.GetUIText(200993), aData.Energy);
		}
		return string.Empty;
	}

	static string BuildingPic(eBuildingKind iKind)
	{
		switch (iKind)
		{
			case eBuildingKind.Weapon: return "Building_1";
			case eBuildingKind.Military: return "Building_2";
			case eBuildingKind.Pharmacy: return "Building_3";
			case eBuildingKind.Wine: return "Building_4";
		}
		return "Building_6";
	}

	/// <summary>
	/// The next investment's row of the investment table; false when today's investments are used
	/// up (the count is past the table).
	/// </summary>
	bool NextCost(out TGuildBuildTimesData oCost)
	{
		try
		{
			oCost = TGuildBuildTimesManager.Self.GetData(mBuildCountAy[(int)mNowBuilding]);
			return true;
		}
		catch (System.IndexOutOfRangeException)
		{
			oCost = new TGuildBuildTimesData();
			return false;
		}
	}

	void SetContent()
	{
		byte aLv = GManData.GetGuildBuildingLv(mNowBuilding);
		mName.text = BuildingName(mNowBuilding).ToHtmlColor("#FFFF99");
		mLv.text = "LV" + aLv;
		mContent.text = BuildingBonus(mNowBuilding, aLv);
		mExp.text = BuildingExp(mNowBuilding).ToString();
		mPic.spriteName = BuildingPic(mNowBuilding);

		TGuildBuildTimesData aCost;
		if (NextCost(out aCost))
		{
			mCost.text = aCost.Money + " / " + aCost.Diamond;
		}
		else
		{
			mCost.text = string.Empty;
		}
	}

	void BuildEvent()
	{
		TGuildBuildTimesData aCost;
		if (!NextCost(out aCost))
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200097), string.Empty, null);
			return;
		}
		if (GManData.mPlayer.Money < aCost.Money)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200650), string.Empty, null);
			return;
		}
		if (GManData.mPlayer.KeepData.Diamond < aCost.Diamond)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200044), string.Empty, null);
			return;
		}
		GMsgGuild.Send_GuildBuild_Msg(1, (byte)mNowBuilding);
	}

	void UpgradeEvent()
	{
		GMsgGuild.Send_GuildBuild_Msg(2, (byte)mNowBuilding);
	}

	/// <summary>
	/// An investment went through: the building's experience and today's count are the server's.
	/// </summary>
	public void BuildSeccess(eBuildingKind iKind, byte iCount, int iExp)
	{
		switch (iKind)
		{
			case eBuildingKind.Weapon: mWeaponExp = iExp; break;
			case eBuildingKind.Pharmacy: mPharmacyExp = iExp; break;
			case eBuildingKind.Military: mMilitaryExp = iExp; break;
			case eBuildingKind.Wine: mWineExp = iExp; break;
		}
		if ((int)iKind < mBuildCountAy.Length)
		{
			mBuildCountAy[(int)iKind] = iCount;
		}
		if (TMainUIManger.Self != null && TMainUIManger.Self.mUI != null)
		{
			TMainUIManger.Self.mUI.PlayerDataInit();
		}
		if (iKind == mNowBuilding)
		{
			SetContent();
		}
	}

	/// <summary>
	/// A building rose a level: the page shows the new level and bonus.
	/// </summary>
	public void UpgradeUIBuilding(eBuildingKind iKind)
	{
		if (iKind == mNowBuilding)
		{
			SetContent();
		}
	}

	/// <summary>
	/// The four buildings' experience has arrived.
	/// </summary>
	public void SetBuildingExp()
	{
		SetContent();
	}
}
