using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Screen of the guild boss fight (guild boss map): the boss's name and health bar, the attack
/// button with its cooldown, the time of the preparation or of the fight, and the damage ranking.
/// The boss data arriving from the server (13_008 kind 3) marks the fight as entered and builds
/// the screen; the guild's member data then opens the map (GMsgGuild, sIsDataSet). Leaving asks
/// for the member data again in the guild lobby mode, which returns to the guild map and frees
/// the screen.
/// </summary>
public class MGuildBossUI : MBaseUI
{
	private const int cRankCount = 5;
	/// <summary>
	/// Seconds between two attacks of the player.
	/// </summary>
	private const float cAttackCD = 60f;

	/// <summary>
	/// The guild boss as the server sends it.
	/// </summary>
	public class TBossData
	{
		public ushort ID;
		public uint HP;
		public uint MaxHP;
		public byte Level;
		public ushort WeaponID;

		public TBossData(ushort iID, uint iHP, uint iMaxHP, byte iLevel, ushort iWeaponID)
		{
			ID = iID;
			HP = iHP;
			MaxHP = iMaxHP;
			Level = iLevel;
			WeaponID = iWeaponID;
		}

		public override string ToString()
		{
			return "GuildBoss ID:" + ID + " HP:" + HP + "/" + MaxHP + " LV:" + Level + " Weapon:" + WeaponID;
		}
	}

	/// <summary>
	/// A row of the damage ranking.
	/// </summary>
	public struct TInjureRankData
	{
		public int Rank;
		public string Name;
		public uint AtkValue;

		public TInjureRankData(int iRank, string iName, uint iAtkValue)
		{
			Rank = iRank;
			Name = iName;
			AtkValue = iAtkValue;
		}
	}

	/// <summary>
	/// What the player gets when the guild boss fight is settled (13_008 kind 5, JSON).
	/// </summary>
	public struct TCBResult
	{
		public int Kind;
		public int Money;
		public int Reputation;
		public int GBrand;
		public byte[] MaterialAy;
		public int[] UGEAy;
		public int Contribution;
		public int Medal;
		public int SportPoint;
	}

	public static MGuildBossUI Self;

	private static TBossData sData;

	/// <summary>
	/// The boss of the fight. Boss data with an id marks the fight as entered (sIsDataSet) and
	/// builds this screen if it is not built yet.
	/// </summary>
	public static TBossData mBossData
	{
		get { return sData; }
		set
		{
			sData = value;
			sIsDataSet = value != null && value.ID != 0;
			if (sIsDataSet && TGuildBossManager.Self == null && MGameSys.Self != null)
			{
				MGameSys.DoStartCoroutine(TGuildBossManager.Init());
			}
		}
	}

	/// <summary>
	/// The same boss data; its health is written by the health updates.
	/// </summary>
	public static TBossData sBossData
	{
		get { return sData; }
	}

	/// <summary>
	/// The player is in the guild boss fight, so the guild's member data opens the boss map.
	/// </summary>
	public static bool sIsDataSet = false;

	/// <summary>
	/// Damage of the last hit on the boss.
	/// </summary>
	public static uint mBossInjure;
	/// <summary>
	/// An attack of the player waits for its answer.
	/// </summary>
	public static bool mPlayerAttack = false;
	public static byte mNowRank;
	public static uint mNowAtkValue;
	public static byte mBestRank;
	public static uint mBestAtkValue;
	public static TInjureRankData[] mInjureRankData = new TInjureRankData[cRankCount];

	private TextMesh mBossName;
	private TextMesh mActivityTime;
	private UILabel mCDText;
	private UISlider mBloodBar;
	private TextMesh mBloodText;
	private GameObject mFightBtn;
	private GameObject mRankFrame;
	private TextMesh[] mRankTextAy;
	private TextMesh mNowRankText;
	private TextMesh mBestRankText;
	private GameObject mHitObj;
	private UILabel mHitNum;
	private GameObject mBillboardOn;
	private GameObject mBillboardOff;
	private MObjectShake_2 mShake;

