/*
 * Drives one party member's button in the puzzle battle: its portrait, the floating damage numbers
 * for the main attack and the two sub-weapon attacks, the skill cooldown and ready state, and the
 * attack visuals against the enemy row. Awake builds every label, light and number pool once.
 * SetNPCID loads a member and hands off to AfterSetNpcIDProcess to wire input and colours, while
 * RoundInit and RoundFinish reset numbers and tick the cooldown. AtkEmeny computes and deals
 * damage, and PlayAtkEmeny and its two twins animate it. Most branches depend on
 * MMapChanSys.Self.mMode, DefineCenter.sSLGGame and PuzzleConst.Is3DFightNPC.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each instance owns its own labels, lights and hit-number pools, all parented under its
/// transform, so destroying the button's GameObject takes them with it.
/// </summary>
public class PuzzlePetBtn : PuzzleHum {
	
	/// <summary>
	/// Raised for the whole run of PlayAtkEmeny; SkillAtkAnim polls it to wait for the main attack
	/// animation. The two flags below play the same role for PlaySubAtkEmeny and
	/// PlaySubAtkEmeny2nd.
	/// </summary>
	public bool mIsPlaying			= false;
	public bool mIsSubPlaying		= false;
	public bool mIsSub2ndPlaying	= false;
	
	// main
	int _mNewHit = 0;
	/// <summary>
	/// Value shown on the main damage label. Zero hides the label instead of printing 0, and any
	/// other value, negative included, is written as text and shown. The label must already exist,
	/// so the setter cannot be used before Awake has created mHitBlood.
	/// </summary>
	public int mNewHit{
		get{
			return this._mNewHit;
		}
		set{
			this._mNewHit = value;
			
			if( value == 0 )
			{
				this.mHitBlood.gameObject.SetActive( false );
			}
			else
			{
				this.mHitBlood.text = value.ToString();
				this.mHitBlood.gameObject.SetActive( true );
			}
		}
	}
	
	// sub
	int _mNewSubHit = 0;
	/// <summary>
	/// Same show-or-hide rule as mNewHit, applied to the first sub-weapon label.
	/// </summary>
	public int mNewSubHit{
		get{
			return this._mNewSubHit;
		}
		set{
			this._mNewSubHit = value;
			if( value == 0 )
			{
				this.mSubHitBlood.gameObject.SetActive( false );
			}
			else
			{
				this.mSubHitBlood.text = value.ToString();
				this.mSubHitBlood.gameObject.SetActive( true );
			}
		}
	}
	
	// sub2
	int _mNewSubHit2nd = 0;
	/// <summary>
	/// Same rule for the second sub-weapon label; PlaySubAtkEmeny2nd is what zeroes it, not Awake
	/// or RoundInit.
	/// </summary>
	public int mNewSubHit2nd{
		get{
			return this._mNewSubHit2nd;
		}
		set{
			this._mNewSubHit2nd = value;
			if( value == 0 )
			{
				this.mSubHitBlood2nd.gameObject.SetActive( false );
			}
			else
			{
				this.mSubHitBlood2nd.text = value.ToString();
				this.mSubHitBlood2nd.gameObject.SetActive( true );
			}
		}
	}
	
	/// <summary>
	/// Builds all child visuals once. The same HitNum prefab supplies the three fixed labels and
	/// every per-enemy and combo number pool, and AtkLight supplies the three travelling lights.
	/// The button is then moved under the UI's Card node, so Puzzle.Self.mUI must already hold a
	/// child named Card; otherwise FindChild returns null and the .gameObject access throws.
	/// </summary>
	protected virtual void Awake()
	{
		GameObject goBloodPrefab = Resources.Load("Puzzle/HitNum") as GameObject;
		
		UnityEngine.GameObject goHit;
		
		goHit = Instantiate(goBloodPrefab) as GameObject;
		this.mHitBlood = goHit.GetComponent<UILabel>();
		// Depths 1, 0 and -1 order the main, sub and second sub labels where they overlap, with
		// the main number in front.
		this.mHitBlood.depth = 1;
		goHit.name = "JumpNum";
		goHit.transform.parent = this.transform;
		// The 3D-model layout takes its label positions from the JP* constants; the same choice
		// repeats for each of the three labels.
		if( PuzzleConst.Is3DFightNPC == true )
		{
			goHit.transform.localPosition = PuzzleConst.JPMainHitPos;
		}
		else
		{
			goHit.transform.localPosition = PuzzleConst.MainHitPos;
		}
		goHit.transform.localScale 		= PuzzleConst.HitScale;
		
		goHit = Instantiate(goBloodPrefab) as GameObject;
		this.mSubHitBlood = goHit.GetComponent<UILabel>();
		this.mSubHitBlood.depth = 0;
		goHit.name = "JumpSubNum";
		goHit.transform.parent 		= this.transform;
		if( PuzzleConst.Is3DFightNPC == true )
		{
			goHit.transform.localPosition = PuzzleConst.JPSubHitPos;
		}
		else
		{
			goHit.transform.localPosition = PuzzleConst.SubHitPos;
		}
		goHit.transform.localScale 	= PuzzleConst.HitScale;
		
		goHit = Instantiate(goBloodPrefab) as GameObject;
		this.mSubHitBlood2nd = goHit.GetComponent<UILabel>();
		this.mSubHitBlood2nd.depth = -1;
		goHit.name = "JumpSubNum2nd";
		goHit.transform.parent 		= this.transform;
		if( PuzzleConst.Is3DFightNPC == true )
		{
			goHit.transform.localPosition = PuzzleConst.JPSubHitPos2nd;	
		}
		else
		{
			goHit.transform.localPosition = PuzzleConst.SubHitPos2nd;
		}
		goHit.transform.localScale 	= PuzzleConst.HitScale;
		
		// One hit number per enemy slot, indexed like Puzzle.Self.mEnemy, so PlayAtkEmeny can show
		// a number over every enemy at once in an all-target attack.
		this.mEmenyHit = new PuzzleHitNum[PuzzleConst.MaxEmeny];
		goBloodPrefab = Resources.Load("Puzzle/HitNum") as GameObject;
		for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
		{
			GameObject InsBlood = Instantiate(goBloodPrefab) as GameObject;
			this.mEmenyHit[i] = InsBlood.GetComponent<PuzzleHitNum>();
			this.mEmenyHit[i].transform.parent = this.transform;
			this.mEmenyHit[i].transform.localScale 	= new Vector3(30.0f, 30.0f, 0.0f);
		}
		
		// Separate pools per channel let the main and sub-weapon numbers over the same enemy play
		// at the same time without sharing an object.
		this.mSubHit = new PuzzleHitNum[PuzzleConst.MaxEmeny];
		for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
		{
			GameObject InsBlood = Instantiate(goBloodPrefab) as GameObject;
			this.mSubHit[i] = InsBlood.GetComponent<PuzzleHitNum>();
			this.mSubHit[i].transform.parent = this.transform;
			this.mSubHit[i].transform.localScale = new Vector3(30.0f, 30.0f, 0.0f);
		}
		
		this.mSubHit2nd = new PuzzleHitNum[PuzzleConst.MaxEmeny];
		for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )		
		{
			GameObject InsBlood = Instantiate(goBloodPrefab) as GameObject;
			this.mSubHit2nd[i] = InsBlood.GetComponent<PuzzleHitNum>();
			this.mSubHit2nd[i].transform.parent = this.transform;
			this.mSubHit2nd[i].transform.localScale = new Vector3(30.0f, 30.0f, 0.0f);
		}
		
		goBloodPrefab = Resources.Load("Puzzle/AtkLight") as GameObject;
		
		GameObject goAtkPrefab;
		
		goAtkPrefab = Instantiate(goBloodPrefab) as GameObject;
		goAtkPrefab.name				= "mMainHitLight";
		// AddComponent puts a fresh PuzzleAtkLight on each clone; DoAtkLight later sets its
		// element and drives its flight.
		this.mMainHitLight 				= goAtkPrefab.AddComponent<PuzzleAtkLight>();
		goAtkPrefab.transform.parent 	= this.transform;
		goAtkPrefab.transform.localScale= new Vector3(100.0f, 100.0f, 0.0f);
		
		goAtkPrefab = Instantiate(goBloodPrefab) as GameObject;
		goAtkPrefab.name				= "mSubHitLight";
		this.mSubHitLight				= goAtkPrefab.AddComponent<PuzzleAtkLight>();
		goAtkPrefab.transform.parent 	= this.transform;
		goAtkPrefab.transform.localScale= new Vector3(100.0f, 100.0f, 0.0f);
		
		goAtkPrefab = Instantiate(goBloodPrefab) as GameObject;
		goAtkPrefab.name					= "mSubHitLight2nd";
		this.mSubHitLight2nd				= goAtkPrefab.AddComponent<PuzzleAtkLight>();
		goAtkPrefab.transform.parent 		= this.transform;
		goAtkPrefab.transform.localScale	= new Vector3(100.0f, 100.0f, 0.0f);
		
		// 连击动画 初始化
		this.mContinueAtkNum = new PuzzleHitNum[PuzzleConst.MaxContinueAtkArray];
		goBloodPrefab = Resources.Load("Puzzle/HitNum") as GameObject;
		// Pool for continue attacks: PlayAtkEmeny splits one hit into PuzzleConst.PvPContinueAtk
		// smaller numbers and plays each from its own object here. The sub pool below is used by
		// PlaySubAtkEmeny the same way.
		for( int i = 0 ; i < PuzzleConst.MaxContinueAtkArray ; i ++ )
		{
			GameObject InsBlood = Instantiate(goBloodPrefab) as GameObject;
			InsBlood.name		= "mContinueAtkNum" + i;
			this.mContinueAtkNum[i] = InsBlood.GetComponent<PuzzleHitNum>();
			this.mContinueAtkNum[i].transform.parent = this.transform;
			this.mContinueAtkNum[i].transform.localScale = new Vector3(30.0f, 30.0f, 0.0f);
		}
		this.mContinueAtkSubNum = new PuzzleHitNum[PuzzleConst.MaxContinueAtkArray];
		goBloodPrefab = Resources.Load("Puzzle/HitNum") as GameObject;
		for( int i = 0 ; i < PuzzleConst.MaxContinueAtkArray ; i ++ )
		{
			GameObject InsBlood = Instantiate(goBloodPrefab) as GameObject;
			InsBlood.name			= "mContinueAtkSubNum" + i;
			this.mContinueAtkSubNum[i] = InsBlood.GetComponent<PuzzleHitNum>();
			this.mContinueAtkSubNum[i].transform.parent = this.transform;
			this.mContinueAtkSubNum[i].transform.localScale = new Vector3(30.0f, 30.0f, 0.0f);
		}
		
		// All buttons end up under one shared UI node with zeroed local position, scale and
		// rotation; the slot position from GetOrigPos is applied afterwards by UpdatePos or
		// MoveCorrectPos.
		this.transform.parent		= Puzzle.Self.mUI.FindChild("Card").gameObject.transform;
		this.transform.localPosition = Vector3.zero;
		this.transform.localScale	= Vector3.one;
		this.transform.localEulerAngles = Vector3.zero;
		this.mAtk			= 100;
		// Assigning through the properties hides both labels, which only works because the labels
		// were created above.
		this.mNewHit		= 0;
		this.mNewSubHit		= 0;
		
		// The 3D model is built only in PvE with Is3DFightNPC; JPSetModelAnim and
		// JPSetSkillParticle return early outside that same condition.
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE && PuzzleConst.Is3DFightNPC == true )
		{
			this.mJPPetModel = new GameObject().AddComponent<SangoAvatar>();
			this.mJPPetModel.gameObject.name					= "mJPPetModel";
			this.mJPPetModel.transform.parent 					= this.transform;
			this.mJPPetModel.transform.localPosition 			= new Vector3(-7.0f, -30.0f, -1200.0f);
			this.mJPPetModel.transform.localScale 				= new Vector3(0.8f, 0.8f, 0.8f);
			this.mJPPetModel.transform.localEulerAngles 		= new Vector3(340.0f, 0.0f, 0.0f);
			// Tells JPSetModelAnim that it still has to apply the team-slot placement and weapon
			// on its first call.
			this.mJPPetModelFirst = true;
			
			// A collider with an OnPress listener on the model lets taps on the 3D model act like
			// taps on the portrait.
			BoxCollider goModelColl	 			= this.mJPPetModel.AddComponent<BoxCollider>();
			goModelColl.center = new Vector3(0.0f, 160.0f, -250.0f);
			goModelColl.size   = new Vector3(80.0f, 120.0f, 0.0f);
			UIEventListener goModelClick 		= goModelColl.gameObject.AddComponent<UIEventListener>();
			goModelClick.onPress 				= OnPress;
		}
		
		// SLG 冷却时间
		if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			// The cooldown digit sprites are cloned from the first combo text's left art, so they
			// carry that sprite's atlas, in which the ComboNum_ names set by SetNowCDStr are
			// looked up. They exist only in SLG PvE, the only case in which SetNowCDStr and
			// AfterSetNpcIDProcess touch them.
			this.mNowCDStrL 				= GBuild.BuildGameObject(Puzzle.Self.mComboText[0].mComboArtLeft.gameObject).GetComponent<UISprite>();
			this.mNowCDStrL.gameObject.name	= "mNowCDStrL";
			this.mNowCDStrL.transform.parent = transform;
			this.mNowCDStrL.gameObject.SetActive( false );
			
			this.mNowCDStrR 				= GBuild.BuildGameObject(Puzzle.Self.mComboText[0].mComboArtLeft.gameObject).GetComponent<UISprite>();
			this.mNowCDStrR.gameObject.name	= "mNowCDStrR";
			this.mNowCDStrR.transform.parent = transform;
			this.mNowCDStrR.gameObject.SetActive( false );	
		}
	}
	
	/// <summary>
	/// Polled by Unity, possibly several times a frame, to keep the skill glow in step with the
	/// game state in SLG PvE. Members without a portrait or with 0 HP are skipped.
	/// </summary>
	private void OnGUI()
	{
		if( DefineCenter.sSLGGame == false )
			return;
		
		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			return;
		
		if( this.mPetPic == null )
			return;
		
		if( this.mHp == 0 )
			return;
		
		// 关闭技能光
		if( this.mJPSkillParticle != null && this.mSkillRound > 0 && this.mJPSkillParticle.activeSelf == true )
		{
			JPSetSkillParticle(false);
			this.mPetPic.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
			SetNowCDStr(this.mSkillRound);
		}
		
		// From here on the glow marks the member queued through ShowSkillConfirm: mSLGAutoSkillIdx
		// holds that member's index, and -1 means nobody is queued.
		if( Puzzle.Self.mIsSLGAutoSkill == true )
			return;
		
		if( Puzzle.Self.mSLGAutoSkillIdx == -1 )
			return;

		if( Puzzle.Self.mSLGAutoSkillIdx != this.mIndex )
			return;
		
		// JPSetSkillParticle(true) instantiates a new particle on every call, so it is called only
		// when there is none or the current one is hidden; this keeps repeated polls from stacking
		// copies.
		if( this.mJPSkillParticle == null )
		{
			JPSetSkillParticle(true);
		}
		else if( this.mJPSkillParticle.activeSelf == false )
		{
			JPSetSkillParticle(true);
		}
	}
	
	/// <summary>
	/// Restores full colour on the portrait and frame for living members, then in SLG PvE dims the
	/// portrait again to show the skill is not ready. The base class runs last, after the colours
	/// are set.
	/// </summary>
	public override void StageInit ()
	{
		if( this.mPetPic != null && this.mHp != 0 )
		{
			this.mPetPic.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		if( this.mFramePic != null && this.mHp != 0 )
		{
			this.mFramePic.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			if( this.mPetPic != null && this.mHp != 0 )
			{
				this.mPetPic.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
			}
		}
		
		base.StageInit();
	}
	
	/// <summary>
	/// Base reset first, then both main and sub damage labels are hidden by zeroing their counters.
	/// </summary>
	public override void RoundInit ()
	{
		base.RoundInit ();
		
		this.mNewHit		= 0;
		this.mNewSubHit		= 0;
	}
	
	/// <summary>
	/// Ticks the skill cooldown at the end of a round. Nothing happens for an empty slot, for a
	/// member without a skill, or after a round of one combo or fewer unless PvE auto play is
	/// running. Example: mSkillRound 2 becomes 1 after one qualifying round and 0 after the next,
	/// which starts the ready pulse and lifts the button. FadeBtn sets mSkillAct, so later rounds
	/// do not start them again.
	/// </summary>
	public virtual void RoundFinish()
	{
		if( this.mNpcID == 0 )
			return;
		
		if( Puzzle.Self.mCombo <= 1 && Puzzle.Self.mPvEAutoPlaying == false )
			return;
		
		if( this.mSkill == 0 )
			return;
		
		// The guard keeps the counter at 0 once reached; it is passed to SetNowCDStr as a byte,
		// which would otherwise wrap to 255.
		if( this.mSkillRound > 0 )
		{
			this.mSkillRound --;
		}
		
		if( this.mSkillRound == 0 && this.mSkillAct == false )
		{
			MGameSys.DoStartCoroutine(this.FadeBtn());							// 闪烁技能
			MGameSys.DoStartCoroutine(this.MoveBtnUp());						// 移动技能按钮
			
			// With the 3D model, readiness is also shown by a jump animation; outside SLG a glow
			// particle is attached as well, while in SLG the glow is left to OnGUI.
			if( MMapChanSys.Self.mMode == ePuzzleMode.PvE && PuzzleConst.Is3DFightNPC == true )
			{
				StartCoroutine(JPSetModelAnim(eSangoAnim.Jump));
				
				if( DefineCenter.sSLGGame == false )
				{
					JPSetSkillParticle(true);
				}
			}
		}
		
		// Digits and portrait shade follow the counter: dimmed while counting down, full colour at
		// 0, where SetNowCDStr hides the digits.
		if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			if( this.mSkillRound > 0 )
			{
				SetNowCDStr(this.mSkillRound);
				this.mPetPic.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
			}
			else
			{
				SetNowCDStr(this.mSkillRound);
				this.mPetPic.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
	}
	
	/// <summary>
	/// Loads a saved member into the button. In PvE an ID of 0 hides the button and ends the
	/// coroutine before anything else is set. Otherwise the base class takes the item, the portrait
	/// is built by TSoldierPicManager and waited on, and only then does AfterSetNpcIDProcess search
	/// the button's children.
	/// </summary>
	public virtual IEnumerator SetNPCID( TSaveItem aItem )
	{
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			this.gameObject.SetActive(aItem.ID != 0);
			if( aItem.ID == 0 )
				yield break;
		}
		
		base.SetNPCID(aItem);
		// mWeapon and mWeapon2nd are read after base.SetNPCID, so whatever that call assigns to
		// them is what the portrait uses.
		yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.gameObject,(int)aItem.ID,true,false,(byte)0,this.mWeapon.ID ,this.mWeapon2nd.ID, aItem.FWP, aItem.EMK, aItem.Mark, aItem.Mark2,0));
		
		AfterSetNpcIDProcess();
		bool aChange = false;
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			// In 3D or SLG PvE: the 2D frame is hidden only in 3D mode, the model (when present)
			// is loaded with the monster's ID, and the weapon ID is stored for JPSetModelAnim to
			// equip later.
			if(  PuzzleConst.Is3DFightNPC == true || DefineCenter.sSLGGame == true )
			{
				Transform goTop = this.transform.FindChild("SoldierFrame_1") as Transform;
				if( goTop != null && DefineCenter.sSLGGame == false )
				{
					goTop.gameObject.SetActive(false);
				}
				
				TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(aItem.ID);
				if( this.mJPPetModel != null )
				{
					yield return StartCoroutine(mJPPetModel.SetNPCID(aMonsterData.ID));
				}
				
				// EquipAy[0] is a 1-based index into the player's EItemAy, with 0 meaning no
				// weapon: a value of 3 reads EItemAy[2].
				if( aItem.EquipAy[0] != 0 )
				{
					TSaveEItem aWeaponEItem = GManData.mPlayer.EItemAy[aItem.EquipAy[0] - 1];
					mJPWeaponID = (int)aWeaponEItem.ID;
				}
				else
				{
					mJPWeaponID = 0;
				}
				aChange = true;
			}
		}
	}

	/// <summary>
	/// Same flow as the saved-item overload, for monster data; the weapon ID is read directly from
	/// the first EDataAy entry rather than through the player's equipment.
	/// </summary>
	public virtual IEnumerator SetNPCID( TFMonsterData iItem )
	{
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			this.gameObject.SetActive(iItem.ID != 0);
			if( iItem.ID == 0 )
				yield break;
		}
		
		base.SetNPCID(iItem);
		yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.gameObject,(int)iItem.ID,true,false,(byte)0,this.mWeapon.ID ,this.mWeapon2nd.ID, iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2,0));
		
		AfterSetNpcIDProcess();
		bool aChange = false;
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			if(  PuzzleConst.Is3DFightNPC == true || DefineCenter.sSLGGame == true )
			{
				Transform goTop = this.transform.FindChild("SoldierFrame_1") as Transform;
				if( goTop != null && DefineCenter.sSLGGame == false )
				{
					goTop.gameObject.SetActive(false);
				}
				
				TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iItem.ID);
				if( this.mJPPetModel != null )
				{
					yield return StartCoroutine(mJPPetModel.SetNPCID(aMonsterData.ID));
				}
				mJPWeaponID = iItem.EDataAy[0].ID;
				aChange = true;
			}
		}
	}
	
	/// <summary>
	/// Finishes a load: tints each damage label with its channel's element colour, passes the
	/// elements to every pooled hit number, and sets up the portrait frame. The SoldierFrame_1
	/// child gets a listener and a collider, and its Soldier, Frame and BlackBg children must
	/// exist, since calling GetComponent on a missing child throws. Without SoldierFrame_1, input
	/// and the portrait references stay unset.
	/// </summary>
	public void AfterSetNpcIDProcess()
	{
		// EleColor is indexed by the element's enum value, so it needs an entry for every element
		// value in use.
		this.mHitBlood.color	= PuzzleConst.EleColor[(int)this.mElement];
		for( int i = 0 ; i < this.mEmenyHit.Length ; i ++ )
		{
			this.mEmenyHit[i].mElement = this.mElement;
		}
		this.mSubHitBlood.color = PuzzleConst.EleColor[(int)this.mSubElement];
		for( int i = 0 ; i < this.mSubHit.Length ; i ++ )
		{
			this.mSubHit[i].mElement = this.mSubElement;
		}
		this.mSubHitBlood2nd.color = PuzzleConst.EleColor[(int)this.mSubElement2nd];
		for( int i = 0 ; i < this.mSubHit2nd.Length ; i ++ )
		{
			this.mSubHit2nd[i].mElement = this.mSubElement2nd;
		}
		for( int i = 0 ; i < PuzzleConst.MaxContinueAtkArray ; i ++ )
		{
			this.mContinueAtkNum[i].mElement = this.mElement;
		}
		for( int i = 0 ; i < PuzzleConst.MaxContinueAtkArray ; i ++ )
		{
			this.mContinueAtkSubNum[i].mElement = this.mSubElement;
		}
		
		Transform goTop = this.transform.FindChild("SoldierFrame_1") as Transform;
		if( goTop != null )
		{
			goTop.localScale		= Vector3.one;
			
			// In SLG PvE the portrait answers drags for formation swaps through OnDragPress and
			// OnDragDrop; in every other case it takes taps through OnPress and the empty OnDrop.
			UIEventListener goClick = goTop.gameObject.AddComponent<UIEventListener>();
			if( DefineCenter.sSLGGame == true )
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
				{
					goClick.onPress 	= OnDragPress;
				}
				else
				{
					goClick.onPress 	= OnPress;
				}
			}
			else
			{
				goClick.onPress 	= OnPress;
			}
			
			if( DefineCenter.sSLGGame == true )
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
				{
					goClick.onDrop 		= OnDragDrop;
				}
				else
				{
					goClick.onDrop		= OnDrop;
				}
			}
			else
			{
				goClick.onDrop		= OnDrop;
			}
			
			// The collider is what lets the listener receive presses and drops; its centre and
			// size are in the frame's local units.
			BoxCollider goBoxComponent 	= goTop.gameObject.AddComponent<BoxCollider>();
			goBoxComponent.center 		= new Vector3(-10.0f, 5.0f, -55.0f);
			goBoxComponent.size			= new Vector3(110.0f, 110.0f, 0.0f);
			
			this.mPetPic		= goTop.FindChild("Soldier").GetComponent<UISprite>();
			this.mFramePic		= goTop.FindChild("Frame").GetComponent<UISprite>();
			this.mBackGround	= goTop.FindChild("BlackBg").GetComponent<UISprite>();
			
			// Relies on the cooldown sprites that Awake creates under the same SLG PvE condition.
			if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
			{
				this.mPetPic.color = new Color(0.6f, 0.6f, 0.6f, 0.6f);
				this.mNowCDStrL.LocalScale(new Vector3(50.0f, 50.0f, 0.0f));
				this.mNowCDStrL.gameObject.SetActive(true);
				this.mNowCDStrR.LocalScale(new Vector3(50.0f, 50.0f, 0.0f));
				this.mNowCDStrR.gameObject.SetActive(true);
				
				this.SetNowCDStr(this.mSkillRound);
			}
			
			// The dark background stays hidden until FadeBtn shows it as the ready pulse.
			if( this.mBackGround != null )
			{
				this.mBackGround.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// Pulses the dark background while the skill is ready: sets mSkillAct, then fades alpha from 1
	/// to 0 and back each loop. The condition is only checked between full cycles, so after
	/// DoUseSkill clears mSkillAct or HP reaches 0 the current cycle finishes before the background
	/// is hidden.
	/// </summary>
	public IEnumerator FadeBtn()
	{
		this.mSkillAct = true;
		
		if( this.mBackGround != null )
		{
			this.mBackGround.gameObject.SetActive(true);
		}
		
		while( this.mSkillAct == true && this.mHp != 0 )
		{
			Color aDest = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			Color aSour = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			// Each value yielded by FunMono.Line is applied for one frame; yielding 0 makes Unity
			// resume the coroutine on the next frame.
			foreach( Color aColor in FunMono.Line(aDest, aSour, 0.7f) )
			{
				if( this.mBackGround != null )
				{
					this.mBackGround.color = aColor;
				}
				yield return 0;
			}
			aDest = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			aSour = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			foreach( Color aColor in FunMono.Line(aDest, aSour, 0.7f) )
			{
				if( this.mBackGround != null )
				{
					this.mBackGround.color = aColor;
				}
				yield return 0;
			}
		}
		
		if( this.mBackGround != null )
		{
			this.mBackGround.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Raises the button 10 units from wherever it is now; DoUseSkill later runs MoveBtnOrig to
	/// bring it back.
	/// </summary>
	public IEnumerator MoveBtnUp()
	{
		Vector3 aDest 	= this.transform.localPosition + new Vector3(0.0f, 10.0f, 0.0f);
		Vector3 aSour 	= this.transform.localPosition;
		foreach( Vector3 aPos in FunMono.Line(aSour, aDest, 0.7f) )
		{
			this.transform.localPosition = aPos;
			yield return 0;	
		}
	}
	
	/// <summary>
	/// Moves to GetOrigPos rather than subtracting 10, so it also corrects any other offset the
	/// button has picked up.
	/// </summary>
	public IEnumerator MoveBtnOrig()
	{
		Vector3 aDest	= GetOrigPos();
		Vector3 aSour	= this.transform.localPosition;
		foreach( Vector3 aPos in FunMono.Line(aSour, aDest, 0.7f) )
		{
			this.transform.localPosition = aPos;
			yield return 0;
		}
	}

	/// <summary>
	/// 上升
	/// </summary>
	public IEnumerator UpBtn(float aTime)
	{
		// Start and end are both the current position, with an offset of 20 passed to
		// FunMono.SinY; WeaponEffect uses this for the un and gsw weapon types.
		Vector3 aOrigPos 	= this.transform.localPosition;
		
		foreach( Vector3 aPos in FunMono.SinY(aOrigPos, aOrigPos, 20.0f, aTime) )
		{
			this.transform.localPosition = aPos;
			yield return 0;
		}
	}
	
	/// <summary>
	/// 下沉
	/// </summary>
	public IEnumerator DownBtn(float aTime)
	{
		// Same as UpBtn with an offset of -10, used for the bow and stave weapon types.
		Vector3 aOrigPos	= this.transform.localPosition;
				
		foreach( Vector3 aPos in FunMono.SinY(aOrigPos, aOrigPos, -10.0f, aTime) )
		{
			this.transform.localPosition = aPos;
			yield return 0;
		}
	}
	
	/// <summary>
	/// 摇晃
	/// </summary>
	public IEnumerator ShakeBtn(float aTime)
	{
		// Tilts about z between +20 and -20 degrees: the first part swings from +20 to -20 and the
		// second from -20 back to level. The parts get aTime*2/3 and aTime/3, so 0.2 and 0.1 for
		// an aTime of 0.3.
		Vector3 aSPos	= new Vector3(0.0f, 0.0f, 20.0f);
		Vector3 aEPos	= new Vector3(0.0f, 0.0f, -20.0f);
		
		foreach( float aV in FunMono.Sin(0, 90, aTime*2.0f/3.0f) )
		{
			this.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(aSPos), Quaternion.Euler(aEPos), aV);
			yield return 0;
		}
		
		foreach( float aV in FunMono.Sin(90, 0, aTime/3.0f))
		{
			this.transform.localRotation = Quaternion.Slerp(Quaternion.Euler(aEPos), Quaternion.Euler(Vector3.zero), 1.0f - aV);
			yield return 0;
		}
	}
	
	/// <summary>
	/// 下降上升
	/// </summary>
	public IEnumerator DownUpBtn(float aTime)
	{
		// Offsets the button vertically by 20 times each FunMono.Sin value, then puts it back
		// exactly at the start so the last step cannot leave it displaced.
		Vector3 aOrigPos	= this.transform.localPosition;
		
		float aHigh = 0.0f;
		foreach( float aV in FunMono.Sin(360, 0, aTime))
		{
			aHigh = aV * 20.0f;
			this.transform.localPosition	= aOrigPos + new Vector3(0.0f, aHigh, 0.0f);
			yield return 0;
		}
		this.transform.localPosition	= aOrigPos;
	}
	
	/// <summary>
	/// 旋转
	/// </summary>
	public IEnumerator CircleBtn(float aTime)
	{
		// Turns once about z, 0 to 360 degrees, over aTime. In SLG the loop still yields each
		// frame without rotating, so the effect keeps its length but shows nothing.
		foreach( int aV in FunMono.Line (0, 360, aTime) )
		{
			// SLG 不允许旋转
			if( DefineCenter.sSLGGame == false )
			{
				this.transform.localEulerAngles = new Vector3(0.0f, 0.0f, aV);
			}
			
			yield return 0;
		}
	}
	
	/// <summary>
	/// Tap handler. When the skill is not ready, or UseSkill(false, false) returns false, a press
	/// shows the info box and a release closes it; outside SLG with 3D models a press also flips
	/// between 2D frame and model, and in SLG a ready skill opens the confirm step. Otherwise the
	/// skill is usable: in SLG PvE with the player's mark 1 the confirm opens at once, and
	/// elsewhere only on release while the puzzle waits for a drag.
	/// </summary>
	public virtual void OnPress( GameObject go, bool aPress )
	{
		// UseSkill is evaluated only when mSkillAct is true, because || stops at the first true
		// operand.
		if( this.mSkillAct == false || this.UseSkill (false, false) == false )
		{
			if( aPress == true )
			{
				this.ShowHint();
			}
			else
			{
				MInfoBox.Self.CloseInfoBox();
			}
			
			// 显示三维人物模型
			if( DefineCenter.sSLGGame == false )
			{
				if( PuzzleConst.Is3DFightNPC == true && aPress == true )
				{
					// Whichever of the model and the 2D frame is shown, the other is hidden, so
					// each press flips between them.
					if( this.mJPPetModel.gameObject.activeSelf == false )
					{
						Transform goTop = this.transform.FindChild("SoldierFrame_1") as Transform;
						if( goTop != null )
						{
							goTop.gameObject.SetActive(false);
						}
						this.mJPPetModel.gameObject.SetActive(true);
					}
					else
					{
						Transform goTop = this.transform.FindChild("SoldierFrame_1") as Transform;
						if( goTop != null )
						{
							goTop.gameObject.SetActive(true);
						}
						this.mJPPetModel.gameObject.SetActive(false);
					}
				}
			}
			else
			{
				if( this.mSkillAct == true )
				{
					ShowSkillConfirm();
				}
			}
			return;
		}
		
		// This branch fires on both press and release, since it comes before the aPress check.
		if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE && GMark.Is(GManData.mPlayer.GameMark, 1) == true )
		{
			ShowSkillConfirm();
			return;
		}
		
		if( Puzzle.Self.mState != Puzzle.eState.WaitDrag )
			return;
		
		if( aPress == true )
			return;

		// Without mark 1 the new-user guide is set to step War_Step_Run2_6 before the confirm
		// opens.
		if( GMark.Is(GManData.mPlayer.GameMark, 1) != true )
		{
			MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_6;
		}
		
		ShowSkillConfirm();
	}
	
	/// <summary>
	/// Starts or ends a formation drag in SLG PvE. Drags are refused while a swap is waiting or
	/// running, and for the member at index 5. On release the global dragging flag is cleared only
	/// if no drag is recorded or the recorded one is this button.
	/// </summary>
	public virtual void OnDragPress( GameObject aGo, bool aPress )
	{
		if( DefineCenter.sSLGGame == false )
			return;
		
		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			return;
		
		if( this.mPetPic == null )
			return;
		
		if( Puzzle.Self.mIsSLGWaitDragChg == true )
			return;
		
		if( Puzzle.Self.mIsSLGDragChanging == true )
			return;
		
		if( this.mIndex == 5 )
			return;
		
		if( aPress == true )
		{
			mDragPet = this;
			UpdateNpcCursor();
			Puzzle.Self.mIsSLGDragging = true;
		}
		else
		{
			if( mDragPet == null || mDragPet == this )
			{
				Puzzle.Self.mIsSLGDragging = false;
			}
			mDragPet = null;
			UpdateNpcCursor();
		}
	}
	
	/// <summary>
	/// A recorded drag shows the dragged member as the cursor through PuzzleNpcCursor; no drag
	/// clears it.
	/// </summary>
	private void UpdateNpcCursor()
	{
		if( mDragPet == null )
		{
			PuzzleNpcCursor.Clear();
		}
		else
		{
			StartCoroutine(PuzzleNpcCursor.Set(mDragPet.mNpcID));
		}
	}
	

	/// <summary>
	/// Drop handler for modes without drag swaps; dropping there does nothing.
	/// </summary>
	public virtual void OnDrop( GameObject go, GameObject go2 )
	{
		
	}
	
	/// <summary>
	/// Completes a drag onto this button in SLG PvE. A swap is allowed only when one of the two
	/// members is at index 0: dragging index 3 onto 0 queues SLGAddPetMoveData(3, 0), while 2 onto
	/// 4, or a member onto itself, cancels. After queuing, mIsSLGWaitDragChg is set, and
	/// OnDragPress refuses new drags while it stays set.
	/// </summary>
	public virtual void OnDragDrop( GameObject aGo, GameObject go2 )
	{
		if( DefineCenter.sSLGGame == false )
			return;
		
		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			return;
		
		if( this.mPetPic == null )
			return;
		
		if( mDragPet == null )
			return;
		
		// Cancelling clears the drag, the cursor and the global flag together so the next press
		// starts clean.
		if( mIndex != 0 && mDragPet.mIndex != 0 )
		{
			mDragPet = null;
			UpdateNpcCursor();
			Puzzle.Self.mIsSLGDragging = false;
			return;
		}
		
		if( mDragPet != null && mDragPet != this )
		{
			Puzzle.Self.SLGAddPetMoveData((byte)mDragPet.mIndex,(byte)mIndex);
		}
		else
		{
			mDragPet = null;
			UpdateNpcCursor();
			Puzzle.Self.mIsSLGDragging = false;
			return;
		}
		
		mDragPet = null;

		Puzzle.Self.mIsSLGDragging = false;
		
		Puzzle.Self.mIsSLGWaitDragChg = true;
		
		UpdateNpcCursor();
	}
	
	/// <summary>
	/// Builds the info box text line by line: name, element, attack, then skill name, description
	/// and cooldown, or the no-skill text; in SLG PvE the leader skill follows after two blank
	/// lines. Every string comes from TUITextManager by ID.
	/// </summary>
	protected   void ShowHint( )
	{
		TFileMonsterDataC aMonsterDataC = TFileMonster.Self.mMonster.FindData(this.mNpcID);
		// A new empty record is used when mSkill is 0; it is only read when mSkill is nonzero.
		TFileSkillDataC aSkillDataC		= new TFileSkillDataC();
		String aString					= String.Empty;
		
		if( this.mSkill != 0 )
		{
			aSkillDataC					= TFileSkill.Self.mSkill.FindData(this.mSkill);
		}
		
		// Indexed by the element's byte value, with index 0 an empty string, so element values
		// must fall in 0 to 5.
		String[] EleString 				= new String[]{ string.Empty, TUITextManager.Self.GetUIText(200004), 
														TUITextManager.Self.GetUIText(200005), 
														TUITextManager.Self.GetUIText(200006), 
														TUITextManager.Self.GetUIText(200007), 
														TUITextManager.Self.GetUIText(200008) };
		aString =  aString + TUITextManager.Self.GetUIText(aMonsterDataC.NameID) + "\n";
		
		aString = aString + TUITextManager.Self.GetUIText(200003) + ":" + EleString[(byte)mElement] + "\n";

		aString = aString + TUITextManager.Self.GetUIText(200009) + ":" + mAtk.ToString() + "\n";
		
		if( this.mSkill != 0 )
		{
			aString = aString + TUITextManager.Self.GetUIText(200010) + ":" + TUITextManager.Self.GetUIText(aSkillDataC.NameID)   + "\n";
			aString = aString +  TUITextManager.Self.GetUIText(aSkillDataC.DPTID) + "\n";
			aString = aString + string.Format(TUITextManager.Self.GetUIText(200011), this.mSkillRound);
		}
		else
		{
			aString = aString + TUITextManager.Self.GetUIText(200010) + ":" + TUITextManager.Self.GetUIText(10223) + "\n";
		}
		
		// 队长技能描述
		// SLG 技能
		if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			TFileSkillDataC aLeaderDataC = TFileSkill.Self.mSkill.FindData(this.mLeaderSkill);
			// A leader skill whose DPTID is 0 shows the no-skill text instead of a description.
			if( aLeaderDataC.DPTID == 0 )
			{
				aString = aString + "" + "\n";
				aString = aString + "" + "\n";
				aString = aString + TUITextManager.Self.GetUIText(10090) + ":" + TUITextManager.Self.GetUIText(10223);
			}
			else
			{
				aString = aString + "" + "\n";
				aString = aString + "" + "\n";
				aString = aString + TUITextManager.Self.GetUIText(10090) + ":" + TUITextManager.Self.GetUIText(aLeaderDataC.DPTID);
			}
		}
		
		MInfoBox.Self.ShowBox(aString, string.Empty);
	}
	
	/// <summary>
	/// Confirms a ready skill. In SLG PvE it only queues this member by setting mSLGAutoSkillIdx,
	/// and only when auto skill is off and nobody is queued yet; OnGUI then shows the glow.
	/// Otherwise it opens an info box with the skill's name, description and FR value formatted
	/// into text 200012, with DoUseSkill as the callback.
	/// </summary>
	public void ShowSkillConfirm()
	{
		if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			if( DefineCenter.sSLGGame == true && Puzzle.Self.mIsSLGAutoSkill == false && Puzzle.Self.mSLGAutoSkillIdx == -1 && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
			{
				Puzzle.Self.mSLGAutoSkillIdx = (byte)this.mIndex;
			}
		}
		else
		{
			TFileSkillDataC aDataC 	= TFileSkill.Self.mSkill.FindData(this.mSkill);
			
			String aString 			= String.Empty;
			
			aString = aString + TUITextManager.Self.GetUIText(aDataC.NameID) + "\n";
			
			aString = aString + TUITextManager.Self.GetUIText(aDataC.DPTID) + "\n";
			
			aString = aString + string.Format(TUITextManager.Self.GetUIText(200012), aDataC.FR) + "\n";
			
			aString = aString + TUITextManager.Self.GetUIText(200013) + "\n";
			MInfoBox.Self.ShowBox( aString, 
															TUITextManager.Self.GetUIText(200010), 
															TUITextManager.Self.GetUIText(200014), (TOnEvent)DoUseSkill);
		}
	}
	
	/// <summary>
	/// Fires the skill. The SLG queueing case mirrors ShowSkillConfirm; otherwise UseSkill(true,
	/// false) must succeed, or an error is logged and nothing else changes. On success mSkillAct is
	/// cleared, which ends FadeBtn's pulse, the puzzle enters the Skill state, the button slides
	/// home, and PlayUseSkill moves the state on to AfterSkill when it finishes.
	/// </summary>
	public void DoUseSkill()
	{
		bool aUseSkill = false;
		if( DefineCenter.sSLGGame == true && Puzzle.Self.mIsSLGAutoSkill == false && Puzzle.Self.mSLGAutoSkillIdx == -1 && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			Puzzle.Self.mSLGAutoSkillIdx = (byte)this.mIndex;
		}
		else
		{
			aUseSkill = UseSkill(true, false);
			if( aUseSkill == false )
			{
				Debug.LogError(this.mNpcID + " use skill(" + this.mSkill + ") Error");
				return;
			}
			this.mSkillAct = false;
			Puzzle.Self.mState = Puzzle.eState.Skill;	// 技能攻击动作
			StartCoroutine(MoveBtnOrig());
			
			// Reached in SLG PvE only when auto skill is on or a member is already queued. Avatar
			// IDs starting with SC always play SpAtk1; Substring(0, 2) needs the ID to have at
			// least two characters.
			if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
			{
				if( this.mAvatarID.Substring(0, 2) == "SC" )
				{
					StartCoroutine(JPSetModelAnim(eSangoAnim.SpAtk1));
				}
				else
				{
					// Random.Range with int arguments excludes the upper bound, so this picks 0, 1
					// or 2 with equal chance.
					int aRange = UnityEngine.Random.Range(0, 3);
					switch (aRange)
					{
						case 0:
						{
							StartCoroutine(JPSetModelAnim(eSangoAnim.SpAtk1));
							break;
						}
						case 1:
						{
							StartCoroutine(JPSetModelAnim(eSangoAnim.SpAtk2));
							break;
						}
						case 2:
						{
							StartCoroutine(JPSetModelAnim(eSangoAnim.SpAtk3));
							break;
						}
					}
				}
			}
			
			StartCoroutine(PlayUseSkill());							// 播放技能动画
			
			// 技能按钮上没有主动技能特效了
			if( MMapChanSys.Self.mMode == ePuzzleMode.PvE && PuzzleConst.Is3DFightNPC == true && DefineCenter.sSLGGame == false )
			{
				JPSetSkillParticle(false);
			}
		}
	}
	
	/// <summary>
	/// After the base class adds the element count, the main label is reset to its count scale.
	/// Members without a sub-weapon get the arcing count of PlayJumpHit; others get MainJumpHit at
	/// the fixed main position.
	/// </summary>
	public override void AddEleNum( int iNum, int iBigNum)
	{
		base.AddEleNum ( iNum, iBigNum );
		this.mHitBlood.gameObject.transform.localScale = PuzzleConst.HitNumScale;
		if( this.mSubAtk == 0 )
		{
			StartCoroutine(PlayJumpHit(PuzzleHum.GetAtk(this.mAtk, this.mEleNum, 1, this.mBigEleNum)));			
		}
		else
		{
			StartCoroutine(MainJumpHit(PuzzleHum.GetAtk(this.mAtk, this.mEleNum, 1, this.mBigEleNum)));
		}
	}
	
	/// <summary>
	/// Counts the first sub label toward its attack for a combo of 1.
	/// </summary>
	public override void AddSubEleNum( int iNum, int iBigNum)
	{
		base.AddSubEleNum(iNum, iBigNum);
		this.mSubHitBlood.gameObject.transform.localScale = PuzzleConst.HitScale;
		StartCoroutine(SubJumpHit(PuzzleHum.GetAtk(this.mSubAtk, this.mSubEleNum, 1, this.mBigSubEleNum)));
	}
	
	public override void AddSubEleNum2nd( int iNum, int iBigNum)
	{
		base.AddSubEleNum2nd(iNum, iBigNum);
		this.mSubHitBlood2nd.gameObject.transform.localScale = PuzzleConst.HitScale;
		StartCoroutine(SubJumpHit2nd(PuzzleHum.GetSubWeponAtk(this.mSubAtk2nd, this.mSubEleNum2nd, 1, this.mBigSubEleNum2nd)));
	}
	
	/// <summary>
	/// Auto-play variants pass the player's level where the manual variants pass the combo count to
	/// the attack formula.
	/// </summary>
	public override void AddPvEAutoEleNum( int iNum, int iBigNum)
	{
		base.AddPvEAutoEleNum(iNum, iBigNum);
		this.mHitBlood.gameObject.transform.localScale = PuzzleConst.HitNumScale;
		if( mSubAtk == 0 )
		{
			StartCoroutine(PlayJumpHit(PuzzleHum.GetPvEAutoAtk(mAtk, mEleNum, GManData.mPlayer.LV, mBigEleNum)));
		}
		else
		{
			StartCoroutine(MainJumpHit(PuzzleHum.GetPvEAutoAtk(this.mAtk, this.mEleNum, GManData.mPlayer.LV, this.mBigEleNum)));		
		}
	}
	
	public override void AddPvEAutoSubEleNum( int iNum, int iBigNum)
	{
		base.AddPvEAutoSubEleNum(iNum, iBigNum);
		this.mSubHitBlood.gameObject.transform.localScale = PuzzleConst.HitScale;
		StartCoroutine(SubJumpHit(PuzzleHum.GetPvEAutoAtk(this.mSubAtk, this.mSubEleNum, GManData.mPlayer.LV, this.mBigSubEleNum)));
	}
	
	public override void AddPvEAutoSubEleNum2nd( int iNum, int iBigNum)
	{
		base.AddPvEAutoSubEleNum2nd(iNum, iBigNum);
		this.mSubHitBlood2nd.gameObject.transform.localScale = PuzzleConst.HitScale;
		StartCoroutine(SubJumpHit2nd(PuzzleHum.GetPvEAutoSubWeponAtk(this.mSubAtk2nd, this.mSubEleNum2nd, GManData.mPlayer.LV, this.mBigSubEleNum2nd)));
	}
	
	/// <summary>
	/// Raises the shown numbers for combo aCombo. With no sub-weapons the main number counts along
	/// the arc and grows from the previous combo's scale; otherwise each channel with nonzero
	/// attack counts toward its new value and pulses. The second sub-weapon uses GetSubWeponAtk
	/// rather than GetAtk.
	/// </summary>
	public void AddCombo( int aCombo )
	{
		if( this.mSubAtk == 0 && this.mSubAtk2nd == 0 )
		{
			StartCoroutine(PlayJumpHit(PuzzleHum.GetAtk(this.mAtk, this.mEleNum, aCombo, this.mBigEleNum)));
			StartCoroutine(AddComboScale(aCombo));
		}
		else
		{
			if( this.mAtk != 0 )
			{
				StartCoroutine(MainJumpHit(PuzzleHum.GetAtk(this.mAtk, this.mEleNum, aCombo, this.mBigEleNum)));
				StartCoroutine(MainJumpHitScale(aCombo));
			}
			if( this.mSubAtk != 0 )
			{
				StartCoroutine(SubJumpHit(PuzzleHum.GetAtk(this.mSubAtk, this.mSubEleNum, aCombo, this.mBigSubEleNum)));
				StartCoroutine(SubJumpHitScale(aCombo));
			}
			if( this.mSubAtk2nd != 0 )
			{
				StartCoroutine(SubJumpHit2nd(PuzzleHum.GetSubWeponAtk(this.mSubAtk2nd, this.mSubEleNum2nd, aCombo, this.mBigSubEleNum2nd)));
				StartCoroutine(SubJumpHitScale2nd(aCombo));
			}
		}
	}
	
	/// <summary>
	/// Auto-play counterpart of JumpAtkPassive: the same steps, with the player's level in the
	/// attack formula.
	/// </summary>
	public void JumpAtkPassiveAuto()
	{
		JumpAtkPassiveNum( PuzzleHum.GetPvEAutoAtk(mAtk, mEleNum, GManData.mPlayer.LV, mBigEleNum), PuzzleHum.GetPvEAutoAtk(mSubAtk, mSubEleNum, GManData.mPlayer.LV, mBigSubEleNum), PuzzleHum.GetPvEAutoSubWeponAtk( mSubAtk2nd, mSubEleNum2nd, GManData.mPlayer.LV, mBigSubEleNum2nd) );
		
		if( this.mSubAtk == 0 )
		{
			if( mEleNum != 0 )
			{
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveEleAtkPer(mElement);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveEleAtkPer(mElement);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveCampAtk(mCamp);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveCampAtk(mCamp);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveKindAtk(mKind);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveKindAtk(mKind);
			}
		}
		else
		{
			if( mEleNum != 0 )
			{
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveEleAtkPer(mElement);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveEleAtkPer(mElement);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveCampAtk(mCamp);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveCampAtk(mCamp);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveKindAtk(mKind);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveKindAtk(mKind);
			}
			if( mSubEleNum != 0 )
			{
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveEleAtkPer(mSubElement);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveEleAtkPer(mSubElement);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveCampAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mCamp);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveCampAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mCamp);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveKindAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mKind);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveKindAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mKind);
			}
		}
	}
	
	/// <summary>
	/// Shows the damage after passive bonuses, then records whether the leader's or the friend's
	/// passive applied. The checks are ORed into Puzzle.Self flags, so this method only ever sets
	/// them. Main-element checks run whenever mEleNum is nonzero; sub-element checks use the camp
	/// and kind of the last button in Puzzle.Self.mPetBtn rather than this member's.
	/// </summary>
	public void JumpAtkPassive()
	{
		// mCombo - 1 is passed as the combo count, as in AtkEmeny's manual PvE branch.
		JumpAtkPassiveNum( PuzzleHum.GetAtk(mAtk, mEleNum, Puzzle.Self.mCombo - 1, mBigEleNum), PuzzleHum.GetAtk(mSubAtk, mSubEleNum, Puzzle.Self.mCombo - 1, mBigSubEleNum), PuzzleHum.GetSubWeponAtk( mSubAtk2nd, mSubEleNum2nd, Puzzle.Self.mCombo - 1, mBigSubEleNum2nd) );

		if( this.mSubAtk == 0 )
		{
			if( mEleNum != 0 )
			{
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveEleAtkPer(mElement);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveEleAtkPer(mElement);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveCampAtk(mCamp);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveCampAtk(mCamp);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveKindAtk(mKind);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveKindAtk(mKind);
			}
		}
		else
		{
			if( mEleNum != 0 )
			{
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveEleAtkPer(mElement);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveEleAtkPer(mElement);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveCampAtk(mCamp);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveCampAtk(mCamp);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveKindAtk(mKind);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveKindAtk(mKind);
			}
			if( mSubEleNum != 0 )
			{
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveEleAtkPer(mSubElement);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveEleAtkPer(mSubElement);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveCampAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mCamp);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveCampAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mCamp);
				
				Puzzle.Self.mIsAskLeaderJump |= IsLeaderPassiveKindAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mKind);
				Puzzle.Self.mIsAskFriendJump |= IsFriendPassiveKindAtk(Puzzle.Self.mPetBtn[Puzzle.Self.mPetBtn.Length - 1].mKind);
			}
		}
	}
	
	/// <summary>
	/// Recomputes the displayed numbers with the passive multipliers. CountClearEleColor runs first
	/// because the clear-colour rates read what it counts. If all three inputs are 0, or all 16
	/// factors are exactly 1, it returns and leaves the labels as they are. Each channel multiplies
	/// only its own subset, and only when it has both attack and element count; products are
	/// rounded half up.
	/// </summary>
	public void JumpAtkPassiveNum( float iEleAtk, float iSubEleAtk, float iSubEleAtk2nd )
	{
		CountClearEleColor();
		if( iEleAtk == 0 && iSubEleAtk == 0 && iSubEleAtk2nd == 0 )
			return;
		
		// Slots 0, 10, 11 and 14 affect only the main channel, slot 1 only the first sub-weapon
		// and slot 2 only the second; slots 4 to 6 are the main clear-colour rates and 7 to 9 the
		// sub ones; 3, 12, 13 and 15 apply to every channel.
		float[] Pers = new float[16];
		Pers[0] = GetPvEPassiveEleAtkPer(mElement);
		Pers[1] = GetEleWeaponAtkRate(mSubElement);
		Pers[2] = GetEleWeaponAtkRate(mSubElement2nd);
		Pers[3] = GetCombosAtkRate(Puzzle.Self.mCombo, true);
		Pers[4] = GetClearEleColorAtkRate(3);
		Pers[5] = GetClearEleColorAtkRate(4);
		Pers[6] = GetClearEleColorAtkRate(5);
		Pers[7] = GetClearEleColorSubAtkRate(3);
		Pers[8] = GetClearEleColorSubAtkRate(4);
		Pers[9] = GetClearEleColorSubAtkRate(5);
		Pers[10] = GetPvEPassiveCampAtk(mCamp);										// 种族
		Pers[11] = GetPvEPassiveKindAtk(mKind);										// 属性
		Pers[12] = GetPvEPassiveSexAtk(mSex);										// 性别
		Pers[13] = GetPvEPassiveKind4Atk();											// 四魔
		Pers[14] = GetPvEPassiveFullHpDmg(Puzzle.Self.mPvEPlayer[0].mHp);			// 全血
		Pers[15] = GetPvEHpReducePerAtkAdd(20, Puzzle.Self.mPvEPlayer[0].mHp);		// 血量越低伤害越高
		
		bool aChg = true;
		for( int i = 0 ; i < Pers.Length ; i ++ )
		{
			if( Pers[i] != 1 )
			{
				aChg = false;
			}
		}
		
		if( aChg == true )
			return;
		
		float aEleAtkPer	= 1.0f;
		float aSubEleAtkPer	= 1.0f;
		float aSubEleAtkPer2nd = 1.0f;
		for( int i = 0 ; i < Pers.Length ; i ++ )
		{
			if( mAtk != 0 && mEleNum != 0 )
			{
				if( i == 0 || i == 3 || i == 4 || i == 5 || i == 6 || i == 10 || i == 11 || i == 12 || i == 13 || i == 14 || i == 15 )
				{
					aEleAtkPer												*= Pers[i];
				}
			}
			if( mSubAtk != 0 && mSubEleNum != 0 )
			{
				if(  i == 1 || i == 3 || i == 7 || i == 8 || i == 9 || i == 12 || i == 13 || i == 15 )
				{
					aSubEleAtkPer											*= Pers[i];
				}
			}
			
			if( mSubAtk2nd != 0 && mSubEleNum2nd != 0 )
			{
				if( i == 2 || i == 3 || i == 7 || i == 8 || i == 9 || i == 12 || i == 13 || i == 15 )
				{
					aSubEleAtkPer2nd										*= Pers[i];
				}
			}
		}
		// Example: iEleAtk 1000 with Pers[0] = 1.2, Pers[3] = 1.5 and the rest 1 shows 1800 on the
		// main label. FloorToInt(x + 0.5) rounds halves up, so 1234.5 shows as 1235.
		StartCoroutine(MainJumpHit(Mathf.FloorToInt(iEleAtk * aEleAtkPer + 0.5f)));
		StartCoroutine(SubJumpHit(Mathf.FloorToInt(iSubEleAtk * aSubEleAtkPer + 0.5f)));
		StartCoroutine(SubJumpHit2nd(Mathf.FloorToInt(iSubEleAtk2nd * aSubEleAtkPer2nd + 0.5f)));
	}

	
	/// <summary>
	/// Counts the main label from its current value to aDestHit over Puzzle.Self.mJumpHitTime while
	/// lifting it along a half sine, up and back down. From 0 to 300 over 0.5 seconds it climbs 600
	/// a second and shows about 150 at the top of the arc after 0.25 seconds. When the puzzle
	/// allows skipping, it stops where it is, without the final value or position.
	/// </summary>
	public IEnumerator PlayJumpHit( int aDestHit )
	{
		float aBloodVelocity	=  ( aDestHit - this.mNewHit ) /  Puzzle.Self.mJumpHitTime;
		
		float aTime				=  0.0f;
		
		float aAngleVelocity	=  Mathf.PI/ Puzzle.Self.mJumpHitTime;
		float aNewAngle			=  0.0f;
		float aNewHit			=  this.mNewHit;
		this.mNewHit			=  Mathf.FloorToInt(aNewHit);

		if( PuzzleConst.Is3DFightNPC == true )
		{
			this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.JPJumpHitOrigPos;
		}
		else
		{
			this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.JumpHitOrigPos;
		}
		
		// One frame passes with the label at the start of the arc before the timing loop begins.
		yield return 0;
		
		while( aTime < Puzzle.Self.mJumpHitTime )
		{
			if( Puzzle.Self.mCanSkip == true )
			{
				yield break;
			}
			
			aTime			+= Time.deltaTime;
			
			aNewAngle		+= aAngleVelocity * Time.deltaTime;
			
			aNewHit			+= aBloodVelocity * Time.deltaTime;
			
			float aVectorY	=  0.0f;
			if( PuzzleConst.Is3DFightNPC == true )
			{
				aVectorY	=  ( PuzzleConst.JPJumpHitJumpPos.y -  PuzzleConst.JPJumpHitOrigPos.y) *  Mathf.Sin(aNewAngle);
				this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.JPJumpHitOrigPos + new Vector3(0.0f, aVectorY, 0.0f);
			}
			else
			{
				aVectorY	=  ( PuzzleConst.JumpHitJumpPos.y -  PuzzleConst.JumpHitOrigPos.y) *  Mathf.Sin(aNewAngle);
				this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.JumpHitOrigPos + new Vector3(0.0f, aVectorY, 0.0f);
			}
			// The running value is a float floored every frame; the assignment after the loop sets
			// the exact target, which the floored steps can fall short of.
			this.mNewHit		= 	Mathf.FloorToInt(aNewHit);
			
			yield return 0;
		}
		this.mNewHit		=  aDestHit;
		
		if( PuzzleConst.Is3DFightNPC == true )
		{
			this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.JPJumpHitOrigPos;
		}
		else
		{
			this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.JumpHitOrigPos;
		}
	}
	
	/// <summary>
	/// Grows the main label from the previous combo's scale to the current one over the jump time;
	/// yielding true resumes the coroutine on the next frame, like any other ordinary value.
	/// </summary>
	public IEnumerator AddComboScale( int aCombo )
	{
		Vector3 aSour	= PuzzleConst.HitNumScale * GetHitScale(aCombo-1) ;
		Vector3 aDest	= PuzzleConst.HitNumScale * GetHitScale(aCombo);
		foreach( Vector3 aScale in FunMono.Line(aSour, aDest,  Puzzle.Self.mJumpHitTime) )
		{
			this.mHitBlood.gameObject.transform.localScale = aScale;
			yield return true;
		}
	}

	/// <summary>
	/// Puts the main label at its fixed slot, starts one pulse at combo 1, and counts from the
	/// current value to iDestHit through the values FunMono.Line yields over the jump time.
	/// </summary>
	public IEnumerator MainJumpHit( int iDestHit )
	{
		if( PuzzleConst.Is3DFightNPC == true )
		{
			this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.JPMainHitPos;
		}
		else
		{
			this.mHitBlood.gameObject.transform.localPosition = PuzzleConst.MainHitPos;
		}
		StartCoroutine(this.MainJumpHitScale( 1 ));
		foreach( int aHit in FunMono.Line(this.mNewHit, iDestHit, Puzzle.Self.mJumpHitTime) )
		{
			this.mNewHit = aHit;
			yield return true;
		}
	}
	
	/// <summary>
	/// Pulses the main label's scale over a base that drifts from the previous combo's scale toward
	/// the current one. aV is the drift per second, and the base starts at GetHitScale(iCombo - 1)
	/// but never below 1. If GetHitScale gave 1.2 for combo 2 and 1.5 for combo 3 with a jump time
	/// of 0.5, aV is 0.6 a second for iCombo 3. At the end the scale snaps back to
	/// PuzzleConst.HitScale.
	/// </summary>
	public IEnumerator MainJumpHitScale( int iCombo )
	{
		float aV;
		     if( iCombo == 1 )
				aV	= 0;
			else
				aV	= ( GetHitScale(iCombo) - GetHitScale(iCombo - 1) ) /  Puzzle.Self.mJumpHitTime;

		float aNew	= Mathf.Max( GetHitScale(iCombo-1), 1 );
		foreach( float aSinScale in FunMono.Sin(0, 180, Puzzle.Self.mJumpHitTime) )
		{
			this.mHitBlood.gameObject.transform.localScale = (aNew + aSinScale) * PuzzleConst.HitScale;
			aNew	+= aV * Time.deltaTime;
			yield return true;
		}
		this.mHitBlood.gameObject.transform.localScale = PuzzleConst.HitScale;
	}
	
	/// <summary>
	/// First sub-weapon form of MainJumpHit, using the sub label's position, pulse and counter.
	/// </summary>
	public IEnumerator SubJumpHit( int iDestHit )
	{
		if( PuzzleConst.Is3DFightNPC == true )
		{
			this.mSubHitBlood.gameObject.transform.localPosition = PuzzleConst.JPSubHitPos;
		}
		else
		{
			this.mSubHitBlood.gameObject.transform.localPosition = PuzzleConst.SubHitPos;
		}
		StartCoroutine(this.SubJumpHitScale( 1 ));
		foreach( int aHit in FunMono.Line(this.mNewSubHit, iDestHit, Puzzle.Self.mJumpHitTime) )
		{
			this.mNewSubHit = aHit;
			yield return true;
		}
	}
	
	/// <summary>
	/// Same drift-and-pulse as MainJumpHitScale, applied to the first sub label.
	/// </summary>
	public IEnumerator SubJumpHitScale( int iCombo )
	{
		int count = 0;
		float aV;
		     if( iCombo == 1 )
				aV	= 0;
			else
				aV	= ( GetHitScale(iCombo) - GetHitScale(iCombo - 1) ) /  Puzzle.Self.mJumpHitTime;

		float aNew	= Mathf.Max( GetHitScale(iCombo-1), 1 );
		foreach( float aSinScale in FunMono.Sin(0, 180, Puzzle.Self.mJumpHitTime) )
		{
			this.mSubHitBlood.gameObject.transform.localScale = (aNew + aSinScale) * PuzzleConst.HitScale;
			aNew	+= aV * Time.deltaTime;
			count ++;
			yield return true;
		}
		this.mSubHitBlood.gameObject.transform.localScale = PuzzleConst.HitScale;
	}
	
	/// <summary>
	/// Second sub-weapon form of MainJumpHit.
	/// </summary>
	public IEnumerator SubJumpHit2nd( int iDestHit )
	{
		if( PuzzleConst.Is3DFightNPC == true )
		{
			this.mSubHitBlood2nd.gameObject.transform.localPosition = PuzzleConst.JPSubHitPos2nd;
		}
		else
		{
			this.mSubHitBlood2nd.gameObject.transform.localPosition = PuzzleConst.SubHitPos2nd;
		}
		StartCoroutine(this.SubJumpHitScale2nd( 1 ));
		foreach( int aHit in FunMono.Line(this.mNewSubHit2nd, iDestHit, Puzzle.Self.mJumpHitTime) )
		{
			this.mNewSubHit2nd = aHit;
			yield return true;
		}
	}
	
	/// <summary>
	/// Same drift-and-pulse as MainJumpHitScale, applied to the second sub label.
	/// </summary>
	public IEnumerator SubJumpHitScale2nd( int iCombo )
	{
		int count = 0;
		float aV;
		     if( iCombo == 1 )
				aV	= 0;
			else
				aV	= ( GetHitScale(iCombo) - GetHitScale(iCombo - 1) ) /  Puzzle.Self.mJumpHitTime;

		float aNew	= Mathf.Max( GetHitScale(iCombo-1), 1 );
		foreach( float aSinScale in FunMono.Sin(0, 180, Puzzle.Self.mJumpHitTime) )
		{
			this.mSubHitBlood2nd.gameObject.transform.localScale = (aNew + aSinScale) * PuzzleConst.HitScale;
			aNew	+= aV * Time.deltaTime;
			count ++;
			yield return true;
		}
		this.mSubHitBlood2nd.gameObject.transform.localScale = PuzzleConst.HitScale;
	}
	
	/// <summary>
	/// Plays the weapon-type effect on this button: the particle for the type is moved here, placed
	/// and emitted, then a movement starts. Movements take 0.3 seconds normally and 0.6 in PvE auto
	/// play or siege mode. The gsw and stave types run two movements at once, and types not in the
	/// switch get only the particle.
	/// </summary>
	public void WeaponEffect()
	{
		// Both tables are indexed by the weapon type's enum value; the particle comes from
		// Puzzle.Self and is reparented to whichever button calls this last.
		ParticalController aPar = Puzzle.Self.mWeapAtkLight[(int)mWeapType];
		aPar.transform.parent 	= this.transform;
		aPar.transform.localPosition = PuzzleConst.PvPWeapLightPos[(int)mWeapType];
		aPar.Emit();
		
		float aBless = 0.3f;
		if( Puzzle.Self.mIsPvEAutoPlay == true )
		{
			aBless = 0.6f;
		}
		
		if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
		{
			aBless = 0.6f;
		}
		
		switch( mWeapType )
		{
			case ePuzzleWeapType.un:
				StartCoroutine(UpBtn(aBless));
				break;
			case ePuzzleWeapType.bow:
				StartCoroutine(DownBtn(aBless));
				break;
			case ePuzzleWeapType.sw:
			case ePuzzleWeapType.mace:
				StartCoroutine(ShakeBtn(aBless));
				break;
			case ePuzzleWeapType.hal:
				StartCoroutine(DownUpBtn(aBless));
				break;
			case ePuzzleWeapType.gsw:
				StartCoroutine(UpBtn(aBless));
				StartCoroutine(ShakeBtn(aBless));
				break;
			case ePuzzleWeapType.stave:
				StartCoroutine(DownBtn(aBless));
				StartCoroutine(ShakeBtn(aBless));
				break;
			case ePuzzleWeapType.or:
				StartCoroutine(CircleBtn(aBless));
				break;
		}
	}
	
	/// <summary>
	/// Animates the main attack that AtkEmeny set up in mAtkData. A single-target attack with
	/// AtkIdx -1 returns at once; otherwise it plays the weapon effect and model animation, sends
	/// the light, shows the numbers over the enemies, starts their hit reactions and, in siege
	/// mode, the hit panel. It ends after the jump time plus 0.3 seconds, clearing mIsPlaying and
	/// hiding the main label.
	/// </summary>
	public override IEnumerator PlayAtkEmeny()
	{
		this.mIsPlaying				= true;
		
		// Light start and end points per enemy slot; only the slots that are hit get filled.
		Vector3[] aSour				= new Vector3[PuzzleConst.MaxEmeny];
		Vector3[] aDest				= new Vector3[PuzzleConst.MaxEmeny];
		bool aFound					= false;
		
		if( this.mAtkData.AllAtk == false && this.mAtkData.AtkIdx == -1 )
		{
			this.mNewHit			= 0;
			this.mIsPlaying			= false;
			yield break;
		}
		
		WeaponEffect();
		
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
			{
				// Random.Range(0, 2) gives 0 or 1, so SLG picks Atk1 or Atk2 at random.
				int aRange = UnityEngine.Random.Range(0, 2);
				switch (aRange)
				{
					case 0:
					{
						StartCoroutine(JPSetModelAnim(eSangoAnim.Atk1));
						break;
					}
					case 1:
					{
						StartCoroutine(JPSetModelAnim(eSangoAnim.Atk2));
						break;
					}
				}
			}
			else
			{
				if( PuzzleConst.Is3DFightNPC == true )
				{
					StartCoroutine(JPSetModelAnim(eSangoAnim.SpAtk1));
				}
			}
			
			if( PuzzleConst.IsEleChange == true )
			{
				Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.Atk);
			}
		}

		int aIdx = -1;
		if( this.mAtkData.AllAtk == false )
		{
			aIdx = this.mAtkData.AtkIdx;
			// An out-of-range index is replaced by FindAtkEmeny for the main element and written
			// back, so the later steps use the same target.
			if( aIdx < 0 || aIdx > Puzzle.Self.mEnemy.Length )
			{
				this.mAtkData.AtkIdx = FindAtkEmeny(this.mElement);
				aIdx = this.mAtkData.AtkIdx;
			}
			
			GetAtkLightPos(aIdx,ref aSour[aIdx] ,ref aDest[aIdx]);
			// Single target: the coroutine waits for the light to reach the enemy before the
			// numbers appear.
			yield return StartCoroutine(DoAtkLight(aSour[aIdx],
												aDest[aIdx],
												this.mMainHitLight,
												this.mElement));
		}
		else
		{
			aFound = false;
			// All targets: every enemy with a nonzero AtkBefore is hit, and its light path is
			// recorded for the number velocities below.
			for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
			{
				if( this.mAtkData.AtkBefore[i] != 0 )
				{
					aFound = true;
					GetAtkLightPos(i, ref aSour[i], ref aDest[i]);
				}
			}
			
			// One light flies from the first slot's start to a fixed point and is not waited on;
			// when anything was hit, the coroutine waits the light time instead.
			StartCoroutine(DoAtkLight(aSour[0],
									new Vector3(0,0.6f,0.1f),
									this.mMainHitLight,
									this.mElement));
			
			if( aFound == true )
			{
				yield return new WaitForSeconds(Puzzle.Self.mAtkLightTime);
			}
		}

		// Hides the main label now that the numbers move over to the enemies.
		this.mNewHit			= 0;
		
		if( this.mAtkData.AllAtk == false )
		{
			PlayAtkSound(this.mElement);
			
			aIdx = this.mAtkData.AtkIdx;
			if( aIdx < 0 || aIdx > Puzzle.Self.mEnemy.Length )
			{
				this.mAtkData.AtkIdx = FindAtkEmeny(this.mElement);
				aIdx = this.mAtkData.AtkIdx;
			}
			if( this.mAtkData.ContinueAtk == false )
			{
				try
				{
					// The first argument, named aNewVelocity in the loops below, is the light's
					// path divided by three light times: a path of 0.6 units with a light time of
					// 0.2 gives 1 unit per second. Any exception here is logged and the attack
					// goes on.
					StartCoroutine(this.mEmenyHit[aIdx].PlayHitNum( 
						(aDest[aIdx] - aSour[aIdx] )/ ( Puzzle.Self.mAtkLightTime * 3), 
							aDest[aIdx],
							this.mAtkData.AtkBefore[aIdx],
							this.mAtkData.AtkAfter[aIdx],
							this.mAtkData.Relation[aIdx],
							0.3f));
				}
				catch( System.Exception e )
				{
					Debug.Log(e);
				}
			}
			else
			{
				// 连击轨迹
				for( int i = 0 ; i < PuzzleConst.PvPContinueAtk ; i ++ )
				{
					if( i > ( PuzzleConst.MaxContinueAtkArray ) )
					{
						break;
					}
					
					Vector3 aNewVelocity					= (aDest[aIdx] - aSour[aIdx] )/ ( Puzzle.Self.mAtkLightTime * 3);
					// Each piece lands 0.05 further down and left than the previous one and shows
					// an equal share rounded half up: AtkBefore 1000 with four pieces gives 250
					// each. Pieces start 0.1 seconds apart.
					float aMove								= (i + 1) * (-0.05f);
					Vector3 aNewPos							= aDest[aIdx] + new Vector3(aMove, aMove, 0.0f);
					float aAtkBefore						= (float)this.mAtkData.AtkBefore[aIdx] / PuzzleConst.PvPContinueAtk;
					float aAtkAfter							= (float)this.mAtkData.AtkAfter[aIdx] / PuzzleConst.PvPContinueAtk;
					StartCoroutine(this.mContinueAtkNum[i].PlayHitNum(	aNewVelocity,
																	    aNewPos,
																		Mathf.FloorToInt( aAtkBefore + 0.5f ),
																		Mathf.FloorToInt(aAtkAfter + 0.5f),
																		this.mAtkData.Relation[aIdx],
																		0.3f)
									);
					yield return new WaitForSeconds(0.1f);
				}
			}
			
			// The main attack passes false, so no per-hit element effect is shown here.
			DoAtkHit(aIdx, this.mElement, false, eAttackKind.Main);	// 被击飘血
			try
			{
				if( Puzzle.Self.mEnemy[aIdx].mNewHp != 0  )
				{
					// Only an enemy that still has HP gets its health bar flagged for update.
					Puzzle.Self.mEnemy[aIdx].mRequestUpdateBlood = true;
					
					if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
					{
						int aKind = 0;
						
						Puzzle.Self.StopCoroutine("HitedPanelAppear");
						
						// Panel kind is this member's HP in tenths, capped at 9: 450 of 1000 gives
						// 4, and full HP gives 10, capped to 9.
						aKind = Mathf.Min( (int)((float)this.mHp / (float)this.mMaxHp * 10), 9 );
						
						Puzzle.Self.StartCoroutine( Puzzle.Self.HitedPanelAppear( 1, Puzzle.mBloodMoveTime, aKind) );
					}
				}
			}
			catch( System.Exception e )
			{
				Debug.Log(e);
			}
		}
		else
		{
			for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
			{
				if( this.mAtkData.AtkBefore[i] != 0 )
				{
					aFound				= true;
					Vector3 aNewVelocity= ( aDest[i] - aSour[i] )/ ( Puzzle.Self.mAtkLightTime * 3);
					StartCoroutine(this.mEmenyHit[i].PlayHitNum(	aNewVelocity,
																	aDest[i],
																	this.mAtkData.AtkBefore[i],
																	this.mAtkData.AtkAfter[i],
																	this.mAtkData.Relation[i],
																	Puzzle.Self.mJumpHitTime));
					// In all-target attacks the per-enemy element effect is off, and a single
					// DoEleEmitAll call afterwards covers the whole row.
					DoAtkHit( i, this.mElement, false, eAttackKind.Main);	// 被击飘血
					if( Puzzle.Self.mEnemy[i].mNewHp != 0  )
					{
						Puzzle.Self.mEnemy[i].mRequestUpdateBlood = true;
					}
				}
			}
			DoEleEmitAll( this.mElement, eAttackKind.Main );
			
			// 播放敌人受击动画
			if( aFound == true )
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
				{
					int aKind = 0;
						
					Puzzle.Self.StopCoroutine( "HitedPanelAppear" );
						
					aKind = Mathf.Min( (int)((float)this.mHp / (float)this.mMaxHp * 10), 9 );
						
					Puzzle.Self.StartCoroutine( Puzzle.Self.HitedPanelAppear( 1, Puzzle.mBloodMoveTime, aKind ) );
				}
				PlayAtkSound(this.mElement);
			}
		}
		
		// With no particle animation running, the model goes back to Ready, and 0.3 seconds later
		// the row particles are reset.
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE && Puzzle.Self.mJPNowParticleAnim == eJPParticleAnim.None )
		{
			if( PuzzleConst.Is3DFightNPC == true )
			{
				StartCoroutine(JPSetModelAnim(eSangoAnim.Ready));
			}
			yield return new WaitForSeconds(0.3f);
			if( PuzzleConst.IsEleChange == true )
			{
				Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.None);
			}
		}
		
		
		// Keeps mIsPlaying raised until the floating numbers have had time to finish.
		yield return new WaitForSeconds(Puzzle.Self.mJumpHitTime + 0.3f);
		
		this.mIsPlaying		= false;
		this.mNewHit		= 0;
	}
	
	// 副属性
	public override IEnumerator PlaySubAtkEmeny()
	{
		// First sub-weapon counterpart of PlayAtkEmeny, driven by mSubAtkData and using mSubHit,
		// mSubHitLight and mContinueAtkSubNum. It plays no weapon effect, and in 3D without SLG
		// the model uses SpAtk2. Single-target hits pass true to DoAtkHit, so the element effect
		// shows on that enemy. mIsSubPlaying stays raised for the whole run.
		this.mIsSubPlaying		= true;
		Vector3[] aSour			= new Vector3[PuzzleConst.MaxEmeny];
		Vector3[] aDest			= new Vector3[PuzzleConst.MaxEmeny];
		bool aFound				= false;
		
		if( this.mSubAtkData.AllAtk == false && this.mSubAtkData.AtkIdx == -1 )
		{
			this.mNewSubHit		= 0;
			this.mIsSubPlaying	= false;
			yield break;
		}
		
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
			{
				int aRange = UnityEngine.Random.Range(0, 2);
				switch (aRange)
				{
					case 0:
					{
						StartCoroutine(JPSetModelAnim(eSangoAnim.Atk1));
						break;
					}
					case 1:
					{
						StartCoroutine(JPSetModelAnim(eSangoAnim.Atk2));
						break;
					}
				}
			}
			else
			{
				if( PuzzleConst.Is3DFightNPC == true )
				{
					StartCoroutine(JPSetModelAnim(eSangoAnim.SpAtk2));
				}
			}
			
			if( PuzzleConst.IsEleChange == true )
			{
				Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.Atk);
			}
		}
		
		int aIdx = 0;
		if( this.mSubAtkData.AllAtk == false )
		{
			aIdx = this.mSubAtkData.AtkIdx;
			if( aIdx < 0 || aIdx > Puzzle.Self.mEnemy.Length )
			{
				this.mAtkData.AtkIdx = FindAtkEmeny(this.mElement);
				aIdx = this.mAtkData.AtkIdx;
			}
			GetAtkLightPos(aIdx, ref aSour[aIdx], ref aDest[aIdx]);
			yield return StartCoroutine(DoAtkLight(aSour[aIdx],
													aDest[aIdx],
													this.mSubHitLight,
													this.mSubElement));
		}
		else
		{
			aFound = false;
			for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
			{
				if( this.mSubAtkData.AtkBefore[i] != 0 )
				{
					aFound = true;
					GetAtkLightPos(i, ref aSour[i], ref aDest[i]);
				}
			}
			StartCoroutine(DoAtkLight(aSour[0],
													new Vector3(0,0.6f,0.1f),
													this.mSubHitLight,
													this.mSubElement));
			if( aFound == true )
			{
				yield return new WaitForSeconds(Puzzle.Self.mAtkLightTime);
			}
		}
		
		this.mNewSubHit			= 0;
		
		if( this.mSubAtkData.AllAtk == false )
		{
			PlayAtkSound(this.mSubElement);
			
			aIdx = this.mSubAtkData.AtkIdx;
			if( aIdx < 0 || aIdx > Puzzle.Self.mEnemy.Length )
			{
				this.mAtkData.AtkIdx = FindAtkEmeny(this.mElement);
				aIdx = this.mAtkData.AtkIdx;
			}
			if( this.mSubAtkData.ContinueAtk == false )
			{
				try
				{
					StartCoroutine(this.mSubHit[aIdx].PlayHitNum( 
						(aDest[aIdx] - aSour[aIdx] )/ ( Puzzle.Self.mAtkLightTime * 3), 
							aDest[aIdx],
							this.mSubAtkData.AtkBefore[aIdx],
							this.mSubAtkData.AtkAfter[aIdx],
							this.mSubAtkData.Relation[aIdx],
							0.3f));
				}
				catch( System.Exception e )
				{
					Debug.Log(e);
				}
			}
			else
			{
				// 连击轨迹
				for( int i = 0 ; i < PuzzleConst.PvPContinueAtk ; i ++ )
				{
					if( i > ( PuzzleConst.MaxContinueAtkArray ) )
					{
						break;
					}
					
					Vector3 aNewVelocity					= (aDest[aIdx] - aSour[aIdx] )/ ( Puzzle.Self.mAtkLightTime * 3);
					float aMove								= (i + 1) * (-0.05f);
					Vector3 aNewPos							= aDest[aIdx] + new Vector3(aMove, aMove, 0.0f);
					// Continue-attack pieces split the sub-weapon damage in the same way as in
					// PlayAtkEmeny.
					float aAtkBefore						= (float)this.mSubAtkData.AtkBefore[aIdx] / PuzzleConst.PvPContinueAtk;
					float aAtkAfter							= (float)this.mSubAtkData.AtkAfter[aIdx] / PuzzleConst.PvPContinueAtk;
					StartCoroutine(this.mContinueAtkSubNum[i].PlayHitNum(	aNewVelocity,
																	    aNewPos,
																		Mathf.FloorToInt( aAtkBefore + 0.5f ),
																		Mathf.FloorToInt(aAtkAfter + 0.5f),
																		this.mAtkData.Relation[aIdx],
																		0.3f)
									);
					yield return new WaitForSeconds(0.1f);
				}
			}
			
			DoAtkHit(aIdx, this.mSubElement, true, eAttackKind.Weapon1);	// 被击飘血
			if( Puzzle.Self.mEnemy[aIdx].mNewHp != 0 )
			{
				Puzzle.Self.mEnemy[aIdx].mRequestUpdateBlood = true;
				
				if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
				{
					int aKind = 0;
						
					Puzzle.Self.StopCoroutine("HitedPanelAppear");
						
					aKind = Mathf.Min( (int)((float)this.mHp / (float)this.mMaxHp * 10), 9 );
						
					Puzzle.Self.StartCoroutine( Puzzle.Self.HitedPanelAppear( 1, Puzzle.mBloodMoveTime, aKind) );
				}
			}
		}
		else
		{
			for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
			{
				if( this.mSubAtkData.AtkBefore[i] != 0 )
				{
					aFound	= true;
					Vector3 aNewVelocity = ( aDest[i] - aSour[i] )/ ( Puzzle.Self.mAtkLightTime * 3);
					StartCoroutine(this.mSubHit[i].PlayHitNum(	aNewVelocity, 
																aDest[i],
																this.mSubAtkData.AtkBefore[i], 
																this.mSubAtkData.AtkAfter[i],
																this.mSubAtkData.Relation[i],
																Puzzle.Self.mJumpHitTime));
					DoAtkHit(i, this.mSubElement, false, eAttackKind.Weapon1);		// 被击飘血
					if( Puzzle.Self.mEnemy[i].mNewHp != 0  )
					{
						Puzzle.Self.mEnemy[i].mRequestUpdateBlood = true;
					}
				}	
			}
			DoEleEmitAll( this.mSubElement, eAttackKind.Weapon1 );
			if( aFound == true )
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
				{
					int aKind = 0;
						
					Puzzle.Self.StopCoroutine("HitedPanelAppear");
					
					aKind = Mathf.Min( (int)((float)this.mHp / (float)this.mMaxHp * 10), 9 );
					Debug.Log("2:" + aKind);	
					Puzzle.Self.StartCoroutine( Puzzle.Self.HitedPanelAppear( 1, Puzzle.mBloodMoveTime, aKind ) );
				}
				PlayAtkSound(this.mSubElement);
			}
		}
		
		// SLG 动画是否播放结束
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE && Puzzle.Self.mJPNowParticleAnim == eJPParticleAnim.None )
		{
			if( PuzzleConst.Is3DFightNPC == true )
			{
				StartCoroutine(JPSetModelAnim(eSangoAnim.Ready));
			}
			yield return new WaitForSeconds(0.3f);
			if( PuzzleConst.IsEleChange == true )
			{
				Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.None);
			}
		}
		
		yield return new WaitForSeconds(Puzzle.Self.mJumpHitTime + 0.3f);

		this.mIsSubPlaying	= false;
		this.mNewSubHit		= 0;
	}
	
	/// <summary>
	/// Second sub-weapon counterpart, using mSubAtkData2nd, mSubHit2nd and mSubHitLight2nd. A
	/// single-target attack always shows one number, since this channel has no continue-attack
	/// split.
	/// </summary>
	public override IEnumerator PlaySubAtkEmeny2nd()
	{ 
		this.mIsSub2ndPlaying	= true;
		Vector3[] aSour			= new Vector3[PuzzleConst.MaxEmeny];
		Vector3[] aDest			= new Vector3[PuzzleConst.MaxEmeny];
		bool aFound				= false;
		
		if( this.mSubAtkData2nd.AllAtk == false && this.mSubAtkData2nd.AtkIdx == -1 )
		{
			this.mNewSubHit2nd		= 0;
			this.mIsSub2ndPlaying	= false;
			yield break;
		}
		
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
			{
				int aRange = UnityEngine.Random.Range(0, 2);
				switch (aRange)
				{
					case 0:
					{
						StartCoroutine(JPSetModelAnim(eSangoAnim.Atk1));
						break;
					}
					case 1:
					{
						StartCoroutine(JPSetModelAnim(eSangoAnim.Atk2));
						break;
					}
				}
			}
			else
			{
				if( PuzzleConst.Is3DFightNPC == true )
				{
					StartCoroutine(JPSetModelAnim(eSangoAnim.SpAtk2));
				}
			}

			if( PuzzleConst.IsEleChange == true )
			{
				Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.Atk);
			}
		}
		
		int aIdx = 0;
		if( this.mSubAtkData2nd.AllAtk == false )
		{
			aIdx = this.mSubAtkData2nd.AtkIdx;
			if( aIdx < 0 || aIdx > Puzzle.Self.mEnemy.Length )
			{
				this.mAtkData.AtkIdx = FindAtkEmeny(this.mElement);
				aIdx = this.mAtkData.AtkIdx;
			}
			GetAtkLightPos(aIdx, ref aSour[aIdx], ref aDest[aIdx]);
			yield return StartCoroutine(DoAtkLight(aSour[aIdx],
													aDest[aIdx],
													this.mSubHitLight2nd,
													this.mSubElement2nd));
		}
		else
		{
			aFound = false;
			for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
			{
				if( this.mSubAtkData2nd.AtkBefore[i] != 0 )
				{
					aFound = true;
					GetAtkLightPos(i, ref aSour[i], ref aDest[i]);
				}
			}
			StartCoroutine(DoAtkLight(aSour[0],
													new Vector3(0,0.6f,0.1f),
													this.mSubHitLight2nd,
													this.mSubElement2nd));
			if( aFound == true )
			{
				yield return new WaitForSeconds(Puzzle.Self.mAtkLightTime);
			}
		}
		
		// Hides the second sub label before the numbers move over to the enemies.
		this.mNewSubHit2nd		= 0;
		
		if( this.mSubAtkData2nd.AllAtk == false )
		{
			PlayAtkSound(this.mSubElement2nd);
			
			aIdx = this.mSubAtkData2nd.AtkIdx;
			if( aIdx < 0 || aIdx > Puzzle.Self.mEnemy.Length )
			{
				this.mAtkData.AtkIdx = FindAtkEmeny(this.mElement);
				aIdx = this.mAtkData.AtkIdx;
			}
			if( this.mSubAtkData2nd.ContinueAtk == false )
			{
				try
				{
					StartCoroutine(this.mSubHit2nd[aIdx].PlayHitNum( 
						(aDest[aIdx] - aSour[aIdx] )/ ( Puzzle.Self.mAtkLightTime * 3), 
							aDest[aIdx],
							this.mSubAtkData2nd.AtkBefore[aIdx],
							this.mSubAtkData2nd.AtkAfter[aIdx],
							this.mSubAtkData2nd.Relation[aIdx],
							0.3f));
				}
				catch( System.Exception e )
				{
					Debug.Log(e);
				}
			}
			
			DoAtkHit(aIdx, this.mSubElement2nd, true, eAttackKind.Weapon2);	// 被击飘血
			if( Puzzle.Self.mEnemy[aIdx].mNewHp != 0 )
			{
				Puzzle.Self.mEnemy[aIdx].mRequestUpdateBlood = true;
				
				if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
				{
					int aKind = 0;
						
					Puzzle.Self.StopCoroutine( "HitedPanelAppear" );
						
					aKind = Mathf.Min( (int)((float)this.mHp / (float)this.mMaxHp * 10), 9 );
					Puzzle.Self.StartCoroutine( Puzzle.Self.HitedPanelAppear( 1, Puzzle.mBloodMoveTime, aKind ) );
				}
			}
		}
		else
		{
			for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
			{
				if( this.mSubAtkData2nd.AtkBefore[i] != 0 )
				{
					aFound	= true;
					Vector3 aNewVelocity = ( aDest[i] - aSour[i] )/ ( Puzzle.Self.mAtkLightTime * 3);
					StartCoroutine(this.mSubHit2nd[i].PlayHitNum(	aNewVelocity, 
																	aDest[i],
																	this.mSubAtkData2nd.AtkBefore[i], 
																	this.mSubAtkData2nd.AtkAfter[i],
																	this.mSubAtkData2nd.Relation[i],
																	Puzzle.Self.mJumpHitTime));
					DoAtkHit(i, this.mSubElement2nd, false, eAttackKind.Weapon2);		// 被击飘血
					if( Puzzle.Self.mEnemy[i].mNewHp != 0  )
					{
						Puzzle.Self.mEnemy[i].mRequestUpdateBlood = true;
					}
				}	
			}
			DoEleEmitAll( this.mSubElement2nd, eAttackKind.Weapon2 );
			if( aFound == true )
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
				{
					int aKind = 0;
					
					Puzzle.Self.StopCoroutine("HitedPanelAppear");
					
					aKind = Mathf.Min( (int)((float)this.mHp / (float)this.mMaxHp * 10), 9 );
					Debug.Log("2:" + aKind);	
					Puzzle.Self.StartCoroutine( Puzzle.Self.HitedPanelAppear( 1, Puzzle.mBloodMoveTime, aKind ) );
				}
				PlayAtkSound(this.mSubElement2nd);
			}
		}

		// SLG 动画是否播放结束
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE  && Puzzle.Self.mJPNowParticleAnim == eJPParticleAnim.None )
		{
			if( PuzzleConst.Is3DFightNPC == true )
			{
				StartCoroutine(JPSetModelAnim(eSangoAnim.Ready));
			}
			yield return new WaitForSeconds(0.3f);
			if( PuzzleConst.IsEleChange == true )
			{
				Puzzle.Self.JPSetAllParticleAnim(eJPParticleAnim.None);
			}
		}
		
		yield return new WaitForSeconds(Puzzle.Self.mJumpHitTime + 0.3f);

		this.mIsSub2ndPlaying	= false;
		this.mNewSubHit2nd		= 0;
	}
	
	/// <summary>
	/// Starts an enemy's hit reaction. Element effects run only when the quality level is not 0 and
	/// the caller asks for them. The enemy's mAlyPlayHit lets the hit animation start once; later
	/// calls return after the effect step. On combo 2, enemies with body type SC play Down instead
	/// of Hited.
	/// </summary>
	public void DoAtkHit( int iIndex, ePuzzleElement iEle, bool iDoEleEmit, eAttackKind aAtkKind)
	{
		// Negative indexes, such as -1 for no target, return at once.
		if( iIndex < 0 || iIndex > Puzzle.Self.mEnemy.Length )
		{
			return;
		}
		
		if( QualitySettings.GetQualityLevel() != 0 && iDoEleEmit == true )
		{		
			Puzzle.Self.mEnemy[iIndex].SetEleEmit(this.mIndex, iEle, aAtkKind);
		}
		
		if( Puzzle.Self.mEnemy[iIndex].mAlyPlayHit == true )
		{
			return;
		}
		
		Puzzle.Self.mEnemy[iIndex].mAlyPlayHit = true;
		if( Puzzle.Self.mCombo == 2 && Puzzle.Self.mEnemy[iIndex].mAvatar.mBodyType == "SC" )
		{
			Puzzle.Self.mEnemy[iIndex].StartCoroutine(Puzzle.Self.mEnemy[iIndex].mAvatar.PlayAnim(eSangoAnim.Down));
		}
		else
		{
			Puzzle.Self.mEnemy[iIndex].StartCoroutine(Puzzle.Self.mEnemy[iIndex].mAvatar.PlayAnim(eSangoAnim.Hited));
		}
	}
	
	/// <summary>
	/// Plays one row-wide element effect, taken from Puzzle.Self's two-dimensional tables by button
	/// index and element for the given channel. A null entry does nothing. The effect is moved
	/// under the puzzle root and placed in world space, 0.1 lower for Wood than for the other
	/// elements.
	/// </summary>
	public void DoEleEmitAll( ePuzzleElement aEle, eAttackKind aAtkKind)
	{
		eAttackKind aThisIdx = aAtkKind;
		MEffectController aEffect = null;
		switch( aThisIdx )
		{
			case eAttackKind.Main:
				aEffect = Puzzle.Self.mEleLightAll[this.mIndex, (int)aEle];
				break;
			case eAttackKind.Weapon1:
				aEffect = Puzzle.Self.mEleLightSubAll[this.mIndex, (int)aEle];
				break;
			case eAttackKind.Weapon2:
				aEffect = Puzzle.Self.mEleLightSubAll2nd[this.mIndex, (int)aEle];
				break;
		}
		if( aEffect == null )
			return;
		
		aEffect.transform.parent = Puzzle.Self.transform;
		if( aEle == ePuzzleElement.Wood )
		{
			aEffect.transform.position = new Vector3(0.0f, 0.5f, 0.45f);
		}
		else
		{
			aEffect.transform.position = new Vector3(0.0f, 0.6f, 0.45f);
		}
		aEffect.Play();
	}
	
	/// <summary>
	/// Sets the light's element before moving it, so the light shows this channel's element; the
	/// wait lasts as long as DoBezierMove runs.
	/// </summary>
	public IEnumerator DoAtkLight( Vector3 iSour,Vector3 iDest, PuzzleAtkLight iLight, ePuzzleElement iEle)
	{
		iLight.mElement = iEle;
		yield return StartCoroutine(iLight.DoBezierMove( iSour, iDest, Puzzle.Self.mAtkLightTime ));
	}
	
	/// <summary>
	/// Waits out a skill: flags every enemy's health bar for update, waits for this button's main
	/// attack animation, then for each enemy's animation in turn, and only then asks Puzzle to
	/// check whether all enemies are dead. mEnemy is indexed up to PuzzleConst.MaxEmeny, so it must
	/// be at least that long.
	/// </summary>
	public IEnumerator SkillAtkAnim()
	{	
		for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
		{
			Puzzle.Self.mEnemy[i].mRequestUpdateBlood = true;
		}
		
		// 等我攻击动画播放完毕
		while( this.mIsPlaying == true )
		{
			yield return false;
		}
		
		// 等他们播放完毕
		foreach( PuzzleEnemy aEnemy in Puzzle.Self.mEnemy )
		{
			while( aEnemy.mIsAnim == true )
			{
				yield return true;
			}
		}
		
		// 通知 Puzzle 是否清理无敌对象
		Puzzle.Self.DetermineAllKill();
	}
	
	/// <summary>
	/// A fresh seven-entry array resets mAlyPlayElementSound before the base skill plays; the state
	/// moves to AfterSkill only once the base coroutine has finished.
	/// </summary>
	public override IEnumerator PlayUseSkill ()
	{
		Puzzle.Self.mAlyPlayElementSound = new bool[7];
		yield return StartCoroutine(base.PlayUseSkill ());
		Puzzle.Self.mState = Puzzle.eState.AfterSkill;
	}
	
	/// <summary>
	/// Passes the call through to the base class unchanged.
	/// </summary>
	public override bool SkillAtk( int iAtk, bool iCalDef, bool iCalEle )
	{
		return base.SkillAtk(iAtk, iCalDef, iCalEle);
	}
	
	/// <summary>
	/// Heals player 0 by the HP it is missing; at full HP it returns false without healing. With
	/// max HP 5000 and 3200 left, the heal is 1800.
	/// </summary>
	public override bool SkillHealMaxHp( bool iIsUse )
	{
		int aHeal = Puzzle.Self.mPvEPlayer[0].mMaxHp - Puzzle.Self.mPvEPlayer[0].mHp;
		if( aHeal <= 0 )
				return false;
		
		return SkillHeal(iIsUse, aHeal);
	}
	
	// 杀怪
	public void AtkEmeny()
	{
		// Computes and deals this member's damage on three channels: main, first and second
		// sub-weapon. Each mode builds the values its own way; then stun and silence buffs on this
		// member can zero all three, and each nonzero channel hits every enemy (all-target) or one
		// chosen target. The chosen index is stored in the attack data, where PlayAtkEmeny and its
		// twins read it back.
		int aAtk		= 0;
		int aSubAtk		= 0;
		int aSubAtk2	= 0;
		
		switch( MMapChanSys.Self.mMode )
		{
			case ePuzzleMode.PvE:
				if( Puzzle.Self.mPvEAutoPlaying == true )
				{
					aAtk 		= PuzzleHum.GetPvEAutoAtk(mAtk, mEleNum, GManData.mPlayer.LV, mBigEleNum);
					aSubAtk 	= PuzzleHum.GetPvEAutoAtk(mSubAtk, mSubEleNum, GManData.mPlayer.LV, mBigSubEleNum);
					aSubAtk2 	= PuzzleHum.GetPvEAutoSubWeponAtk(mSubAtk2nd, mSubEleNum2nd, GManData.mPlayer.LV, mBigSubEleNum2nd);
				}
				else
				{
					aAtk 		= PuzzleHum.GetAtk(mAtk, mEleNum, Puzzle.Self.mCombo - 1, mBigEleNum);
					aSubAtk 	= PuzzleHum.GetAtk(mSubAtk, mSubEleNum, Puzzle.Self.mCombo - 1, mBigSubEleNum);
					aSubAtk2 	= PuzzleHum.GetSubWeponAtk(mSubAtk2nd, mSubEleNum2nd, Puzzle.Self.mCombo - 1, mBigSubEleNum2nd);
				}
				
				// player hp per
				aAtk				= Mathf.FloorToInt( aAtk * GetPvEPassiveFullHpDmg(Puzzle.Self.mPvEPlayer[0].mHp) + 0.5f );
				aSubAtk 			= Mathf.FloorToInt( aSubAtk * GetPvEPassiveFullHpDmg(Puzzle.Self.mPvEPlayer[0].mHp) + 0.5f );
				aSubAtk2 			= Mathf.FloorToInt( aSubAtk2 * GetPvEPassiveFullHpDmg(Puzzle.Self.mPvEPlayer[0].mHp) + 0.5f );
				
				// Every PvE multiplier is applied in its own step and rounded half up each time.
				// Example: 1000 with 1.2 from the element passive, 1.1 from clear colours and 1.5
				// from combo, all others 1, goes to 1200, then 1320, then 1980.
				aAtk				= Mathf.FloorToInt( aAtk * GetPvEHpReducePerAtkAdd(20, Puzzle.Self.mPvEPlayer[0].mHp) + 0.5f );
				aSubAtk 			= Mathf.FloorToInt( aSubAtk * GetPvEHpReducePerAtkAdd(20, Puzzle.Self.mPvEPlayer[0].mHp) + 0.5f );
				aSubAtk2 			= Mathf.FloorToInt( aSubAtk2 * GetPvEHpReducePerAtkAdd(20, Puzzle.Self.mPvEPlayer[0].mHp) + 0.5f );
				
				// element, camp, kind, sex, 4kind
				aAtk 				= Mathf.FloorToInt(aAtk * GetPvEPassiveEleAtkPer(this.mElement) * 
														GetPvEPassiveCampAtk(this.mCamp) * 
														GetPvEPassiveKindAtk(this.mKind) * 
														GetPvEPassiveSexAtk(this.mSex) * 
														GetPvEPassiveKind4Atk() + 0.5f );
				
				// Sub-weapon channels take only the sex and four-kind passives here; the element,
				// camp and kind passives apply to the main channel alone.
				aSubAtk 			= Mathf.FloorToInt(aSubAtk * 
														GetPvEPassiveSexAtk(this.mSex) * 
														GetPvEPassiveKind4Atk() + 0.5f );
				
				aSubAtk2 			= Mathf.FloorToInt(aSubAtk2 * 
														GetPvEPassiveSexAtk(this.mSex) * 
														GetPvEPassiveKind4Atk() + 0.5f );
				
				// 辅助武器属性
				aSubAtk 			= Mathf.FloorToInt(aSubAtk * GetEleWeaponAtkRate(this.mSubElement) + 0.5f );
				aSubAtk2 			= Mathf.FloorToInt(aSubAtk2 * GetEleWeaponAtkRate(this.mSubElement2nd) + 0.5f );
				
				// 颜色连续
				CountClearEleColor();
				float aEleClearAtkA	= 1.0f;
				float aEleClearSubAtkA = 1.0f;
				// Rates for runs of 3, 4 and 5 cleared colours are multiplied together and applied
				// once; CountClearEleColor must run first to fill the counts they read.
				for( int i = 3 ; i <= 5 ; i ++ )
				{
					aEleClearAtkA		*= GetClearEleColorAtkRate( (byte)(i));
					aEleClearSubAtkA	*= GetClearEleColorSubAtkRate( (byte)i );
				}
				aAtk 				= Mathf.FloorToInt(aAtk * aEleClearAtkA + 0.5f );
				aSubAtk 			= Mathf.FloorToInt(aSubAtk * aEleClearSubAtkA + 0.5f );
				aSubAtk2 			= Mathf.FloorToInt(aSubAtk2 * aEleClearSubAtkA + 0.5f );
				
				// 连击加成
				aAtk 				= Mathf.FloorToInt( aAtk * 
													GetCombosAtkRate(Puzzle.Self.mCombo, false) +0.5f );
				aSubAtk 			= Mathf.FloorToInt( aSubAtk * 
													GetCombosAtkRate(Puzzle.Self.mCombo, false) + 0.5f);
				aSubAtk2 			= Mathf.FloorToInt( aSubAtk2 * 
													GetCombosAtkRate(Puzzle.Self.mCombo, false) + 0.5f);
				break;
			
			// PVP
			case ePuzzleMode.PvP:
				// PvP: all-target attacks deal half, rounded half up, so 301 becomes 151. The
				// arena and awake-skill steps come after the halving.
				aAtk 				= PuzzleHum.GetPvPAtk(mAtk, this.mAddMainEle );
				aSubAtk 			= PuzzleHum.GetPvPAtk(mSubAtk, this.mAddSubEle );
				aSubAtk2 			= PuzzleHum.GetPvPSubWeponAtk(mSubAtk2nd, this.mAddSubEle2nd);
				
				if( this.mAtkData.AllAtk == true )
					aAtk			= Mathf.FloorToInt(aAtk / 2.0f + 0.5f);
				
				if( this.mSubAtkData.AllAtk == true )
					aSubAtk			= Mathf.FloorToInt(aSubAtk / 2.0f + 0.5f);
				
				if( this.mSubAtkData2nd.AllAtk == true )
					aSubAtk2 		= Mathf.FloorToInt(aSubAtk2 / 2.0f + 0.5f);
				
				// 竞技场伤害扩充
				PuzzlePvP.DSPVPChangeAtk(this.mElement, this.mSubElement, this.mSubElement2nd, this.mCamp, ref aAtk, ref aSubAtk, ref aSubAtk2);
				
				// 单体技能伤害计算
				aAtk 	= GetOneAwakeSkillAddAtk(aAtk, mElement, false);
				aSubAtk = GetOneAwakeSkillAddAtk(aSubAtk, this.mSubElement, true);
				aSubAtk2 = GetOneAwakeSkillAddAtk(aSubAtk2, this.mSubElement2nd, true);

				// 全体技能伤害计算
				aAtk 	= GetTeamAwakeSkillAddAtk(aAtk, mElement, false);
				aSubAtk = GetTeamAwakeSkillAddAtk(aSubAtk, this.mSubElement, true);
				aSubAtk2 = GetTeamAwakeSkillAddAtk(aSubAtk2, this.mSubElement2nd, true);
				
				break;
			
			case ePuzzleMode.SiegePvE:
				// Siege uses the PvP formula and halving, without the arena or awake-skill steps.
				aAtk 				= PuzzleHum.GetPvPAtk(this.mAtk, this.mAddMainEle );
				aSubAtk 			= PuzzleHum.GetPvPAtk(this.mSubAtk, this.mAddSubEle );
				aSubAtk2 			= PuzzleHum.GetPvPSubWeponAtk(this.mSubAtk2nd, this.mAddSubEle2nd );

				if( this.mAtkData.AllAtk == true )
					aAtk			= Mathf.FloorToInt( aAtk / 2.0f + 0.5f );
				
				if( this.mSubAtkData.AllAtk == true )
					aSubAtk			= Mathf.FloorToInt( aSubAtk / 2.0f + 0.5f );
				
				if( this.mSubAtkData2nd.AllAtk == true )
					aSubAtk2 		= Mathf.FloorToInt( aSubAtk2 / 2.0f + 0.5f );
				break;
			
			case ePuzzleMode.Boss:
				aAtk 				= PuzzleHum.GetPvPAtk(this.mAtk, this.mAddMainEle );
				aSubAtk 			= PuzzleHum.GetPvPAtk(this.mSubAtk, this.mAddSubEle );
				aSubAtk2 			= PuzzleHum.GetPvPSubWeponAtk(this.mSubAtk2nd, this.mAddSubEle2nd );
				
				if( this.mAtkData.AllAtk == true )
					aAtk			= Mathf.FloorToInt( aAtk / 2.0f + 0.5f );
				
				if( this.mSubAtkData.AllAtk == true )
					aSubAtk			= Mathf.FloorToInt( aSubAtk / 2.0f + 0.5f );
				
				if( this.mSubAtkData2nd.AllAtk == true )
					aSubAtk2 		= Mathf.FloorToInt( aSubAtk2 / 2.0f + 0.5f );
				
				// Boss skill 1 zeroes any channel whose element matches the first enemy's; skill 2
				// zeroes all three when this member's camp matches the first enemy's.
				if( GMsgWar.mBossSkill == 1 )
				{
					if( this.mElement == Puzzle.Self.mEnemy[0].mElement )
					{
						aAtk = 0;
					}
					
					if( this.mSubElement == Puzzle.Self.mEnemy[0].mElement )
					{
						aSubAtk = 0;
					}
					
					if( this.mSubElement2nd == Puzzle.Self.mEnemy[0].mElement )
					{
						aSubAtk2 = 0;
					}
				}
				
				if( GMsgWar.mBossSkill == 2 )
				{
					if( this.mCamp == Puzzle.Self.mEnemy[0].mCamp )
					{
						aAtk = 0;
						aSubAtk = 0;
						aSubAtk2 = 0;
					}
				}
				
				// 单体技能伤害计算
				aAtk 	= GetOneAwakeSkillAddAtk(aAtk, mElement, false);
				aSubAtk = GetOneAwakeSkillAddAtk(aSubAtk, this.mSubElement, true);
				aSubAtk2 = GetOneAwakeSkillAddAtk(aSubAtk2, this.mSubElement2nd, true);

				// 全体技能伤害计算
				aAtk 	= GetTeamAwakeSkillAddAtk(aAtk, mElement, false);
				aSubAtk = GetTeamAwakeSkillAddAtk(aSubAtk, this.mSubElement, true);
				aSubAtk2 = GetTeamAwakeSkillAddAtk(aSubAtk2, this.mSubElement2nd, true);
				
				break;
		}	

		PuzzleHum aEmeny;

		// add BOSS BUff
		bool IsPetOwnBuff = true;
		
		// The stun and silence checks run after every mode's branch, so they override any bonus
		// computed above.
		CheckStopEleMoveBossBuff(ref aAtk, ref aSubAtk, ref aSubAtk2);
		CheckStopKindMoveBossBuff(ref aAtk, ref aSubAtk, ref aSubAtk2);
		
		if( aAtk != 0 )
		{
			if( this.mAtkData.AllAtk == true )
			{
				for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i++ )
				{
					int aCalAtk = aAtk;
					aEmeny = Puzzle.Self.mEnemy[i];
					
					// CheckEleAtkBossBuff can refuse the hit; buff 338 on the enemy keeps the hit
					// but at 0 damage.
					IsPetOwnBuff = CheckEleAtkBossBuff(aEmeny, aAtk);
					
					if( PuzzleSkill.IsHaveBuffEff(aEmeny, 338) == true)
					{
						aCalAtk = 0;
					}
					
					if( IsPetOwnBuff == true )
					{
						AtkHum(aCalAtk, aEmeny);
					}
				}
			}
			else
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
				{
					// In PvE the player's chosen target is used while it still has HP; otherwise
					// GetAtkTacticIdx chooses by element.
					if( Puzzle.Self.mTargetIdx != -1 )
					{
						if( Puzzle.Self.mEnemy[Puzzle.Self.mTargetIdx].mHp != 0 )
						{
							this.mAtkData.AtkIdx	= Puzzle.Self.mTargetIdx;
						}
						else
						{
							this.mAtkData.AtkIdx	= GetAtkTacticIdx( this.mElement );
						}
					}
					else
					{
						this.mAtkData.AtkIdx		= GetAtkTacticIdx( this.mElement );
					}
				}
				else
				{
					this.mAtkData.AtkIdx			= GetAtkTacticIdx( this.mElement );
				}
				
				// add Boss Buff
				if( this.mAtkData.AtkIdx != -1 )
				{
					int aCalAtk = aAtk;
					aEmeny = Puzzle.Self.mEnemy[this.mAtkData.AtkIdx];
					
					IsPetOwnBuff = CheckEleAtkBossBuff(aEmeny, aAtk);
					
					if( PuzzleSkill.IsHaveBuffEff(aEmeny, 338) == true)
					{
						aCalAtk = 0;
					}
					if( IsPetOwnBuff == true )
					{
						AtkHum(aCalAtk, aEmeny);
					}
				}
			}
		}
		if( aSubAtk != 0 )
		{
			if( this.mSubAtkData.AllAtk == true )
			{
				for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
				{
					int aCalAtk = aSubAtk;
					aEmeny = Puzzle.Self.mEnemy[i];
					
					IsPetOwnBuff = CheckSubEleAtkBossBuff(aEmeny, aSubAtk);
					
					if( PuzzleSkill.IsHaveBuffEff(aEmeny, 338) == true)
					{
						aCalAtk = 0;
					}
					if( IsPetOwnBuff == true )
					{
						SubAtkHum(aCalAtk, aEmeny);
					}
				}
			}
			else
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
				{
					// The sub-weapon channels take the chosen target without checking whether it
					// still has HP.
					if( Puzzle.Self.mTargetIdx != -1 )
					{
						this.mSubAtkData.AtkIdx	= Puzzle.Self.mTargetIdx;
					}
					else
					{
						this.mSubAtkData.AtkIdx		= GetAtkTacticIdx( this.mSubElement );
					}
				}
				else
				{
					this.mSubAtkData.AtkIdx			= GetAtkTacticIdx( this.mSubElement );
				}
				
				// -1 means no target was found, and this channel deals nothing.
				if( this.mSubAtkData.AtkIdx != -1 )
				{
					int aCalAtk = aSubAtk;
					aEmeny = Puzzle.Self.mEnemy[this.mSubAtkData.AtkIdx];
					IsPetOwnBuff = CheckSubEleAtkBossBuff(aEmeny, aSubAtk);
					
					if( PuzzleSkill.IsHaveBuffEff(aEmeny, 338) == true)
					{
						aCalAtk = 0;
					}
					if( IsPetOwnBuff == true )
					{
						SubAtkHum(aCalAtk, aEmeny);
					}
				}
			}
		}
		if( aSubAtk2 != 0 )
		{
			if( this.mSubAtkData2nd.AllAtk == true )
			{
				for( int i = 0 ; i < PuzzleConst.MaxEmeny ; i ++ )
				{
					int aCalAtk = aSubAtk2;
					aEmeny = Puzzle.Self.mEnemy[i];
					IsPetOwnBuff = CheckSubEleAtkBossBuff(aEmeny, aSubAtk2);
					
					if( PuzzleSkill.IsHaveBuffEff(aEmeny, 338) == true)
					{
						aCalAtk = 0;
					}
					if( IsPetOwnBuff == true )
					{
						SubAtkHum2nd(aCalAtk, aEmeny);
					}
				}
			}
			else
			{
				if( MMapChanSys.Self.mMode == ePuzzleMode.PvE )
				{
					if( Puzzle.Self.mTargetIdx != -1 )
					{
						this.mSubAtkData2nd.AtkIdx	= Puzzle.Self.mTargetIdx;
					}
					else
					{
						this.mSubAtkData2nd.AtkIdx	= GetAtkTacticIdx( this.mSubElement2nd );
					}
				}
				else
				{
					this.mSubAtkData2nd.AtkIdx		= GetAtkTacticIdx( this.mSubElement2nd );
				}
				
				if( this.mSubAtkData2nd.AtkIdx != -1 )
				{
					int aCalAtk = aSubAtk2;
					aEmeny = Puzzle.Self.mEnemy[this.mSubAtkData2nd.AtkIdx];
					IsPetOwnBuff = CheckSubEleAtkBossBuff(aEmeny, aSubAtk2);
					
					if( PuzzleSkill.IsHaveBuffEff(aEmeny, 338) == true)
					{
						aCalAtk = 0;
					}
					if( IsPetOwnBuff == true )
					{
						SubAtkHum2nd(aCalAtk, aEmeny);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the member's PvP awake skills to one channel's attack. IDs 920 to 925 always boost
	/// the main channel; 920 never boosts a sub-weapon, while 921 to 925 boost a sub-weapon whose
	/// base element is Wood, Water, Fire, Bright or Dark in that order. IDs 926 to 929 ignore the
	/// channel and boost any element in their set of three.
	/// </summary>
	public int GetOneAwakeSkillAddAtk( int iAtk, ePuzzleElement iEle, bool aSubEle )
	{	
		int aAtk					= iAtk;
		// Each matching case multiplies the original iAtk, not the running result. If several
		// skills match, the last one wins instead of stacking. An ID outside 920–929 is skipped and
		// the scan goes on. For example, 500 with Value 0.2 gives (int)600.0 = 600. The cast
		// truncates toward zero.
		for( int i = 0 ; i < mPVPAwakeSkill.Length ; i++ )
		{
			switch( mPVPAwakeSkill[i].ID )
			{
				case 920:
					if( aSubEle == false )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				case 921:
					if( aSubEle == false )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					else if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Wood )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 922:
					if( aSubEle == false )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					else if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Water )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 923:
					if( aSubEle == false )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					else if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Fire )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 924:
					if( aSubEle == false )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					else if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 925:
					if( aSubEle == false )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					else if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 926:
					// Elements are compared through PuzzleConst.ToOrigElement rather than
					// directly.
					if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Wood || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Water || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Fire )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 927:
					if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Wood || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 928:
					if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Water || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				case 929:
					if( PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Fire || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Bright || 
						PuzzleConst.ToOrigElement(iEle) == ePuzzleElement.Dark )
					{
						aAtk			= (int)(iAtk * (1.0f + mPVPAwakeSkill[i].Value));
					}
					break;
				
				default:
					break;
			}
		}
		return aAtk;
	}
	
	// 全体类型技能
	public int GetTeamAwakeSkillAddAtk( int iAtk, ePuzzleElement iEle, bool aSubEle )
	{
		// Returns the attack unchanged, so team awake skills add nothing here.
		return iAtk;
	}
	
	// 眩晕
	public void CheckStopEleMoveBossBuff(ref int iAtk, ref int iSubAtk, ref int iSubAtk2nd)
	{
		// Zeroes all three attacks when this member carries any stop buff listed for its element.
		// Buff 349 stops every element, 348 all but Dark, 347 Wood, Water and Fire, 346 Wood and
		// Water, 344 Water and Fire, 345 Bright and Dark, and each element also has its own buff
		// from 309 to 313. Members of any other element are never stopped here.
		switch( this.mElement )
		{
			case ePuzzleElement.Wood:
				if( PuzzleSkill.IsHaveBuffEff(this, 311) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 346) == true	||			// 全属性沉默
					PuzzleSkill.IsHaveBuffEff(this, 347) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 348) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 349) == true
					
					)
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleElement.Water:
				if( PuzzleSkill.IsHaveBuffEff(this, 310) == true ||
					PuzzleSkill.IsHaveBuffEff(this, 344) == true ||			// 光属性沉默
					PuzzleSkill.IsHaveBuffEff(this, 346) == true	||			// 全属性沉默
					PuzzleSkill.IsHaveBuffEff(this, 347) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 348) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 349) == true
					)
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleElement.Fire:
				if( PuzzleSkill.IsHaveBuffEff(this, 309) == true ||
					PuzzleSkill.IsHaveBuffEff(this, 344) == true ||			// 光属性沉默
					PuzzleSkill.IsHaveBuffEff(this, 347) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 348) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 349) == true
				   )
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleElement.Bright:
				if( PuzzleSkill.IsHaveBuffEff(this, 312) == true ||
					PuzzleSkill.IsHaveBuffEff(this, 345) == true ||			// 暗属性沉默
					PuzzleSkill.IsHaveBuffEff(this, 348) == true	||
					PuzzleSkill.IsHaveBuffEff(this, 349) == true
					)
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleElement.Dark:
				if( PuzzleSkill.IsHaveBuffEff(this, 313) == true ||
					PuzzleSkill.IsHaveBuffEff(this, 345) == true ||		
					PuzzleSkill.IsHaveBuffEff(this, 349) == true
					)
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
		}
	}
	
	// 沉默
	public void CheckStopKindMoveBossBuff(ref int iAtk, ref int iSubAtk, ref int iSubAtk2nd)
	{
		// One buff per kind, from 330 to 336, zeroes all three attacks for members of that kind;
		// kinds not listed are never stopped here.
		switch( this.mKind )
		{
			case ePuzzleNpcKind.Average:
				if( PuzzleSkill.IsHaveBuffEff(this, 331) == true )
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleNpcKind.Support:
				if( PuzzleSkill.IsHaveBuffEff(this, 334) == true )
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleNpcKind.Attack:
				if( PuzzleSkill.IsHaveBuffEff(this, 332) == true )
				{
					iAtk = 0;	
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleNpcKind.Defence:
				if( PuzzleSkill.IsHaveBuffEff(this, 333) == true )
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleNpcKind.Spirit:
				if( PuzzleSkill.IsHaveBuffEff(this, 330) == true )
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleNpcKind.Evolution:
				if( PuzzleSkill.IsHaveBuffEff(this, 335) == true )
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
			
			case ePuzzleNpcKind.Strong:
				if( PuzzleSkill.IsHaveBuffEff(this, 336) == true )
				{
					iAtk = 0;
					iSubAtk = 0;
					iSubAtk2nd = 0;
				}
				break;
		}
	}
	
	/// <summary>
	/// Decides in PvE whether a main-channel hit on this enemy goes through. Outside PvE, or when
	/// the enemy has none of the buffs 301, 302 and 303, it returns true. Otherwise it returns
	/// false when the enemy's mBuff holds a nonzero flag at any of the four indexes listed for its
	/// element, or at index 194.
	/// </summary>
	public bool CheckEleAtkBossBuff(PuzzleHum iBoss, int iPetAtk)
	{
		bool aFlaw		= true;

		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			return true;
		
		if( PuzzleSkill.IsHaveBuffEff(iBoss, 301) == false && PuzzleSkill.IsHaveBuffEff(iBoss, 302) == false && PuzzleSkill.IsHaveBuffEff(iBoss, 303) == false )
			return true;
		
		switch( iBoss.mElement )
		{
			case ePuzzleElement.Wood:
				if( iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;


			case ePuzzleElement.Fire:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;


			case ePuzzleElement.Water:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;
				
			case ePuzzleElement.Dark:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;
				
			case ePuzzleElement.Bright:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ) 	// 免疫光
				{
					return false;
				}
				break;
		}
		
		switch( iBoss.mElement )
		{
			case ePuzzleElement.Wood:
				if( iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, iPetAtk);
					return false;
				}
				break;


			case ePuzzleElement.Fire:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, iPetAtk);
					return false;
				}
				break;


			case ePuzzleElement.Water:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, iPetAtk);
					return false;
				}
				break;
				
			case ePuzzleElement.Dark:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, iPetAtk);
					return false;
				}
				break;
				
			case ePuzzleElement.Bright:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ) 	// 免疫光
				{
					iBoss.SkillHeal(true, iPetAtk);
					return false;
				}
				break;
		}
		
		if( iBoss.mBuff[194] != 0 )
		{
			return false;
		}
		
		return aFlaw;
	}
	
	/// <summary>
	/// Sub-weapon counterpart, keyed on the enemy's sub element. It has no 301 to 303 gate and no
	/// index-194 check, so in PvE any nonzero flag among the four listed for that sub element
	/// refuses the hit.
	/// </summary>
	public bool CheckSubEleAtkBossBuff(PuzzleHum iBoss, int PetSubAtk)
	{
		bool aFlaw		= true;

		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			return true;
		
		
		switch( iBoss.mSubElement )
		{
			case ePuzzleElement.Wood:
				if( iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;


			case ePuzzleElement.Fire:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;


			case ePuzzleElement.Water:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;
				
			case ePuzzleElement.Dark:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					return false;
				}
				break;
				
			case ePuzzleElement.Bright:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ) 	// 免疫光
				{
					return false;
				}
				break;
		}
		
		switch( iBoss.mSubElement )
		{
			case ePuzzleElement.Wood:
				if( iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, PetSubAtk);
					return false;
				}
				break;


			case ePuzzleElement.Fire:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, PetSubAtk);
					return false;
				}
				break;


			case ePuzzleElement.Water:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[198] != 0 ||	// 免疫光
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, PetSubAtk);
					return false;
				}
				break;
				
			case ePuzzleElement.Dark:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[199] != 0 ) 	// 免疫暗
				{
					iBoss.SkillHeal(true, PetSubAtk);
					return false;
				}
				break;
				
			case ePuzzleElement.Bright:
				if( iBoss.mBuff[195] != 0 ||	// 免疫木
					 iBoss.mBuff[197] != 0 ||	// 免疫火
					 iBoss.mBuff[196] != 0 ||	// 免疫水
					 iBoss.mBuff[198] != 0 ) 	// 免疫光
				{
					iBoss.SkillHeal(true, PetSubAtk);
					return false;
				}
				break;
		}
		
		return aFlaw;
	}

	
	/// <summary>
	/// World position with z lowered by 0.1.
	/// </summary>
	public override UnityEngine.Vector3 mPosition ()
	{
		return this.gameObject.transform.position + new Vector3(0, 0, -0.1f);
	}
	
	/// <summary>
	/// Slot position by index: x is -256 plus 106 per index, and y is -75 in SLG PvE or 115
	/// otherwise. Index 2 gives x -44.
	/// </summary>
	public virtual Vector3 GetOrigPos()
	{
		if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
		{
			return new Vector3(-256.0f, -75.0f, 0.0f) + new Vector3(106.0f, 0.0f, 0.0f) * mIndex;
		}
		else
		{
			return new Vector3(-256.0f, 115.0f, 0.0f) + new Vector3(106.0f, 0.0f, 0.0f) * mIndex;
		}
	}
	
	public void UpdatePos()
	{
		// Snaps to the slot position at once; MoveCorrectPos is the animated form.
		this.transform.localPosition = GetOrigPos();
	}
	
	/// <summary>
	/// Slides to the slot position over aTime, or returns at once if the button is already there.
	/// </summary>
	public IEnumerator MoveCorrectPos( float aTime )
	{
		Vector3 aDestPos	= this.GetOrigPos();
		if( aDestPos == this.transform.localPosition )
			yield break;
		foreach( Vector3 aPos in FunMono.Line(this.transform.localPosition, aDestPos, aTime) )
		{
			this.transform.localPosition = aPos;
			yield return true;
		}
	}
	
	/// <summary>
	/// Plays an animation on the 3D model and waits for it, only in PvE with 3D models. The first
	/// call places the model for its team slot (0 to 5), 90 units higher in SLG, and equips the
	/// stored weapon; a team index of -1 skips the placement but still clears the first-call flag.
	/// </summary>
	public IEnumerator JPSetModelAnim( eSangoAnim iAnim )
	{
		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			yield break;
		
		if( PuzzleConst.Is3DFightNPC == false )
			yield break;
		
		// 判断 阵型类型 
		if( this.mJPPetModelFirst == true )
		{
			if( mJPTeamIndex > -1 && mJPTeamIndex < 6 )
			{
				this.mJPPetModel.transform.localPosition 		= PuzzleConst.JPPetPos[mJPTeamIndex];
				this.mJPPetModel.transform.localEulerAngles 	= PuzzleConst.JPPetRot[mJPTeamIndex];
				
				this.mJPPetModel.GetComponent<BoxCollider>().center = PuzzleConst.JPPetBoxPos[mJPTeamIndex];
				Vector3 aPos = this.mJPPetModel.transform.localPosition;
				if( DefineCenter.sSLGGame == true && MMapChanSys.Self.mMode == ePuzzleMode.PvE )
				{
					this.mJPPetModel.transform.localPosition = new Vector3(aPos.x, aPos.y + 90.0f, aPos.z);
				}
			}
			
			this.mJPPetModelFirst = false;
			
			if( mJPWeaponID != 0 )
			{
				// The weapon is equipped only on the first call, before the animation, and only
				// when SetNPCID stored a nonzero ID.
				yield return StartCoroutine(mJPPetModel.SetWeapon((ushort)mJPWeaponID, PuzzleConst.IsWeaponLight));
			}
		}
		
		yield return StartCoroutine(this.mJPPetModel.PlayAnim(iAnim));
	}

	public void JPSetSkillParticle( bool iCanUse )
	{
		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			return;
		
		if( PuzzleConst.Is3DFightNPC == false )
			return;
		
		if( iCanUse == true )
		{
			// Each call instantiates a new particle under the model at height 180; hiding only
			// deactivates the current one.
			GameObject aPar = Resources.Load("Puzzle/charge 01") as GameObject;
			aPar.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
			this.mJPSkillParticle = Instantiate(aPar) as GameObject;
			this.mJPSkillParticle.transform.parent		= this.mJPPetModel.transform;
			this.mJPSkillParticle.transform.localScale	= new Vector3(0.1f, 0.1f, 0.1f);
			this.mJPSkillParticle.transform.localPosition	= new Vector3(0.0f, 180.0f, 10.0f);
			
			if( this.mJPSkillParticle != null )
			{
				this.mJPSkillParticle.SetActive(true);
			}
		}
		else
		{
			if( this.mJPSkillParticle != null )
			{
				this.mJPSkillParticle.SetActive(false);
			}
		}
	}
	
	// 显示武器光
	private void SetWeaponLight( bool iVisible )
	{
	}

	/// <summary>
	/// Shows the cooldown as one or two digit sprites. Each digit d uses ComboNum_ followed by d +
	/// 1 padded to four characters: 23 shows ComboNum_0003 and ComboNum_0004, and a 9 digit gives
	/// ComboNum_0010. Zero hides both sprites; below 10 only the right sprite shows, moved to x -5.
	/// </summary>
	private void SetNowCDStr(byte iCD)
	{
		if( DefineCenter.sSLGGame == false )
			return;
		
		if( MMapChanSys.Self.mMode != ePuzzleMode.PvE )
			return;
		
		if( iCD == 0 )
		{
			this.mNowCDStrL.gameObject.SetActive(false);
			this.mNowCDStrR.gameObject.SetActive(false);
		}
		else if( iCD >= 10 )
		{	
			this.mNowCDStrL.gameObject.SetActive(true);
			this.mNowCDStrR.gameObject.SetActive(true);
			
			this.mNowCDStrL.LocalPostion(new Vector3(-25.0f, 5.0f, -160.0f));
			this.mNowCDStrR.LocalPostion(new Vector3(000.0f, 5.0f, -160.0f));
			
			// Posx holds the tens digit and Posy the ones: 23 gives 2 and 3.
			int Posx = (iCD / 10);
			int Posy = iCD - Posx * 10;
			if(Posx+1 >= 10)
			{
				this.mNowCDStrL.spriteName = "ComboNum_00" + (Posx+1).ToString();
			}else
			{
				this.mNowCDStrL.spriteName = "ComboNum_000" + (Posx+1).ToString();	
			}
			if(Posy+1 >= 10)
			{
				this.mNowCDStrR.spriteName = "ComboNum_00" + (Posy+1).ToString();	
			}else
			{
				this.mNowCDStrR.spriteName = "ComboNum_000" + (Posy+1).ToString();	
			}
		}
		else
		{
			this.mNowCDStrL.gameObject.SetActive(false);
			this.mNowCDStrR.gameObject.SetActive(true);
			
			int Posx = iCD;
			this.mNowCDStrR.LocalPostion(new Vector3(-5.0f, 5.0f, -160.0f));
			if(Posx+1 >= 10)
			{
				this.mNowCDStrR.spriteName = "ComboNum_00" + (Posx+1).ToString();
			}else
			{
				this.mNowCDStrR.spriteName = "ComboNum_000" + (Posx+1).ToString();	
			}
		}
	}
	
	/// <summary>
	/// Portrait sprite found under SoldierFrame_1/Soldier; it stays null until AfterSetNpcIDProcess
	/// runs, and OnGUI, OnDragPress and OnDragDrop do nothing while it is null.
	/// </summary>
	public UISprite mPetPic;
	
	protected UISprite mFramePic;
	
	private UISprite mBackGround;
	
	/// <summary>
	/// True while the skill is ready: FadeBtn sets it and pulses while it holds, DoUseSkill clears
	/// it, and OnPress offers the skill only when it is set.
	/// </summary>
	public bool mSkillAct;										// 技能释放

	protected UILabel mHitBlood;								// 主伤害

	protected UILabel mSubHitBlood;								// 副伤害
	
	protected UILabel mSubHitBlood2nd;							// 副伤害
	
	private PuzzleAtkLight mMainHitLight;						// 主光球

	private PuzzleAtkLight mSubHitLight;						// 副光球
	
	private PuzzleAtkLight mSubHitLight2nd;						// 副光球
	
	/// <summary>
	/// Built only in PvE with 3D models, and null otherwise.
	/// </summary>
	private SangoAvatar mJPPetModel;							// 伙伴模型
	private bool mJPPetModelFirst			= true;				// 伙伴模型第一次
	
	/// <summary>
	/// The latest particle made by JPSetSkillParticle(true); OnGUI checks it so that it does not
	/// make another.
	/// </summary>
	private GameObject mJPSkillParticle;						// 主动技能效果
	
	/// <summary>
	/// Weapon to equip on the model, set by SetNPCID; 0 means none.
	/// </summary>
	private int mJPWeaponID					= 0;
	
	/// <summary>
	/// Team slot used to place the model, 0 to 5; -1 keeps the placement set in Awake.
	/// </summary>
	public int mJPTeamIndex				= -1;
	
	private bool mJPWeaponLightFirst		= true;

	private TextMesh mNowCDStr;									// 当前技能冷却时间

	/// <summary>
	/// Cooldown digit sprites, tens on the left and ones on the right; created only in SLG PvE.
	/// </summary>
	private UISprite mNowCDStrL;
	
	private UISprite mNowCDStrR;
	
	/// <summary>
	/// Static, so one drag is shared by all buttons; null while no drag is in progress.
	/// </summary>
	public static PuzzlePetBtn mDragPet = null;
}
