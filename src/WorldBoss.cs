/*
 * Builds and runs the world boss screen. TBossManager loads the UI bundle, attaches MBossUI and
 * calls its Init, which clones pooled damage labels, rank rows and attack-light effects. Boss hp,
 * level, damage, rank data and the death flag live in static fields that other code fills;
 * ToBossUI and SetBossBloodData then redraw from them. Update cycles boss animations by TBossTime
 * mode, and the first StartFight frame sets a mark bit that reveals the ranking. TBossManager.Free
 * releases the bundles and destroys the UI.
 */
using UnityEngine;
using System;
using System.Collections;

//世界boss
public class MBossUI : MBaseUI
{
	/// <summary>
	/// Boss state is static, so it can be filled before the UI component exists and it outlives
	/// Free, which only destroys the game object.
	/// </summary>
	public static ushort mBossID;
	public static byte mBossLv;
	public static ushort mBossWeaponID;
	public static uint mBossHp; //剩餘血量
	public static uint mBossMaxHp; //最大血量
	UILabel mBossCDTime;
	/// <summary>
	/// Damage of the latest hit, shown on a pooled label by SetBossBloodData; 10000 or more also
	/// lights that label.
	/// </summary>
	public static uint mInjureNum;
	UILabel[] mBloodSparkNum;
	GameObject[] mBloodSpark;
	/// <summary>
	/// Size of the floating damage label pool, set to 20 in Init.
	/// </summary>
	int mBloodSparkMaxCount;
	/// <summary>
	/// Set once hp reaches zero. It blocks the fight button, animations and Update, and it forces
	/// the cooldown label to a zero clock.
	/// </summary>
	public static bool mBossDie;
	UIButtonMessage mBackBtnEvent;
	UIButtonMessage mFightBtnEvent;
	TextMesh mBossName;
	TextMesh mTitleName;
	TextMesh mActivityTime;
	UISlider mBossBloodBar;
	TextMesh mBossBloodText;
	GameObject[] mInjureObj;
	/// <summary>
	/// Leaderboard row count, fixed at 5 by SetInjureObjCount. It sizes mInjureObj, mInjureRankText
	/// and mInjureData.
	/// </summary>
	public static int mInjureObjCount;
	TextMesh[] mInjureRankText;
	
	/// <summary>
	/// Top damage entries. SetRankData treats an AtkValue of 0 in entry 0 as no data yet.
	/// </summary>
	public static TInjureData[] mInjureData; //排名資料
    /// <summary>
    /// A rank of 0 is drawn as "&gt;50." by SetRankData; the same holds for mBestRank.
    /// </summary>
    public static byte mNowRank;
    public static uint mNowAtkValue;
    public static byte mBestRank;
    public static uint mBestAtkValue;
	GameObject mNowRankObj;
	TextMesh mNowRankText;
	GameObject mBestRankObj;
	TextMesh mBestRankText;
	
	
	PuzzleAtkLight[] mAttackLight;
	/// <summary>
	/// Number of attack-light effects; instance u gets element u + 1, so elements 1 to 5.
	/// </summary>
	int mAttackLightProperty;
	/// <summary>
	/// Update picks an index from Range(0, GetBossAnimationNumber()), so higher hp only reaches the
	/// first three entries. Index 2 (SpAtk3) also shakes the camera.
	/// </summary>
	eSangoAnim[] mBossFightAnimation = new eSangoAnim[]
	{
	    eSangoAnim.Cry,
	    eSangoAnim.Def,
	    eSangoAnim.SpAtk3,
	    eSangoAnim.Dizzy,
	    eSangoAnim.Weak
	};
	/// <summary>
	/// Played in prepare mode every 30 seconds; Range(0, 4) covers all four entries.
	/// </summary>
	eSangoAnim[] mBossOpenAnimation = new eSangoAnim[]
	{
	    eSangoAnim.Jump,
	    eSangoAnim.Angry,
	    eSangoAnim.Pride,
	    eSangoAnim.Provoke
	};
	/// <summary>
	/// Seconds since the last fight-phase animation; reset after 6.
	/// </summary>
	float mBossAniTime;
	/// <summary>
	/// Set true when this player attacks or buys a cooldown reset, false in Init.
	/// </summary>
	public static bool mSelfAttack;
	
	
	
	GameObject mBillboardOn;
    GameObject mBillboardOff;
	
	
	ParticleSystem mDustParticle;
	