	public void Init()
	{
		Self = this;
		SetButtonEvent("BackBtn", "BackEvent");
		mFightBtn = SetButtonEvent("BCBtn", "FightBtnEvent");
		mCDText = mFightBtn.GetComponent<UILabel>("Word_Time");
		mCDText.text = new DateTime(2013, 1, 1, 0, 0, 0).ToString("HH:mm:ss");

		mBossName = Word("Title/Word_Name");
		mActivityTime = Word("Title/Word_Time");
		mBloodBar = this.GetComponent<UISlider>("Blood/Bar");
		mBloodText = Word("Blood/Word_Num");

		mRankFrame = this.FindChild("RankFrame").gameObject;
		Word("RankFrame/Word_Title").text = TUITextManager.Self.GetUIText(200564).ToHtmlColor("#ffff00");
		Word("RankFrame/Word_Now").text = TUITextManager.Self.GetUIText(200565).ToHtmlColor("#ffff00");
		Word("RankFrame/Word_Best").text = TUITextManager.Self.GetUIText(200566).ToHtmlColor("#ffff00");
		mRankTextAy = new TextMesh[cRankCount];
		for (int i = 0; i < cRankCount; i++)
		{
			mRankTextAy[i] = Word("RankFrame/Word_Rank_" + (i + 1));
		}
		mNowRankText = Word("RankFrame/Word_NowRank");
		mBestRankText = Word("RankFrame/Word_BestRank");

		mHitObj = this.FindChild("BloodNum").gameObject;
		mHitNum = mHitObj.GetComponent<UILabel>("Num");
		mHitObj.SetActive(false);

		mBillboardOn = SetButtonEvent("BtnShow", "BillboardOnEvent");
		mBillboardOff = SetButtonEvent("BtnHide", "BillboardOffEvent");

		mShake = MGameSys.Self.mCamera3D.gameObject.AddComponent<MObjectShake_2>();

		GMsgWar.mLeftName = (string)GManData.mPlayer.Name;
		SetTitle();
		SetBossBloodBar();
		SetRankData();
		bool aStart = TGuildBossTime.BossStatus == TGuildBossTime.eBossStatus.Start;
		SetButton(TGuildBossTime.BossStatus != TGuildBossTime.eBossStatus.Prepare);
		ShowRankData(aStart);
	}

	TextMesh Word(string iPath)
	{
		TextMesh aWord = this.GetComponent<TextMesh>(iPath);
		TDynamicTextManager.Self.AddFont(aWord);
		aWord.text = string.Empty;
		return aWord;
	}

