/*
 * Drives one pet card in the PvP and siege puzzle screen. Awake builds a card bar with a skill
 * slider, a blood slider, an HP text and a heal label, and keeps it hidden until a SetNPCID
 * overload receives a nonzero ID. Press and drop handlers run a drag flow through
 * Puzzle.Self.mSiegePvEState and the static mDragPet, and queue a pet move when one card is
 * dropped on another. Pressing a pet with zero HP starts the revive flow: ShowAskReviveMsg opens a
 * confirm box, DoRevive sends the request, and Revive later restores the pet. The element
 * overrides add awake-skill bonuses in PvP mode and start the hit animations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class PuzzlePvPPet : PuzzlePetBtn {
	#region 靜態變數
	/// <summary>
	/// Shared by every pet card. It is set when a drag starts in Prepare, cleared on release or
	/// drop, and read by UpdateNpcCursor to pick the cursor picture.
	/// </summary>
	public static PuzzlePvPPet mDragPet;
	#endregion

	/// <summary>
	/// Index sent with the revive message and stored as mStoreReviveIdx; moves and layout use
	/// mIndex instead.
	/// </summary>
	public byte mOrigIdx;

	UISlider mSkillCD;
	GameObject mCardBar;

	protected override void Awake() {
		base.Awake();

		var aObj = Resources.Load( "Puzzle/CardBar" ) as GameObject;
		mCardBar = Instantiate( aObj ) as GameObject;
		mCardBar.transform.parent = this.transform;
		mCardBar.transform.localPosition = new Vector3( -9, 4, -50 );
		mCardBar.transform.localScale = new Vector3( 1, 1, 1 );		

		// mBlood, mBloodSprite, mBloodDelta and mNowHpStr are inherited fields, filled here from
		// the prefab's children.
		mSkillCD = mCardBar.FindChild( "PowerBar" ).GetComponent<UISlider>();
		mSkillCD.sliderValue = 0;
	
		mBlood = mCardBar.FindChild( "CardBloodBar" ).GetComponent<UISlider>();
		mBloodSprite = mCardBar.FindChild( "CardBloodBar" ).GetComponentInChildren<UIFilledSprite>();
		mBlood.sliderValue = 0;

		aObj = Resources.Load( "Puzzle/NGUILabel" ) as GameObject;
		GameObject aObj2 = Instantiate( aObj ) as GameObject;
		mBloodDelta = aObj2.GetComponent<UILabel>();
		aObj2.transform.parent = this.transform;
		aObj2.transform.localPosition = new Vector3( -5, -59, -100.5f );
		aObj2.transform.localScale = new Vector3( 30, 40, 1 );
		mBloodDelta.color = new Color( 0, 1, 0, 1 );
		mBloodDelta.gameObject.SetActive( false );

		aObj = Resources.Load( "TextMesh/Text" ) as GameObject;
		aObj2 = Instantiate( aObj ) as GameObject;
		mNowHpStr = aObj2.GetComponent<TextMesh>();
		mNowHpStr.characterSize = 0.05f;
		mNowHpStr.fontSize = 8;
		TDynamicTextManager.Self.AddFont( mNowHpStr );
		mNowHpStr.transform.localScale = new Vector3( 1, 1, 1 );
		// The HP text is a child of the blood bar, so it is hidden along with mCardBar.
		mNowHpStr.transform.parent = mCardBar.FindChild( "CardBloodBar" );
		mNowHpStr.transform.localPosition = new Vector3( 48, 1, -1 );
		mNowHpStr.anchor = TextAnchor.MiddleCenter;
		mNowHpStr.name = "mNowHpStr";
		mNowHpStr.gameObject.SetActive( false );
		mNowHpStr.text = "0";

		// Stays hidden until a SetNPCID overload sees a nonzero ID.
		mCardBar.SetActive( false );

		mShock = false;
	}

	public override IEnumerator SetNPCID( TSaveItem aItem ) {
		// The base load finishes before the bar is shown. The blood refresh is requested only
		// while the object is active in the hierarchy.
		yield return StartCoroutine( base.SetNPCID( aItem ) );
		if( aItem.ID != 0 ) {
			mCardBar.SetActive( true );
			mNowHpStr.gameObject.SetActive( true );
		}
		if( this.gameObject.activeInHierarchy ) {
			mRequestUpdateBlood = true;
		}
	}

	public override IEnumerator SetNPCID( TFMonsterData aItem ) {
		yield return StartCoroutine( base.SetNPCID( aItem ) );
		if( aItem.ID != 0 ) {
			mCardBar.SetActive( true );
			mNowHpStr.gameObject.SetActive( true );
		}
		if( this.gameObject.activeInHierarchy ) {
			mRequestUpdateBlood = true;
		}
	}

	public IEnumerator SetNPCID( TPushFightHum iItem ) {
		( ( PuzzleHum )this ).SetNPCID( iItem );
		yield return StartCoroutine( TSoldierPicManager.Self.SetMonterPic( this.gameObject, ( int )iItem.ID, true, false, 0, mWeapon.ID, mWeapon2nd.ID, iItem.FWP, iItem.EMK, iItem.Mark, iItem.Mark2, 0 ) );
		AfterSetNpcIDProcess();

		if( iItem.ID != 0 ) {
			mCardBar.SetActive( true );
			mNowHpStr.gameObject.SetActive( true );
		}
		if( this.gameObject.activeInHierarchy ) {
			mRequestUpdateBlood = true;
		}
	}

	public int GetReviveCost() {
		int aCost;

		// Indexed by mPvPReviveCnt: count 0 costs 1000 and count 3 costs 10. ShowAskReviveMsg
		// stops before any count above 9.
		ushort[] aCostTable = new ushort[] { 1000, 2000, 3000, 10, 20, 20, 40, 40, 80, 120 };
		if( Puzzle.Self.mPvPReviveCnt < 3 ) {
			aCost = aCostTable[ ( int )Puzzle.Self.mPvPReviveCnt ];
		}
		else {
			aCost = aCostTable[ ( int )Puzzle.Self.mPvPReviveCnt ];
		}

		return aCost;
	}

	public void ShowAskReviveMsg() {
		string aStr;

		// aNeedVIP gives the minimum VIP level for each revive count; aMaxTime gives the revive
		// allowance for each VIP level.
		byte[] aNeedVIP = new byte[] { 0, 0, 0, 2, 5, 5, 6, 6, 7, 7 };
		byte[] aMaxTime = new byte[] { 3, 3, 4, 4, 4, 6, 8, 10, 10, 10, 10 };

		if( Puzzle.Self.mPvPReviveCnt > 9 ) {
			aStr = TUITextManager.Self.GetUIText( 200352 );
			MInfoBox.Self.ShowMessage( aStr, string.Empty );
			return;
		}

		int aVIP = aNeedVIP[ ( int )Puzzle.Self.mPvPReviveCnt ];

		if( GManData.mPlayer.KeepData.VIP < aVIP ) {
			aStr = TUITextManager.Self.GetUIText( 200352 );
			MInfoBox.Self.ShowMessage( aStr, string.Empty );
			return;
		}

		// Remaining revives are the player's VIP allowance minus the revives used. For example,
		// VIP 5 has an allowance of 6, so with 3 used, 3 remain.
		int aLeftTime = (int )( aMaxTime[ GManData.mPlayer.KeepData.VIP ] - Puzzle.Self.mPvPReviveCnt );
		// The first three revives use text 200118 and later ones use 200119. Both are formatted
		// with the remaining count and the cost.
		if( Puzzle.Self.mPvPReviveCnt > 2 ) {
			aStr = string.Format( TUITextManager.Self.GetUIText( 200119 ), aLeftTime, GetReviveCost() );
		}
		else {
			aStr = string.Format( TUITextManager.Self.GetUIText( 200118 ), aLeftTime, GetReviveCost() );
		}

		MInfoBox.Self.ShowBox( aStr, string.Empty, TUITextManager.Self.GetUIText( 200014 ), this.DoRevive );
	}

	public void DoRevive() {
		// Index and cost are kept on Puzzle for later use after the message is sent. This method
		// does not call Revive.
		Puzzle.Self.mStoreReviveIdx = mOrigIdx;
		Puzzle.Self.mStoreReviveCost = GetReviveCost();
		GMsgStore.Send_Revive_Msg( mOrigIdx );
	}

	public IEnumerator Revive() {
		( Puzzle.Self.mClearP[ 5 ] ).gameObject.transform.position = this.transform.position;
		Puzzle.Self.mClearP[ 5 ].Emit();

		mIsDied = false;
		mHp = mMaxHp;
		mRequestUpdateBlood = true;

		foreach( Color aColor in FunMono.Line( new Color( 1, 1, 1, 0.5f ), new Color( 1, 1, 1, 1f ), 0.3f ) ) {
			mPetPic.color = aColor;
			mFramePic.color = aColor;
			yield return null;
		}
	}

	/// <summary>
	/// 顯示角色屬性資料
	/// </summary>
	public override void OnPress( GameObject go, bool aPress ) {
		// In Prepare or DragPet, pressing a dead pet asks about revival. Pressing a live pet in
		// Prepare starts a drag, and releasing during a drag cancels it. In other states a hint
		// opens on press, unless a skill is active.
		switch( Puzzle.Self.mSiegePvEState ) {
		case Puzzle.eSiegePvEState.Prepare:
		case Puzzle.eSiegePvEState.DragPet:
			if( aPress && mHp == 0 ) {
				ShowAskReviveMsg();
			}
			else if( aPress ) {
				if( Puzzle.Self.mSiegePvEState != Puzzle.eSiegePvEState.Prepare ) {
					return;
				}

				mDragPet = this;
				Puzzle.Self.mSiegePvEState = Puzzle.eSiegePvEState.DragPet;

				UpdateNpcCursor();
			}
			else {
				if( Puzzle.Self.mSiegePvEState != Puzzle.eSiegePvEState.DragPet ) {
					return;
				}

				mDragPet = null;

				UpdateNpcCursor();

				Puzzle.Self.mSiegePvEState = Puzzle.eSiegePvEState.Prepare;
			}
			break;

		default:
			if( !mSkillAct ) {
				if( aPress ) {
					// The hint opens only when the info box is not already showing.
					if( !MInfoBox.Self.gameObject.active ) {
						ShowHint();
					}
				}
				else {
					MInfoBox.Self.CloseInfoBox();
				}
			}
			break;
		}
	}
	public override void OnDrop( GameObject go, GameObject go2 ) {
		if( Puzzle.Self.mSiegePvEState != Puzzle.eSiegePvEState.DragPet ) {
			return;
		}

		// A move needs a different dragged pet. It is refused between index 0 and a pet with zero
		// HP, in either direction.
		if( mDragPet != null && mDragPet != this ) {
			if( !( mIndex == 0 && mDragPet.mHp == 0 ) ) {
				if( !( mDragPet.mIndex == 0 && mHp == 0 ) ) {
					Puzzle.Self.AddPetMoveData( ( byte )mDragPet.mIndex, ( byte )mIndex );
				}
			}
		}
		
		// The drag ends, the cursor clears and the state returns to Prepare, whether or not a move
		// was queued.
		mDragPet = null;

		UpdateNpcCursor();

		Puzzle.Self.mSiegePvEState = Puzzle.eSiegePvEState.Prepare;
	}

	void UpdateNpcCursor() {
		if( mDragPet == null ) {
			PuzzleNpcCursor.Clear();
		}
		else {
			StartCoroutine( PuzzleNpcCursor.Set( mDragPet.mNpcID ) );
		}
	}

	public override void StageInit() {
		// The skill countdown restarts from mEachSkillRound before the base init runs.
		mSkillRound = mEachSkillRound;
		base.StageInit();
	}

	public override void RoundInit() {
		base.RoundInit();
		mShock = false;
		UpdateSkillCD();
	}

	/// <summary>
	/// Has no body and does not call the base, so nothing runs at round end.
	/// </summary>
	public override void RoundFinish() {
	}

	public override bool AddMainEle( ePuzzleElement iEle ) {
		// Attack is read before base.AddMainEle. In PvP, single and team awake bonuses are added
		// in that order. With no sub weapon (mSubAtk 0) the hit plays through PlayJumpHit,
		// otherwise through MainJumpHit.
		int aEleAtk = mAtk;
		
		bool aRet = base.AddMainEle( iEle );

		mHitBlood.gameObject.transform.localScale = PuzzleConst.HitNumScale;
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvP ) {
			aEleAtk = GetOneAwakeSkillAddAtk( aEleAtk, mElement, false );
			aEleAtk = GetTeamAwakeSkillAddAtk( aEleAtk, mElement, false );
		}

		if( aRet ) {
			if( mSubAtk == 0 ) {
				StartCoroutine( PlayJumpHit( PuzzleHum.GetPvPAtk( aEleAtk, mAddMainEle ) ) );
			}
			else {
				StartCoroutine( MainJumpHit( PuzzleHum.GetPvPAtk( aEleAtk, mAddMainEle ) ) );
			}
		}

		return aRet;
	}
	
	public override bool AddSubEle( ePuzzleElement iEle ) {
		// A pet with no sub-weapon attack ignores the element and returns false without calling
		// the base.
		if( mSubAtk == 0 ) {
			return false;
		}

		bool aRet = base.AddSubEle( iEle );

		int aEleAtk = mSubAtk;
		mSubHitBlood.gameObject.transform.localScale = PuzzleConst.HitScale;
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvP ) {
			aEleAtk = GetOneAwakeSkillAddAtk( aEleAtk, mElement, false );
			aEleAtk = GetTeamAwakeSkillAddAtk( aEleAtk, mElement, false );
		}

		if( aRet ) {
			StartCoroutine( SubJumpHit( PuzzleHum.GetPvPAtk( aEleAtk, mAddSubEle ) ) );
		}

		return aRet;
	}

	public override bool AddSubEle2nd( ePuzzleElement iEle ) {
		if( mSubAtk2nd == 0 ) {
			return false;
		}

		bool aRet = base.AddSubEle2nd( iEle );

		int aEleAtk = mSubAtk2nd;
		mSubHitBlood2nd.gameObject.transform.localScale = PuzzleConst.HitScale;
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvP ) {
			aEleAtk = GetOneAwakeSkillAddAtk( aEleAtk, mElement, false );
			aEleAtk = GetTeamAwakeSkillAddAtk( aEleAtk, mElement, false );
		}

		if( aRet ) {
			// The second sub weapon uses GetPvPSubWeponAtk instead of GetPvPAtk.
			StartCoroutine( SubJumpHit2nd( PuzzleHum.GetPvPSubWeponAtk( aEleAtk, mAddSubEle2nd ) ) );
		}

		return aRet;
	}

	public IEnumerator PlayHeal( int aHeal ) {
		StartCoroutine( SetBloodDeltaText( aHeal ) );
		mRequestUpdateBlood = true;
		// The delta text runs on its own. Callers that yield on PlayHeal wait mBloodMoveTime for
		// the bar to move.
		yield return new WaitForSeconds( Puzzle.mBloodMoveTime );
	}

	public override IEnumerator GoDie() {
		// Waits 1 s, then fades to half alpha, the reverse of Revive.
		yield return new WaitForSeconds( 1f );
		foreach( Color aColor in FunMono.Line( new Color( 1, 1, 1, 1f ), new Color( 1, 1, 1, 0.5f ), 0.3f ) ) {
			mPetPic.color = aColor;
			mFramePic.color = aColor;
			yield return null;
		}
	}

	public void DoShock() {
		// mShock blocks a second shake loop. RoundInit clears it, which ends the loop and restores
		// the saved position.
		if( !mShock ) {
			StartCoroutine( DoShockAnim() );
		}
	}

	IEnumerator DoShockAnim() {
		Vector3 aPos;

		mShock = true;
		aPos = this.transform.localPosition;
		while( mShock ) {
			yield return new WaitForSeconds( 0.02f );
			// Every 0.02 s the pet is offset by up to 5 units on x and y around the saved
			// position.
			this.transform.localPosition = aPos + new Vector3( UnityEngine.Random.Range( -5f, 5f ), UnityEngine.Random.Range( -5, 5f ), 0 );
		}
		this.transform.localPosition = aPos;
	}

	public override IEnumerator UsePvPSkill() {
		if( mNpcID == 0 ) {
			yield break;
		}

		mSkillAct = false;

		StartCoroutine( MoveBtnOrig() );
		yield return StartCoroutine( base.UsePvPSkill() );
		UpdateSkillCD();
	}

	public void UpdateSkillCD() {
		// With no skill rounds the bar stays at zero. When one round remains (mSkillRound 1), the
		// button fades and moves up.
		if( mEachSkillRound == 0 ) {
			mSkillCD.sliderValue = 0;
			return;
		}

		if( mSkillRound - 1 == 0 ) {
			StartCoroutine( FadeBtn() );
			StartCoroutine( MoveBtnUp() );
		}
	}

	public override Vector3 GetOrigPos() {
		// Five columns 125 apart, with rows 130 lower, starting at (-257, 115). For example,
		// mIndex 7 is column 2, row 1, giving (-7, -15, -70).
		return new Vector3 ( -257, 115, -70 ) + new Vector3( 125, 0, 0 ) * ( mIndex % 5 ) + new Vector3( 0, -130, 0 ) * Mathf.FloorToInt( mIndex / 5.0f );
	}
}