	MObjectShake_2 mShake;
	
	
	/// <summary>
	/// Seconds since the last prepare-mode animation; reset after 30.
	/// </summary>
	float mBossWaitTime;
	/// <summary>
	/// Bit 0 records that StartFight was seen, so the ranking reveal and title change run once.
	/// </summary>
	byte mBossMark;
	/// <summary>
	/// When true, a running cooldown first asks for confirmation in a two-button box; when false,
	/// the purchase is sent at once. Init turns it on.
	/// </summary>
	public bool mAskConsumptionOn = false;
	TextMesh mAskConsumptionText;
	void Awake()
	{
	    // Clears the timers and the mark before Init, so a fresh screen starts with the ranking
	    // hidden and the prepare title.
	    mBossAniTime = 0.0f;
	    mBossWaitTime = 0.0f;
	    mBossMark = 0;
	}
	public void Init()
	{
	    // The death flag is derived from hp here, so mBossHp must already hold server data when
	    // Init runs.
	    if(mBossHp <= 0)
	    {
	        mBossDie = true;
	    }
	    else
	    {
	        mBossDie = false;
	    }
		
		mBloodSparkMaxCount = 20;
		
		// Parent node for the label pool. The scene's BloodNum moves under it and becomes the
		// template that every clone copies.
		GameObject lTmpNode = new GameObject("BossBloodNum");
		lTmpNode.transform.parent = transform;
		lTmpNode.LocalPostion(new Vector3(0.0f, 0.0f, 0.0f));
		lTmpNode.LocalScale(new Vector3(1.0f, 1.0f, 1.0f));
		
		mBloodSpark = new GameObject[mBloodSparkMaxCount];
		mBloodSparkNum = new UILabel[mBloodSparkMaxCount];
		mBloodSpark[0] = this.FindChild("BloodNum").gameObject;
		
		mBloodSpark[0].transform.parent = lTmpNode.transform;
		mBloodSpark[0].LocalScale(new Vector3(1f, 1f, 1f));
		mBloodSpark[0].SetActive(false);
		// Each clone is built from the node, reparented to this UI at a random offset (x in
		// -432..0, y in -113..0), and then the slot is replaced by the clone's inner BloodNum.
		// This way every slot holds the same kind of object as slot 0.
		for(int i = 1; i < mBloodSparkMaxCount; i++)
		{
		    mBloodSpark[i] = GBuild.BuildGameObject(lTmpNode);
		    mBloodSpark[i].transform.parent = transform;
		    float lTmpX = UnityEngine.Random.Range(-432.0f, 0.0f);
		    float lTmpZ = UnityEngine.Random.Range(-113.0f, 0.0f);
		    mBloodSpark[i].LocalPostion(new Vector3(lTmpX, lTmpZ, 0.0f));
		    mBloodSpark[i].LocalScale(new Vector3(1f, 1f, 1f));
		    mBloodSpark[i] = mBloodSpark[i].FindChild("BloodNum").gameObject;
		}
		for(int i = 0; i < mBloodSparkMaxCount; i++)
		{
		    mBloodSparkNum[i] = mBloodSpark[i].GetComponent<UILabel>("Num");
		}
		// UIButtonMessage calls methods by name, so renaming BackToLobbyBtnEvent or FightBtnEvent
		// silently breaks these buttons.
		mBackBtnEvent = this.AddComponent<UIButtonMessage>("BackBtn");
		mBackBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mBackBtnEvent.target = gameObject;
		mBackBtnEvent.functionName = "BackToLobbyBtnEvent";
		
		mFightBtnEvent = this.AddComponent<UIButtonMessage>("BCBtn");
		mFightBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mFightBtnEvent.target = gameObject;
		mFightBtnEvent.functionName = "FightBtnEvent";
		
		mBossCDTime = mFightBtnEvent.GetComponent<UILabel>("Word_Time");
		// Formats midnight, so the cooldown label starts as 00:00:00; SetBossCDTime reuses this
		// for a dead boss.
		mBossCDTime.text = new DateTime(2013, 1, 1, 0, 0, 0).ToString("HH:mm:ss");
		
		mBossName = this.GetComponent<TextMesh>("Title/Word_Name");
		TDynamicTextManager.Self.AddFont(mBossName);
		mBossName.text = string.Empty;
		
		mTitleName = this.GetComponent<TextMesh>("Title/Word_End");
		TDynamicTextManager.Self.AddFont(mTitleName);
		mTitleName.text = string.Empty;
		
		mActivityTime = this.GetComponent<TextMesh>("Title/Word_Time");
		TDynamicTextManager.Self.AddFont(mActivityTime);
		mActivityTime.text = string.Empty;
		
		
		mBossBloodBar = this.GetComponent<UISlider>("Blood/Bar");
		
		mBossBloodText = this.GetComponent<TextMesh>("Blood/Word_Num");
		TDynamicTextManager.Self.AddFont(mBossBloodText);
		mBossBloodText.gameObject.LocalPostion(new Vector3(20.0019f, -2.851288f, -50.0f));
		mBossBloodText.gameObject.LocalScale(new Vector3(2.0f, 1.0f, 1.0f));
		
		TextMesh lABC= this.GetComponent<TextMesh>("RankFrame/Word_Title");
		TDynamicTextManager.Self.AddFont(lABC);
		lABC.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200564), "#ffff00");
		
		lABC= this.GetComponent<TextMesh>("RankFrame/Word_Now");
		TDynamicTextManager.Self.AddFont(lABC);
		lABC.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200565), "#ffff00");
		
		lABC= this.GetComponent<TextMesh>("RankFrame/Word_Best");
		TDynamicTextManager.Self.AddFont(lABC);
		lABC.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200566), "#ffff00");
		
		//给前面的伤害百分比，名字，伤害清空
		this.GetComponent<TextMesh>("Rank/Word_Percent").text = string.Empty;
		this.GetComponent<TextMesh>("Rank/Word_Name").text = string.Empty;
		this.GetComponent<TextMesh>("Rank/Word_ATK").text = string.Empty;
		
		//排名
		SetInjureObjCount();
		// Row 0 is the scene's Rank object and the rest are copies. Row i sits at y = -143 - 28i,
		// so row 4 is at -255.
		mInjureObj = new GameObject[mInjureObjCount];
		mInjureRankText = new TextMesh[mInjureObjCount];
		mInjureObj[0] = this.FindChild("Rank").gameObject;
		for(int i = 1; i < mInjureObjCount; i++)
		{
		    mInjureObj[i] = GBuild.BuildGameObject(mInjureObj[0]);
		    mInjureObj[i].transform.parent = transform;
		    mInjureObj[i].LocalScale(Vector3.one);
		}
		for(int i = 0; i < mInjureObjCount; i++)
		{
		    mInjureObj[i].LocalPostion(new Vector3(-316.2571f, -143f - i * 28, -55.2f));
		    mInjureRankText[i] = mInjureObj[i].GetComponent<TextMesh>("Word_Rank");
		    mInjureRankText[i].text = string.Empty;
		    TDynamicTextManager.Self.AddFont(mInjureRankText[i]);
		}
		//我的排名资料
	    mNowRankObj = GBuild.BuildGameObject(mInjureObj[0]);
	    mNowRankObj.transform.parent = transform;
	    mNowRankObj.LocalScale(Vector3.one);
	    mNowRankObj.LocalPostion(new Vector3(-316.2571f, -296.2545f, -55.2f));
	    mNowRankText = mNowRankObj.GetComponent<TextMesh>("Word_Rank");
	    mNowRankText.text = string.Empty;
	    TDynamicTextManager.Self.AddFont(mNowRankText);
	    mBestRankObj = GBuild.BuildGameObject(mInjureObj[0]);
	    mBestRankObj.transform.parent = transform;
	    mBestRankObj.LocalScale(Vector3.one);
	    mBestRankObj.LocalPostion(new Vector3(-316.2571f, -340.5749f, -55.2f));
	    mBestRankText = mBestRankObj.GetComponent<TextMesh>("Word_Rank");
	    mBestRankText.text = string.Empty;
	    TDynamicTextManager.Self.AddFont(mBestRankText);
	    // Keeps rank data that arrived before Init instead of wiping it.
	    if(mInjureData == null)
	    {
	        mInjureData = new TInjureData[mInjureObjCount];
	    }
		// Each of the five instances is scaled by 100 and parented here; LightAttackBoss picks one
		// at random per hit.
		GameObject lTmpObj = Resources.Load("Puzzle/AtkLight") as GameObject;
		mAttackLightProperty = 5;
		
		mAttackLight = new PuzzleAtkLight[mAttackLightProperty];
		for(int u = 0; u < mAttackLightProperty; u++)
		{
		    GameObject lObjNode = GameObject.Instantiate(lTmpObj) as GameObject;
		    lObjNode.name = "mAttackLight" + u;
		    mAttackLight[u] = lObjNode.AddComponent<PuzzleAtkLight>();
		    lObjNode.transform.parent = transform;
		    lObjNode.transform.localScale = new Vector3(100.0f, 100.0f, 0.0f);
		    lObjNode.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		    mAttackLight[u].mElement = (ePuzzleElement)(u + 1);
		}
		//隐藏排名
		
		mBillboardOn = this.FindChild("BtnShow").gameObject;
		// The two buttons toggle each other through ShowRankData: BtnShow is visible while the
		// ranking is shown and hides it. Both get a 75 by 75 collider.
		UIButtonMessage lABtnOn = this.AddComponent<UIButtonMessage>("BtnShow");
		lABtnOn.trigger = UIButtonMessage.Trigger.OnClick;
		lABtnOn.target = gameObject;
		lABtnOn.functionName = "BillboardOnEvent";
		lABtnOn.GetComponent<BoxCollider>().size = new Vector3(75.0f, 75.0f, 1.0f);
		mBillboardOff = this.FindChild("BtnHide").gameObject;
		UIButtonMessage lABtnOff = this.AddComponent<UIButtonMessage>("BtnHide");
		lABtnOff.trigger = UIButtonMessage.Trigger.OnClick;
		lABtnOff.target = gameObject;
		lABtnOff.functionName = "BillboardOffEvent";
		lABtnOff.GetComponent<BoxCollider>().size = new Vector3(75.0f, 75.0f, 1.0f);
		
		// Raises the shared info box by 100 while this screen is open; BackToLobbyBtnEvent puts it
		// back at y 0.
		MInfoBox.Self.gameObject.LocalPostion(new Vector3(0.0f, 100f, -513.882f));
		
		// Dust effect from the lobby map, played on boss death at quality level 1.
		mDustParticle = MLobbyMap.Self.mMapObj.GetComponent<ParticleSystem>("E00103/E00103_View");
		UIButtonMessage lAReplaytn = this.AddComponent<UIButtonMessage>("BtnReplay");
		lAReplaytn.trigger = UIButtonMessage.Trigger.OnClick;
		lAReplaytn.target = gameObject;
		lAReplaytn.functionName = "ReplayEvent";
		// The player's name is stored as the left name and the boss name as the right one.
		GMsgWar.mLeftName = (string)GManData.mPlayer.Name;
		GMsgWar.mRightName = TUITextManager.Self.GetUIText(TFileMonster.Self.mMonster.FindData(mBossID).NameID);
		mSelfAttack = false;
		// Ranking visibility follows mark bit 0, which Update sets on the first StartFight frame.
		ShowRankData(GMark.Is(mBossMark, 0));
		// A shake component is added to the 3D camera on each Init; BackToLobbyBtnEvent destroys
		// it.
		mShake = MGameSys.Self.mCamera3D.gameObject.AddComponent<MObjectShake_2>();
		//开关钻石消耗功能
		UIEventListener TmpABC = this.AddComponent<UIEventListener>("RankFrame/OnOffBtn");
		TmpABC.onClick = ChangeDiamondConsumptionStatus;
		TextMesh TACC= TmpABC.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(TACC);
		TACC.text = TUITextManager.Self.GetUIText(200741);
    	mAskConsumptionOn = true;
		mAskConsumptionText = TmpABC.GetComponent<TextMesh>("Word_2");
		TDynamicTextManager.Self.AddFont(mAskConsumptionText);
		mAskConsumptionText.text = TUITextManager.Self.GetUIText(200738);
	}
	public void Free()
	{
		// Static boss data survives this, so a later Init sees the same hp and rank arrays.
		Destroy(gameObject);
	}
	//按退出按鈕的事件
	public void BackToLobbyBtnEvent()
	{
	    // Sends world boss message 3, starts the lobby return, clears the online friend list,
	    // restores the info box and removes the camera shake.
	    GMsgPVP.Send_WorldBoss_Msg(3);	
		MGameSys.DoStartCoroutine(TMainUIManger.Self.mUI.BossBackToLobbyProcess());
		MNpcManager.mOnLineFriendManID.Clear();
		MInfoBox.Self.gameObject.LocalPostion(new Vector3(0, 0, -513.882f));
		Destroy(mShake);
		mShake = null;
	}
	public void ToBossUI()
	{
	    SetTitle();
	    SetBossBloodBar();
	    SetRankData();
	}
	public static void SetInjureObjCount()
	{
	    // Static so mInjureData can be sized before any UI exists; an existing array is kept
	    // whatever its length.
	    mInjureObjCount = 5;
	    if(mInjureData == null)
	    {
	        mInjureData = new TInjureData[mInjureObjCount];
	    }
	}
	//對怪物的物理傷害
	public void FightBtnEvent()
	{
	    // Does nothing if the boss is dead or the mode is not StartFight. With the cooldown
	    // running, the player buys a reset directly or through a confirm box. Otherwise world boss
	    // message 1 starts an attack.
	    if(mBossDie)
	    {
	        return ;
	    }
	    if(TBossTime.mBossMode != eBossMode.StartFight)
	    {
	        return ;
	    }
	    if(!TBossTime.mCDTimeIsZero)
	    {
		    if(!mAskConsumptionOn)
		    {
			    CDTimeZeroEvent();
				return ;
		    }
			// A local struct, so every field is assigned before it is passed to ShowBox.
			TInfoBoxData lTmpBox;
			lTmpBox.BoxType = eBoxType.TwoBtn;
			lTmpBox.OkText = TUITextManager.Self.GetUIText(100001);
		    lTmpBox.CancelText = TUITextManager.Self.GetUIText(100002);
		    lTmpBox.TitleText = string.Empty;
		    lTmpBox.IsTitle = true;
		    lTmpBox.IsBlack = true;
		    lTmpBox.IsTextMiddle = false;
		    lTmpBox.CancelEvent = null;
		    lTmpBox.OkEvent = CDTimeZeroEvent;
		    lTmpBox.MiddleText = string.Empty;
		    lTmpBox.MiddleEvent = null;
		    // VIP level 3 or higher gets a different prompt text; both prompts lead to the same
		    // CDTimeZeroEvent.
		    if(GManData.mPlayer.KeepData.VIP >= 3)
		    {
		    	lTmpBox.ContentText = TUITextManager.Self.GetUIText(200755);
		    }
		    else
		    {
		    	lTmpBox.ContentText = TUITextManager.Self.GetUIText(200609);
		    }
		    MInfoBox.Self.ShowBox(lTmpBox);
	    }
	    else
	    {
	        mSelfAttack = true;
	        GMsgPVP.Send_WorldBoss_Msg(1);
	        if(DefineCenter.sTalkingGame)
            {
                TalkingDataSDK.onBegin("世界BOSS");
            }
	    }
	}
	void CDTimeZeroEvent()
	{
	    // Store purchase 9 with amount 0; marks the attack as this player's, as a direct attack
	    // does.
	    mSelfAttack = true;
		GMsgStore.Send_StoreBuy_Msg(9, 0d);
	}
	public IEnumerator SetBossBloodData()
	{
	    // Handles one damage event. It refreshes the bar, shows the damage on a random pooled
	    // label, waits for an attack light to fly, and then runs the death sequence if hp has
	    // reached zero.
	    SetBossBloodBar();
	    // Picks 0 to 19. A label still playing is simply reused and its animation restarts.
	    int lTmpIndex = UnityEngine.Random.Range(0, mBloodSparkMaxCount);
	    if(mBloodSparkNum == null || mBloodSpark == null)
	    {
	        yield break ;
	    }
	    if(mBloodSparkNum[lTmpIndex] == null || mBloodSpark[lTmpIndex] == null)
	    {
	        yield break;
	    }
	    // For example, 12000 damage turns the Light child on and 9999 turns it off; the flag is
	    // set every time because labels are reused.
	    if(mInjureNum >= 10000)
	    {
	        mBloodSpark[lTmpIndex].FindChild("Light").gameObject.SetActive(true);
	    }
	    else
	    {
	        mBloodSpark[lTmpIndex].FindChild("Light").gameObject.SetActive(false);
	    }
	    mBloodSparkNum[lTmpIndex].text = mInjureNum.ToString();
	    if(!mBloodSpark[lTmpIndex].activeSelf)
	    {
	        mBloodSpark[lTmpIndex].SetActive(true);
	    }

	   mBloodSpark[lTmpIndex].animation["BloodNum"].speed = 0.5f;

	   mBloodSpark[lTmpIndex].animation.Play ();
        // Waiting here makes the death sequence start only after the last hit's light has landed.
        yield return MGameSys.DoStartCoroutine(LightAttackBoss());
	    // Checking mBossDie makes the sequence run once even when several hits report zero hp.
	    if (mBossHp <= 0 && mBossDie == false)
	    {
	        mBossDie = true;
	        if (MNpcManager.Self == null)
	        {
	            yield break;
	        }
	        MNpcManager.Self.mBossAvatar.StopAnim();
	        MGameSys.DoStartCoroutine(MNpcManager.Self.mBossAvatar.PlayAnim(eSangoAnim.Die, 0, 0.2f));
	        Handheld.Vibrate();
		    yield return new WaitForSeconds(7f);
		    Handheld.Vibrate();
	        // If the map mode switched to Boss during the seven-second wait, the shake, dust and
	        // fireworks are skipped.
	        if (MMapChanSys.Self.mMode == ePuzzleMode.Boss)
	        {
	            yield break;
	        }
		    if (mShake != null)
		    {
		        mShake.Play(1, 1.8f, 2.0f, 0.5f);
		    }
		    if (QualitySettings.GetQualityLevel() == 1)
		    {
                if (mDustParticle != null)
                {
    		        mDustParticle.Play();
                }
                if (TBossManager.Self != null)
                {
                    // Caps the emitter at 10 before the fireworks show for seven seconds.
                    TBossManager.Self.mFireWork.FindChild("FireWork").particleEmitter.maxEmission = 10;
			        TBossManager.Self.mFireWork.SetActive(true);
			        yield return new WaitForSeconds(7f);
			        if (MMapChanSys.Self.mMode == ePuzzleMode.Boss && MGameSys.Self.mMemoryLevel == 0)
			        {
			            yield break;
			        }
			        if (TBossManager.Self != null && TBossManager.Self.mFireWork != null && TBossManager.Self.mFireWork.activeSelf == true)
			        {
			            TBossManager.Self.mFireWork.SetActive(false);
			        }
			    }
		    }
	    }
	}
	void SetBossBloodBar()
	{
	    if(mBossBloodBar == null || mBossBloodText == null)
	    {
	        return ;
	    }
	    // For example, 3000 of 20000 hp gives a slider value of 0.15 and the text "15.00%".
	    mBossBloodBar.sliderValue = (float)mBossHp / (float)mBossMaxHp;
	    mBossBloodText.text = ((float)mBossHp * 100.0f / (float)mBossMaxHp).ToString("f2") + "%";
	}
	public void SetBossAnimation(eSangoAnim iAnimation)
	{
	    // Ignored after death so the die animation is not overridden; the current animation is
	    // stopped before the new one plays.
	    if(mBossDie)
	    {
	        return;
	    }
	    if(MNpcManager.Self == null || MNpcManager.Self.mBossAvatar == null)
        {
            return ;
        }
	    MNpcManager.Self.mBossAvatar.StopAnim();
	    MGameSys.DoStartCoroutine(MNpcManager.Self.mBossAvatar.PlayAnim(iAnimation));
	}
	public void SetRankData()
	{
	    if(mInjureData == null)
	    {
	        mInjureData = new TInjureData[mInjureObjCount];
	    }
	    // Returns early until ranking data and max hp have arrived. The loop then reads
	    // mInjureObjCount entries, so mInjureData must hold at least that many.
	    if(mInjureData[0].AtkValue == 0 || mBossMaxHp == 0)
	    {
	        return ;
	    }
	    for(int i = 0; i < mInjureObjCount; i++)
	    {
	        // Each row reads "n. name damage percent%", where the percentage is damage * 100 / max
	        // hp; for example, 1500 of 20000 gives "7.50%".
	        mInjureRankText[i].text = (i + 1).ToString() + ". " +
	                                   Extension.ToHtmlColor(mInjureData[i].Name, "#66FF00") + " " + 
	                                   Extension.ToHtmlColor(mInjureData[i].AtkValue.ToString(), "#FF0000") + " " +
	                                   Extension.ToHtmlColor((((float)mInjureData[i].AtkValue*100.0f) / (float)mBossMaxHp).ToString("f2") + "%", "#00FFFF");
	    }
	    string lRank;
	    if(mNowRank == 0)
	    {
	        lRank = ">50. ";
	    }
	    else
	    {
	        lRank = mNowRank.ToString() + ". ";
	    }
	    mNowRankText.text = lRank + Extension.ToHtmlColor((string)GManData.mPlayer.Name, "#66FF00") + " " +
	                                   Extension.ToHtmlColor(mNowAtkValue.ToString(), "#FF0000") + " " +
	                                   Extension.ToHtmlColor((((float)mNowAtkValue * 100.0f) / (float)mBossMaxHp).ToString("f2") + "%", "#00FFFF");
	    if(mBestRank == 0)
	    {
	        lRank = ">50. ";
	    }
	    else
	    {
	        lRank = mBestRank.ToString() + ". ";
	    }
	    // The best row shows only the rank and the player's name.
	    mBestRankText.text = lRank + Extension.ToHtmlColor((string)GManData.mPlayer.Name, "#66FF00");
	}
	void SetTitle()
	{
	    int lNameID = TFileMonster.Self.mMonster.FindData(mBossID).NameID;
	    Debug.Log(mBossID.ToString() + "," + lNameID.ToString());
	    // Black text of the boss name plus " LV" and the level, for example "name LV30".
	    mBossName.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(lNameID) + " LV" + mBossLv.ToString(), "#000000");
	    SetTitleName();
	}
	void SetTitleName()
	{
	    if(mTitleName == null)
	    {
	        return ;
	    }
	    // Before StartFight has been seen, one title text is shown; after it, the score-battle
	    // title is shown.
	    if(GMark.Is(mBossMark, 0) == false)
	    {
	        mTitleName.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200734), "#000000");
	    }
	    else
	    {
	        //世界BOSS搶分戰
    	    mTitleName.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200563), "#000000");
    	}
	}
	public void SetActivityTime(string iTime)
	{
	    if(mActivityTime != null)
	    {
    	    mActivityTime.text = Extension.ToHtmlColor(iTime, "#000000");
	    }
	}
	public void SetBossCDTime(string iCDTime)
	{
	    if(mBossCDTime != null)
	    {
	        // A dead boss always shows the zero clock, whatever time string is passed in.
	        if(mBossDie)
	        {
	            mBossCDTime.text = new DateTime(2013, 1, 1, 0, 0, 0).ToString("HH:mm:ss");
	        }
	        else
	        {
	            mBossCDTime.text = iCDTime;
	        }
	    }
	}
	public void ShowRankData(bool iShow)
	{
	    // Returns silently until Init has created the rows and buttons, so early calls have no
	    // effect.
	    if(mInjureObj == null)
	    {
	        return ;
	    }
	    if(mNowRankObj == null || mBestRankObj == null)
	    {
	        return;
	    }
	    if(mBillboardOn == null || mBillboardOff == null)
	    {
	        return ;
	    }
	    this.FindChild("RankFrame").gameObject.SetActive(iShow);
	    for(int i = 0; i < mInjureObjCount; i++)
	    {
	        mInjureObj[i].SetActive(iShow);
	    }
	    mNowRankObj.SetActive(iShow);
	    mBestRankObj.SetActive(iShow);
	    mBillboardOn.gameObject.SetActive(iShow);
	    mBillboardOff.gameObject.SetActive(!iShow);
	}
	/// <summary>
	/// Maps the boss and player positions from the 3D camera to screen space and then into 2D
	/// camera world space at depth 0.2. It lifts the boss target by 0.8 and flies a random light
	/// from player to boss in 0.28 seconds.
	/// </summary>
	IEnumerator LightAttackBoss()
	{
	    if(MNpcManager.Self == null)
        {
            yield break ;
        }
	    float lATKTime = 0.28f;
	    if(MNpcManager.Self.mBossAvatar == null)
        {
            yield break ;
        }
	    Vector3 lBossPos = new Vector3();
	    lBossPos = MGameSys.Self.mCamera3D.WorldToScreenPoint(MNpcManager.Self.mBossAvatar.gameObject.transform.position);
		lBossPos = MGameSys.Self.mCamera2D.ScreenToWorldPoint(new Vector3(lBossPos.x, lBossPos.y, 0.2f));
		lBossPos = new Vector3(lBossPos.x, lBossPos.y + 0.8f, lBossPos.z);
		Vector3 lPlayerPos = new Vector3();
		lPlayerPos = MGameSys.Self.mCamera3D.WorldToScreenPoint(MNpcManager.Self.GetPlayerPos());
		lPlayerPos = MGameSys.Self.mCamera2D.ScreenToWorldPoint(new Vector3(lPlayerPos.x, lPlayerPos.y, 0.2f));
		int lRan = UnityEngine.Random.Range(0, mAttackLightProperty);
		// Skips the flight if the boss died while the positions were computed.
		if (mBossDie)
		{
		    yield break ;
		}
		yield return MGameSys.DoStartCoroutine(mAttackLight[lRan].DoBezierMove(lPlayerPos, lBossPos, lATKTime));
	}
	int GetBossAnimationNumber()
	{
	    // Above half hp this returns 3 (Cry, Def, SpAtk3); above 20% and up to half it returns 4,
	    // adding Dizzy; 20% or less returns 5, adding Weak. For example, 3000 of 20000 is 0.15,
	    // which gives 5.
	    if((float)mBossHp/(float)mBossMaxHp <= 0.5f && (float)mBossHp/(float)mBossMaxHp > 0.2f)
	    {
	        return 4;
	    }
	    else if((float)mBossHp/(float)mBossMaxHp <= 0.2f)
	    {
	        return 5;
	    }
	    else
	    {
	        return 3;
	    }
	}
	void BillboardOnEvent()
	{
	    ShowRankData(false);
	    Debug.Log(mBossID);
	    
	}
	void BillboardOffEvent()
	{
	    ShowRankData(true);
	}
	void ReplayEvent()
	{
	    // Sends world boss message 4.
	    GMsgPVP.Send_WorldBoss_Msg(4);
	}
	void ChangeDiamondConsumptionStatus(GameObject iObj)
	{
		if(mAskConsumptionOn)
		{
			mAskConsumptionOn = false;
			mAskConsumptionText.text = TUITextManager.Self.GetUIText(200739);
		}
		else
		{
			mAskConsumptionOn = true;
			mAskConsumptionText.text = TUITextManager.Self.GetUIText(200738);
		}
	}
	
	public void Update()
	{
	    // Once the boss is dead, no idle or fight animations are scheduled.
	    if(mBossDie)
	    {
	        return;
	    }
	    if(TBossTime.mBossMode == eBossMode.lePrepare)
	    {
	        mBossWaitTime += Time.deltaTime;
	        if(mBossWaitTime > 30.0f)
	        {
	            mBossWaitTime = 0.0f;
	            int lAni = UnityEngine.Random.Range(0, 4);
	            SetBossAnimation(mBossOpenAnimation[lAni]);
	            mShake.Play(1, 1.8f, 2.0f, 0.5f);
	        }
	    }
	    if(TBossTime.mBossMode == eBossMode.StartFight || TBossTime.mBossMode == eBossMode.end)
	    {
	        // Runs on the first StartFight frame only, because the mark bit is set right away.
	        if(TBossTime.mBossMode == eBossMode.StartFight && GMark.Is(mBossMark, 0) == false)
	        {
	            GMark.Is(ref mBossMark, 0, true);
	            ShowRankData(true);
	            SetTitleName();
	        }
	        mBossAniTime += Time.deltaTime;
	        if(mBossAniTime > 6.0f)
	        {
	            mBossAniTime = 0.0f;
	            // In end mode the boss plays Provoke every 6 seconds; during the fight a random
	            // animation is chosen by the hp band.
	            if(TBossTime.mBossMode == eBossMode.end)
	            {
	                SetBossAnimation(eSangoAnim.Provoke);
	            }
	            else if(TBossTime.mBossMode == eBossMode.StartFight)
	            {

	                int lAniNum = UnityEngine.Random.Range(0, GetBossAnimationNumber());
	                SetBossAnimation(mBossFightAnimation[lAniNum]);
	                if(lAniNum == 2)
	                {
	                    mShake.Play(1, 1.8f, 2f, 0.5f);
	                }
	            }
	        }
	    }
	}
	void test()
	{
	    mBossHp = 3000;
	    mBossMaxHp = 20000;
	    mInjureData = new TInjureData[mInjureObjCount];
	    for(int i = 0; i < mInjureObjCount; i++)
	    {
	        mInjureData[i].Rank = i+1;
	        mInjureData[i].Name = (string)GManData.mPlayer.Name + i.ToString();
	        mInjureData[i].AtkValue = (uint)(1000 + i * 100);
	        mInjureData[i].Percent = 90 - i * 10;
	    }
	    mNowRankText.text = "6.<color=#66FF00>RM4</color> <color=#FF0000>100400</color> <color=#00FFFF>50%</color>";
	    mBestRankText.text = "7.<color=#66FF00>RM4</color> <color=#FF0000>100400</color> <color=#00FFFF>50%</color>";
	}
}