	GameObject SetButtonEvent(string iPath, string iFunctionName)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		return aBtn.gameObject;
	}

	public void Free()
	{
		if (mShake != null)
		{
			Destroy(mShake);
			mShake = null;
		}
		if (Self == this)
		{
			Self = null;
		}
		Destroy(gameObject);
	}

	void SetTitle()
	{
		if (sData == null || TFileMonster.Self == null || !TFileMonster.Self.mMonster.IsHave(sData.ID))
		{
			return;
		}
		string aName = TUITextManager.Self.GetUIText(TFileMonster.Self.mMonster.FindData(sData.ID).NameID);
		GMsgWar.mRightName = aName;
		mBossName.text = (aName + " LV" + sData.Level).ToHtmlColor("#000000");
	}

	void SetBossBloodBar()
	{
		if (sData == null || sData.MaxHP == 0)
		{
			return;
		}
		mBloodBar.sliderValue = (float)sData.HP / (float)sData.MaxHP;
		mBloodText.text = ((float)sData.HP * 100.0f / (float)sData.MaxHP).ToString("f2") + "%";
	}

	/// <summary>
	/// The attack button works only while the fight runs (off during the preparation).
	/// </summary>
	public void SetButton(bool iOn)
	{
		mFightBtn.GetComponent<BoxCollider>().enabled = iOn;
		UISprite aBg = mFightBtn.GetComponent<UISprite>("Background");
		aBg.color = iOn ? Color.white : Color.gray;
	}

	public void ShowRankData(bool iShow)
	{
		mRankFrame.SetActive(iShow);
		mBillboardOn.SetActive(iShow);
		mBillboardOff.SetActive(!iShow);
	}

	/// <summary>
	/// Time left of the preparation or of the fight (null clears it when the fight is over).
	/// </summary>
	public void SetActivityTime(string iTime)
	{
		mActivityTime.text = iTime == null ? string.Empty : iTime.ToHtmlColor("#000000");
	}

	/// <summary>
	/// The attack cooldown in seconds, shown as HH:mm:ss.
	/// </summary>
	public void SetTimeText(float iCDTime)
	{
		if (iCDTime < 0f)
		{
			iCDTime = 0f;
		}
		mCDText.text = new DateTime(2013, 1, 1, 0, 0, 0).AddSeconds(Math.Ceiling(iCDTime)).ToString("HH:mm:ss");
	}

	/// <summary>
	/// The server took the player's attack: the cooldown starts.
	/// </summary>
	public void CDStart()
	{
		mPlayerAttack = false;
		TGuildBossTime.mCDTime = cAttackCD;
		SetTimeText(cAttackCD);
	}

	void FightBtnEvent()
	{
		if (TGuildBossTime.BossStatus != TGuildBossTime.eBossStatus.Start)
		{
			return;
		}
		if (sData == null || sData.HP == 0 || mPlayerAttack)
		{
			return;
		}
		// One attack per cooldown.
		if (!TGuildBossTime.IsCDTimeZero)
		{
			return;
		}
		mPlayerAttack = true;
		GMsgPVP.Send_GuildBoss_Msg(1);
	}

	public void SetRankData()
	{
		if (sData == null || sData.MaxHP == 0)
		{
			return;
		}
		for (int i = 0; i < cRankCount; i++)
		{
			TInjureRankData aData = mInjureRankData[i];
			if (aData.AtkValue == 0)
			{
				mRankTextAy[i].text = string.Empty;
				continue;
			}
			mRankTextAy[i].text = aData.Rank + ". " + (aData.Name ?? string.Empty).ToHtmlColor("#66FF00") + " " +
				aData.AtkValue.ToString().ToHtmlColor("#FF0000") + " " +
				Percent(aData.AtkValue).ToHtmlColor("#00FFFF");
		}
		// Rank 0 means outside the ranking.
		string aRank = mNowRank == 0 ? ">50. " : mNowRank + ". ";
		mNowRankText.text = aRank + ((string)GManData.mPlayer.Name).ToHtmlColor("#66FF00") + " " +
			mNowAtkValue.ToString().ToHtmlColor("#FF0000") + " " + Percent(mNowAtkValue).ToHtmlColor("#00FFFF");
		aRank = mBestRank == 0 ? ">50. " : mBestRank + ". ";
		mBestRankText.text = aRank + ((string)GManData.mPlayer.Name).ToHtmlColor("#66FF00") + " " +
			mBestAtkValue.ToString().ToHtmlColor("#FF0000");
	}

	string Percent(uint iValue)
	{
		return ((float)iValue * 100.0f / (float)sData.MaxHP).ToString("f2") + "%";
	}

	/// <summary>
	/// A hit on the boss: the bar follows its health, the damage flashes over the boss, and a
	/// slain boss shakes the camera.
	/// </summary>
	public IEnumerator SetBossBloodData()
	{
		SetBossBloodBar();
		mHitNum.text = mBossInjure.ToString();
		mHitObj.SetActive(true);
		yield return new WaitForSeconds(1f);
		if (this == null)
		{
			yield break;
		}
		mHitObj.SetActive(false);
		if (sData != null && sData.HP == 0)
		{
			PlayBigEffect();
		}
	}

	/// <summary>
	/// Every minute of the fight: a strong camera shake and, when loaded, the fireworks.
	/// </summary>
	public void PlayBigEffect()
	{
		if (mShake != null)
		{
			mShake.Play(1, 1.8f, 2.0f, 0.5f);
		}
		if (TGuildBossManager.Self != null && TGuildBossManager.Self.mFireWork != null)
		{
			MGameSys.DoStartCoroutine(ShowFireWork(TGuildBossManager.Self.mFireWork));
		}
	}

	IEnumerator ShowFireWork(GameObject iFireWork)
	{
		iFireWork.SetActive(true);
		yield return new WaitForSeconds(7f);
		if (iFireWork != null)
		{
			iFireWork.SetActive(false);
		}
	}

	/// <summary>
	/// Every 15 seconds of the fight: a light camera shake.
	/// </summary>
	public void PlaySmallEffect()
	{
		if (mShake != null)
		{
			mShake.Play(1, 1.2f, 1.0f, 0.5f);
		}
	}

	void BillboardOnEvent()
	{
		ShowRankData(false);
	}

	void BillboardOffEvent()
	{
		ShowRankData(true);
	}

	/// <summary>
	/// Leaves the fight: the server is told, and the guild's member data is asked in the guild
	/// lobby mode, whose answer returns to the guild map and frees this screen.
	/// </summary>
	void BackEvent()
	{
		sIsDataSet = false;
		mPlayerAttack = false;
		GMsgPVP.Send_GuildBoss_Msg(3);
		if (MNpcManager.mGBossPlayerManID != null)
		{
			MNpcManager.mGBossPlayerManID.Clear();
		}
		TGuildMainManager.Self.mUI.gameObject.SetActive(true);
		TGuildMainManager.Self.mUI.ToGuildLobby();
		TMainUIManger.Self.mUI.ToGuildScene();
	}
}