/// <summary>
/// Static singleton that owns the boss UI and the optional firework object; Init creates it and
/// Free tears it down.
/// </summary>
public class TBossManager
{
    public static TBossManager Self;
    
	public MBossUI mUI;
	
	public GameObject mFireWork;
	
	public TBossManager()
	{
		Self = this;
	}
	/// <summary>
	/// Yields once, then does nothing if a manager already exists. The firework bundle loads only
	/// at quality level 1 and after the UI bundle, because FirWorkFinishData parents it under mUI.
	/// </summary>
	public static IEnumerator Init()
	{
	    yield return true;
	    
	    if(Self != null)
	    {
	        yield break;
	    }
	    Self = new TBossManager();
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.BossAttack_2, Self.FinishData));
		
        if (QualitySettings.GetQualityLevel() == 1)
        {
            yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.FireWork, Self.FirWorkFinishData));
        }
	}
	
	public static IEnumerator Free()
	{
	    // Mirrors Init: it must use the same quality check, so it frees only the bundles that were
	    // loaded.
	    if(Self == null)
	    {
	        yield break;
	    }
	    yield return true;
	    
		Self.mUI.RemoveParent();
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
	    GAssetDLoad.FreeBundle(CBundle.BossAttack_2);
	    if (QualitySettings.GetQualityLevel() == 1)
	    {
		    GAssetDLoad.FreeBundle(CBundle.FireWork);
	    }
		
		Self.mUI.Free();
		Self.mFireWork = null;
		Self = null;
	}
	
	IEnumerator FinishData(UnityEngine.Object[] iBundle)
	{
		yield return true;
		
		GameObject lTmpObj = iBundle.Build("BossAttack_2", "BossAttack_2");
		mUI = lTmpObj.AddComponent<MBossUI>();
		// The UI is moved 1000 units away while atlases are reattached, then moved back and
		// anchored; Init runs only after that, once the UI is in its final place.
		mUI.transform.Translate(1000.0f, 0.0f, 0.0f);
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(lTmpObj));
		mUI.transform.Translate(-1000.0f, 0.0f, 0.0f);
		MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
		mUI.LocalScale(Vector3.one);
		mUI.LocalPostion(new Vector3(0.0f, 0.0f, 0.0f));
		
		mUI.Init();
	}
	IEnumerator FirWorkFinishData(UnityEngine.Object[] iBundle)
	{
		yield return true;
		
		mFireWork = iBundle.Build("FireWork", "FireWork");
		mUI.AddChild(mFireWork);
		mFireWork.LocalScale(Vector3.one);
		mFireWork.LocalPostion(new Vector3(0.0f, 0.0f, 0.0f));
		// Hidden until SetBossBloodData shows it on boss death.
		mFireWork.SetActive(false);
	}
}
