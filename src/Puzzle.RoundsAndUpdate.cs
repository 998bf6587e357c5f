/*
 * Runs the puzzle battle's round-level logic on the shared Puzzle singleton: Update sends each
 * frame to the state machine for the current mode, and the coroutines here set the PvP or siege
 * state fields around the ending animations. PlayPassiveSkill runs the after-combo passive heal
 * and area attacks, then DoUpBtnRound applies per-round enemy buff damage and element changes, all
 * through the pet buttons' mAtkData, mEnemy and mEmenyHit arrays. StoreRevive spends gold or
 * diamonds to revive a pet picked by mStoreReviveIdx. OnGUI draws debug controls only when
 * DefineCenter.sDebugMode is set.
 */
using UnityEngine;
using System.Collections;

public partial class Puzzle : MonoBehaviour {
	/// <summary>
	/// Maps a pet's mOrigIdx to a slot code: its index in mPetBtn, or its index in mHelpPetBtn plus
	/// 5, or -1 if neither array has it. StoreRevive decodes values below 5 as mPetBtn and
	/// subtracts 5 otherwise, so a match in mHelpPetBtn[1] returns 6 and is revived through
	/// mHelpPetBtn[1].
	/// </summary>
	private int FindOrigIdx( int iOrigIdx )
	{
		for ( int i = 0 ; i < mPetBtn.Length ; ++i )
		{
			if ( ((PuzzlePvPPet)mPetBtn[i]).mOrigIdx == iOrigIdx )
			{
				return i;
			}
		}
		for ( int i = 0 ; i < mHelpPetBtn.Length ; ++i )
		{
			if ( ((PuzzlePvPPet)mHelpPetBtn[i]).mOrigIdx == iOrigIdx )
			{
				return i + 5;
			}
		}
		return -1;
	}
	//
	public void StoreRevive()
	{
		int idx = FindOrigIdx(mStoreReviveIdx);
		if ( -1 == idx )
		{
			Debug.Log("Revive OrigIdx Error");
			return;
		}
		// The first three revives of a battle (counter 0, 1, 2) cost gold; from the fourth on,
		// diamonds are charged and the balance is set to 0 when it does not exceed the cost, e.g.
		// cost 50 with 50 or 30 diamonds leaves 0, since subtracting from the uint could wrap.
		if ( 3 > mPvPReviveCnt  )
		{
			//使用金幣扣除
			GManData.mPlayer.Money -= Puzzle.Self.mStoreReviveCost;
		}
		else
		{
			//使用鑽石扣除
			if( Puzzle.Self.mStoreReviveCost < GManData.mPlayer.KeepData.Diamond)
			{
				GManData.mPlayer.KeepData.Diamond -= (uint)Puzzle.Self.mStoreReviveCost;
			}
			else
			{
				GManData.mPlayer.KeepData.Diamond = 0;
			}
		}
		if ( 5 > idx )
		{
			StartCoroutine(((PuzzlePvPPet)mPetBtn[idx]).Revive()); //熱血、愛心、友情、江湖
		}
		else
		{
			StartCoroutine(((PuzzlePvPPet)mHelpPetBtn[idx - 5]).Revive()); //朋友
		}
		// The count goes up only after a successful lookup, so a failed revive never moves later
		// revives from gold to diamonds.
		mPvPReviveCnt++;
		// Unless some pet has mOrigIdx 255, a repeated call without a new selection finds no slot
		// and returns before charging.
		mStoreReviveIdx = 255;
		
	}
	
	/// <summary>
	/// Clears the mode's state to none while the defeat animation plays, and sets Quit only after
	/// the game-over panel has been opened, freed and unused assets unloaded. Modes other than
	/// SiegePvE, PvP and Boss keep their state.
	/// </summary>
	public IEnumerator DoPvPShowDead()
	{
		switch( MMapChanSys.Self.mMode )
		{
		case ePuzzleMode.SiegePvE:	mSiegePvEState = eSiegePvEState.none;	break;
		case ePuzzleMode.PvP:
		case ePuzzleMode.Boss:	mPvPState = ePvPState.none;	break;
		}
		// The two leader animations are started without waiting, so they run alongside the
		// game-over panel.
		StartCoroutine(mPvPUpLeader.PlayAnim(eSangoAnim.Cheer));
		StartCoroutine(mPvPBtnLeader.PlayAnim(eSangoAnim.Die));
		
		yield return StartCoroutine(MGameOverAnim.Init());
		yield return StartCoroutine(MGameOverAnim.Free());
		yield return Resources.UnloadUnusedAssets();
		
		switch( MMapChanSys.Self.mMode )
		{
		case ePuzzleMode.SiegePvE:	mSiegePvEState = eSiegePvEState.Quit;	break;
		case ePuzzleMode.PvP:	
		case ePuzzleMode.Boss:	mPvPState = ePvPState.Quit;	break;
		}
	}
	/// <summary>
	/// Same flow as DoPvPShowDead for a win: ShowEnding while the clear panel runs, then Complete.
	/// SiegePvE skips the leader animations because only PvP and Boss flip the cheer and die roles.
	/// </summary>
	public IEnumerator DoPvPShowVictory()
	{
		switch( MMapChanSys.Self.mMode )
		{
		case ePuzzleMode.SiegePvE:	mSiegePvEState = eSiegePvEState.ShowEnding;	break;
		case ePuzzleMode.PvP:	
		case ePuzzleMode.Boss:	mPvPState = ePvPState.ShowEnding;	break;
		}
		
		if ( MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss )
		{
			StartCoroutine(mPvPBtnLeader.PlayAnim(eSangoAnim.Cheer));
			StartCoroutine(mPvPUpLeader.PlayAnim(eSangoAnim.Die));
		}
		
		yield return StartCoroutine(MClearMission.Init());
		yield return StartCoroutine(MClearMission.Free());
		yield return Resources.UnloadUnusedAssets();
		
		switch( MMapChanSys.Self.mMode )
		{
		case ePuzzleMode.SiegePvE:	mSiegePvEState = eSiegePvEState.Complete;	break;
		case ePuzzleMode.PvP:	
		case ePuzzleMode.Boss:	mPvPState = ePvPState.Complete;	break;
		}
	}

	/// <summary>
	/// The "SetSize" block shows whenever mSetSizeGUIOn is set; the rest needs mDebugGUI as well.
	/// </summary>
	private void OnGUI() {
		if( !DefineCenter.sDebugMode )
		return;

		if( mSetSizeGUIOn ){
			GUI.Label( new Rect( 220, 10, 50, 30 ), "ID: " );
			mIDStr = GUI.TextField(new Rect(270,10,50,30), mIDStr );
			GUI.Label( new Rect( 220, 40, 50, 30 ), "Scale: " );
			mScaleStr = GUI.TextField(new Rect(270,40,50,30), mScaleStr );
			GUI.Label( new Rect( 220, 70, 50, 30 ), "Star: " );
			mRankStr = GUI.TextField(new Rect(270,70,50,30), mRankStr );
			GUI.Label( new Rect( 320, 10, 50, 30 ), "Refer: " );
			mReferStr = GUI.TextField(new Rect(370,10,50,30), mReferStr );
			GUI.Label( new Rect( 320, 40, 50, 30 ), "Anim: " );
			mAnimStr = GUI.TextField(new Rect(370,40,50,30), mAnimStr );
			if( GUI.Button( new Rect(220,110,70,30),"SetSize" )){
				MGameSys.DoStartCoroutine( UpdateSize() );
				// Pressing SetSize also hides the other debug controls from the next frame on.
				mDebugGUI = false;
			}
		}
		
		if( !mDebugGUI )
		return;
		
		mFixTime = GUI.TextField(new Rect(100, 150, 50 , 50 ), mFixTime );
		mMaximumDeltaTime = GUI.TextField(new Rect(150,150,50,50), mMaximumDeltaTime );
		// The button label shows the current engine timing values; only pressing it applies the
		// two text fields, parsed with ToFloat.
		if(GUI.Button( new Rect( 200, 150, 200, 50 ), "fixed:" + Time.fixedDeltaTime + ",maximum:" + Time.maximumDeltaTime )){
			Time.fixedDeltaTime = mFixTime.ToFloat();
			Time.maximumDeltaTime = mMaximumDeltaTime.ToFloat();
		}
		//PvE
		if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
		{
			if( GUI.Button( new Rect( 160, 10, 50, 30 ), "All Kill" )){
				for ( int i = 0 ; i < PuzzleConst.MaxEmeny ; ++i )
				{
					mEnemy[i].mHp = 0;
				}
			}
			if( GUI.Button( new Rect( 160, 40, 50, 30 ), "Finish" )){
				mSiegePvEState = eSiegePvEState.Complete;
			}
		}
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvE ) 
		{
			if( GUI.Button( new Rect( 100, 10, 50, 30 ), "" + mPuzzleSpeed )){
				if( mPuzzleSpeed == ePuzzleSpeed.Fast )
				{
					mPuzzleSpeed = ePuzzleSpeed.Normal;
				} else {
					mPuzzleSpeed = ePuzzleSpeed.Fast;
				}
			}
			
			if( GUI.Button( new Rect( 100, 40, 50, 30 ), "AutoTest:" + mIsPvEAutoPlay )){
				mIsPvEAutoPlay = !mIsPvEAutoPlay;
			}
			if( GUI.Button( new Rect( 160, 10, 50, 30 ), "All Kill" )){
				// Returning here ends OnGUI for this frame, so the weather, friend, CD and skill
				// controls below are not drawn while the board is not waiting for a drag.
				if ( mState != eState.WaitDrag )
				{
					return;
				}
				for ( int i = 0 ; i < PuzzleConst.MaxEmeny ; ++i )
				{
					mEnemy[i].mHp = 0;
				}
				// Zeroing every enemy's HP and then running DoAtk lets the normal attack flow find
				// the stage cleared.
				StartCoroutine(DoAtk());
			}

			if( GUI.Button( new Rect( 160, 40, 50, 30 ), "Stage Finish" )){
				mState = eState.Prize;
			}
		}
		
		
		
		if( GUI.Button( new Rect( 160, 70, 50, 30 ), "weather" )){
			if ( TCameraColorMgr.Self.GetCameraColorUI() )
			{
				TCameraColorMgr.Self.SwitchGUI();
			}
			if ( TParticleMgr.Self.GetParticleUI() )
			{
				TParticleMgr.Self.SwitchGUI();
			}
		}
		if( GUI.Button( new Rect( 420, 70, 50, 30 ), "AddFriendsNum" )){
			// Convert.ToInt32 throws on a non-numeric entry; the count is then stored as a byte.
			int aNum = System.Convert.ToInt32( mFreinds );
			GManData.mPlayer.NowFNum = (byte)aNum;
		}
		mFreinds = GUI.TextField(new Rect(370,70,50,30), mFreinds );
		if( GUI.Button( new Rect( 420, 100, 50, 30 ), "CD" )){
			// The two-digit entry packs both values: the tens digit picks the pet button and the
			// ones digit is the skill round, so "23" sets mPetBtn[2].mSkillRound to 3.
			byte aCD = (byte)System.Convert.ToInt32( mCD );
			Puzzle.Self.mPetBtn[aCD/10].mSkillRound = (byte)(aCD % 10);
		}
		mCD = GUI.TextField(new Rect(370,100,50,30), mCD );
		if( GUI.Button( new Rect( 50, 120, 50, 30 ), "技能編號" )){
			mSkillEffID = System.Convert.ToInt32( mSkillEff );
		}
		mSkillEff = GUI.TextField(new Rect(0,120,50, 30 ), mSkillEff );
		if( GUI.Button( new Rect( 50, 150, 50, 30 ), "技能效果" )){
			mSkillModID = System.Convert.ToInt32( mSkillMod );
            // The entry is read in tenths, so typing 15 gives 1.5.
            mSkillModID /= 10f;
		}
		mSkillMod = GUI.TextField(new Rect(0,150,50, 30 ), mSkillMod );
		
	}
	/// <summary>
	/// Debug preview of enemy sizes: enemy 0 uses the typed ID at the typed star rank, enemy 1 the
	/// same ID at level entry 7, and enemy 2 the reference ID at entry 0, placed beside enemy 0.
	/// Each enemy reloads its avatar only when its NPC ID differs, so pressing SetSize again just
	/// rescales.
	/// </summary>
	private IEnumerator UpdateSize()
	{
		int aRank = System.Convert.ToInt32( mRankStr );
		TSaveItem aItem = new TSaveItem(true);
		aItem.ID = System.Convert.ToUInt16( mIDStr ); //淚目魚頭人索引值
		aItem.Lv = 1;
		float aScale = 1.0f;
		//mEnemy[0]
		if( mEnemy[0].mNpcID != aItem.ID ){
			yield return MGameSys.DoStartCoroutine( mEnemy[0].SetNPCID( aItem ) );
		}
		// Body types other than these five keep a factor of 1.0. Star rank is one-based, so rank 3
		// reads entry 2; with an MB body and scale "1.2" the result is NPCLevelInfo[2].MScale
		// times 1.2 times the avatar's original scale.
		switch( mEnemy[0].mAvatar.mBodyType ){
		case "LB":
		case "LG":
			aScale = PuzzleConst.NPCLevelInfo[aRank-1].LSacle;
			break;
		case "MB":
		case "MG":
		case "SC":
			aScale = PuzzleConst.NPCLevelInfo[aRank-1].MScale;
			break;
		}
		Vector3 aOrigScale = mEnemy[0].mAvatar.mAvatar.mOrigScale;
		aScale *= System.Convert.ToSingle( mScaleStr );
		mEnemy[0].mAvatar.oRole.transform.localScale = aScale * aOrigScale;
		//mEnemy[1]
		aScale = 1.0f;
		if( mEnemy[1].mNpcID != aItem.ID ){
			yield return MGameSys.DoStartCoroutine( mEnemy[1].SetNPCID( aItem ) );
		}
		switch( mEnemy[1].mAvatar.mBodyType ){
		case "LB":
		case "LG":
			aScale = PuzzleConst.NPCLevelInfo[7].LSacle;
			break;
		case "MB":
		case "MG":
		case "SC":
			aScale = PuzzleConst.NPCLevelInfo[7].MScale;
			break;
		}
		aOrigScale = mEnemy[1].mAvatar.mAvatar.mOrigScale;
		aScale *= System.Convert.ToSingle( mScaleStr );
		mEnemy[1].mAvatar.oRole.transform.localScale = aScale * aOrigScale;
		//測試時用的
		mEnemy[1].transform.localPosition = mEnemy[0].transform.localPosition + new Vector3(0.5f,0,0);
		mEnemy[1].transform.LookAt( Self.m3DCamera.transform.position );
		mEnemy[1].Update2DPos();
		//mEnemy[2]
		aScale = 1.0f;
		aItem.ID = System.Convert.ToUInt16( mReferStr ); //乖乖牌
		if( mEnemy[2].mNpcID != aItem.ID ){
			yield return MGameSys.DoStartCoroutine( mEnemy[2].SetNPCID( aItem ) );
		}
		switch( mEnemy[2].mAvatar.mBodyType ){
		case "LB":
		case "LG":
			aScale = PuzzleConst.NPCLevelInfo[0].LSacle;
			break;
		case "MB":
		case "MG":
		case "SC":
			aScale = PuzzleConst.NPCLevelInfo[0].MScale;
			break;
		}
		aOrigScale = mEnemy[2].mAvatar.mAvatar.mOrigScale;
		// The reference enemy is not multiplied by the typed scale, so it stays a fixed yardstick
		// beside the other two.
		mEnemy[2].mAvatar.oRole.transform.localScale = aScale * aOrigScale;
		mEnemy[2].transform.localPosition = mEnemy[0].transform.localPosition + new Vector3(1,0,0);
		mEnemy[2].transform.LookAt( Self.m3DCamera.transform.position );	
		mEnemy[2].Update2DPos();
	}
	/// <summary>
	/// Only PvE starts the drop sequence from here once every enemy is dead.
	/// </summary>
	public void DetermineAllKill()
	{
		if ( ePuzzleMode.PvE == MMapChanSys.Self.mMode 
		  && IsEnemyAllKill() )
		{
			StartCoroutine(DoDrop());
		}		
	}
	public void RoundFinish()
	{
        foreach (PuzzlePetBtn pBtn in mPetBtn)
        {
            pBtn.RoundFinish();
        }
	}
	/// <summary>
	/// Runs the end-of-turn passives in a fixed order: heal, leader area attack, friend area
	/// attack, then the per-round enemy buffs, keeping mState at PassiveSkill until all awaited
	/// attack animations end.
	/// </summary>
	public IEnumerator PlayPassiveSkill()
	{
		mState = eState.PassiveSkill;
		DoPassiveHp();
		yield return StartCoroutine(DoPassiveRoundAtkFormLeader());
		yield return StartCoroutine(DoPassiveRoundAtkFormFriend());
		DoUpBtnRound();	
		mState = eState.RoundFinish;
	}
	public void DoPassiveHp()
	{
		// Passives fire only after a combo of at least 2 or during PvE auto-play; the two attack
		// coroutines check the same condition.
		if (  mCombo > 1 || mPvEAutoPlaying )
		{
			if ( mPvEPlayer[0].mPassive[2] > 0 ) //回合固定回HP
			{
				mPvEPlayer[0].mHp += (int)mPvEPlayer[0].mPassive[2];
				// Healing is capped at the maximum, e.g. 95 of 100 HP plus 10 gives 100.
				mPvEPlayer[0].mHp = Mathf.Min( mPvEPlayer[0].mHp, mPvEPlayer[0].mMaxHp );
				//產生心型特效
				mPvEPlayer[0].mHeartLight.Emit();
				Puzzle.Self.mPvEPlayer[0].mRequestUpdateBlood = true;
				if (mPvEPlayer[0].mLeaderPassive[2])
				{
					// Button 0 is treated as the leader and the last button as the friend,
					// matching the attack coroutines below.
					StartCoroutine(mPetBtn[0].UpBtn(mJumpHitTime));
				}
				if (mPvEPlayer[0].mFriendPassive[2])
				{
					StartCoroutine(mPetBtn[mPetBtn.Length-1].UpBtn(mJumpHitTime));
				}
			}
		}
	}
	/// <summary>
	/// Deals the leader passive value as an attack on every enemy in button 0's list using a fresh
	/// all-target attack record, then waits for the attack animation.
	/// </summary>
	public IEnumerator DoPassiveRoundAtkFormLeader()
	{
		if ( mCombo < 2 && !mPvEAutoPlaying )
		{ 
			yield break;
		}
		if( mPvEPlayer[0].mPassive[113] > 0 )
		{ 
			int aAtk = Mathf.FloorToInt( mPvEPlayer[0].mPassive[113] );
			if ( aAtk > 0 && mPvEAutoPlaying )
			{	
				// Auto-play deals about a third, rounded half up: 10 becomes floor(3.83) = 3 and 8
				// becomes floor(3.17) = 3.
				aAtk = Mathf.FloorToInt(aAtk/3.0f + 0.5f);
			}
			mPetBtn[0].mAtkData = new TAtkData(false);
			mPetBtn[0].mAtkData.AllAtk = true;
			for (int i = 0; i < mPetBtn[0].mEnemy.Length; ++i) {
				mPetBtn[0].AtkHum(aAtk, ePuzzleElement.None, 
					mPetBtn[0].mEnemy[i], ref mPetBtn[0].mAtkData, true, false);
				mPetBtn[0].mEnemy[i].mRequestUpdateBlood = true;
			}
			yield return StartCoroutine(mPetBtn[0].PlayAtkEmeny());
		}
	}
	/// <summary>
	/// Mirror of the leader attack using passive slot 114 and the last pet button.
	/// </summary>
	public IEnumerator DoPassiveRoundAtkFormFriend()
	{
		if ( mCombo < 2 && !mPvEAutoPlaying )
		{ 
			yield break;
		}
		if ( mPvEPlayer[0].mPassive[114] > 0 )
		{ 
			int aAtk = Mathf.FloorToInt( mPvEPlayer[0].mPassive[114] );
			if ( aAtk > 0 && mPvEAutoPlaying )
			{	
				aAtk = Mathf.FloorToInt(aAtk/3.0f + 0.5f);
			}
			mPetBtn[mPetBtn.Length - 1].mAtkData = new TAtkData(false);
			mPetBtn[mPetBtn.Length - 1].mAtkData.AllAtk = true;
			for (int i = 0; i < mPetBtn[mPetBtn.Length - 1].mEnemy.Length; ++i) {
				mPetBtn[mPetBtn.Length - 1].AtkHum(aAtk, ePuzzleElement.None, 
					mPetBtn[mPetBtn.Length - 1].mEnemy[i], 
					ref mPetBtn[mPetBtn.Length - 1].mAtkData, true, false);
				mPetBtn[mPetBtn.Length - 1].mEnemy[i].mRequestUpdateBlood = true;
			}
			yield return StartCoroutine(mPetBtn[mPetBtn.Length - 1].PlayAtkEmeny());
		}
	}
	//中毒扣血
	public void DoPoisonDecHp()
	{
		for ( int i = 0 ; i < Self.mEnemy.Length ; ++i )
		{
			PuzzleEnemy pEnemy = Self.mEnemy[i];
			if ( pEnemy.mHp > 0 && pEnemy.mBuff[144] != 0 )
			{
				int aDmg = Mathf.FloorToInt( pEnemy.mBuff[144] + 0.5f );
				pEnemy.mHp = Mathf.Max( 0, pEnemy.mHp - aDmg );
				Self.mPetBtn[0].mEmenyHit[i].mElement = ePuzzleElement.None;
				Vector3 aPos = pEnemy.m2DPos.transform.position;
				StartCoroutine( Self.mPetBtn[0].mEmenyHit[i].PlayHitNum( aPos, aPos, aDmg, aDmg, ePuzzleEleRelation.None, 0.3f ) );
				pEnemy.mRequestUpdateBlood = true;
			}
		}
	}
	//瘟疫(絕對傷害)
	public void DoPoisonDecHealHp()
	{
		for ( int i = 0 ; i < Self.mEnemy.Length ; ++i )
		{
			PuzzleEnemy pEnemy = Self.mEnemy[i];
			if ( pEnemy.mHp > 0 && pEnemy.mBuff[241] != 0 )
			{
				int aDmg = Mathf.FloorToInt( pEnemy.mBuff[241] + 0.5f );
				pEnemy.mHp = Mathf.Max( 0, pEnemy.mHp - aDmg );
				Self.mPetBtn[0].mEmenyHit[i].mElement = ePuzzleElement.None;
				Vector3 aPos = pEnemy.m2DPos.transform.position;
				StartCoroutine( Self.mPetBtn[0].mEmenyHit[i].PlayHitNum( aPos, aPos, aDmg, aDmg, ePuzzleEleRelation.None, 0.3f ) );
				pEnemy.mRequestUpdateBlood = true;
			}
		}
	}
	//毒(絕對傷害)
	public void DoPoisonDecHp_2()
	{
		for ( int i = 0 ; i < Self.mEnemy.Length ; ++i )
		{
			PuzzleEnemy pEnemy = Self.mEnemy[i];
			if ( pEnemy.mHp > 0 && pEnemy.mBuff[227] != 0 )
			{
				int aDmg = Mathf.FloorToInt( pEnemy.mBuff[227] + 0.5f );
				pEnemy.mHp = Mathf.Max( 0, pEnemy.mHp - aDmg );
				Self.mPetBtn[0].mEmenyHit[i].mElement = ePuzzleElement.None;
				Vector3 aPos = pEnemy.m2DPos.transform.position;
				StartCoroutine( Self.mPetBtn[0].mEmenyHit[i].PlayHitNum( aPos, aPos, aDmg, aDmg, ePuzzleEleRelation.None, 0.3f ) );
				pEnemy.mRequestUpdateBlood = true;
			}
		}
	}
	public void DoBtnPtnRound()
	{
		DoRoundAddHp();
		
	}
	//玩家操作回合開始後每回合都有的buff
	public void DoUpBtnRound()
	{
		DoPoisonDecHp();
		DoRandomEle();
        DoPoisonDecHp_2(); //毒(絕對傷害)
        DoPoisonDecHealHp(); //瘟疫(絕對傷害)
	}
	/// <summary>
	/// First checks whether any pet has buff effect 64 and returns early if none. Otherwise each
	/// such pet heals the friend picked by FindHealWho by the modulus of its first effect-64 skill
	/// buff, rounded half up; if no friend is found or that friend is at full HP, the loop stops
	/// and later pets are not checked.
	/// </summary>
	public void DoRoundAddHp()
	{
		int aAtk;
		bool aIsNoneHp = true;
		for ( int i = 0 ; i < Puzzle.Self.mPetBtn.Length; ++i )
		{
			if( null != Puzzle.Self.mPetBtn[i] )
			{
				if ( PuzzleSkill.IsHaveBuffEff( Puzzle.Self.mPetBtn[i], 64 ) )
				{
					aIsNoneHp = false;
				}
			}
		}
		if( aIsNoneHp )
		{
			return;
		}
		for ( int j = 0 ; j < Puzzle.Self.mPetBtn.Length; ++j )
		{
			if( null != Puzzle.Self.mPetBtn[j] )
			{	
				if ( PuzzleSkill.IsHaveBuffEff( Puzzle.Self.mPetBtn[j], 64 ) )
				{
					//如果滿血就不做處理
					int k = FindHealWho( Puzzle.Self.mPetBtn[j].mFriend );
					if ( k == -1 )
						break;
					 if( Puzzle.Self.mPetBtn[j].mFriend[k].mHp == Puzzle.Self.mPetBtn[j].mFriend[k].mMaxHp )
					break; 
					Puzzle.Self.mPetBtn[j].mAtkData = new TAtkData(true);
					aAtk = 0;
					if ( null != Puzzle.Self.mPetBtn[j].mSkillBuff )
					{
						for ( int i = 0 ; i < Puzzle.Self.mPetBtn[j].mSkillBuff.Length ;++i)
						{
							if ( null != Puzzle.Self.mPetBtn[j].mSkillBuff[i] 
							 && 64 == Puzzle.Self.mPetBtn[j].mSkillBuff[i].mEffect )
							{
								aAtk = Mathf.FloorToInt( Puzzle.Self.mPetBtn[j].mSkillBuff[i].mModulus + 0.5f) ;
								Puzzle.Self.mPetBtn[j].SkillHeal(true, aAtk);
								// The heal animation is run by MGameSys rather than by this
								// component.
								MGameSys.Self.StartCoroutine( Puzzle.Self.mPetBtn[j].PlaySkillHeal() );										
								break;
							}
						}
					}
				}
			}
		}
	}
	//玩家操作回合開始後隨機改變五行種類
	public void DoRandomEle()
	{
		string spriteText = string.Empty;
		for (int i = 0; i < Puzzle.Self.mEnemy.Length; i++)
		{
		if(Puzzle.Self.mEnemy[i] != null)
		{
		// Only living enemies with buff 304 change element.
		if(PuzzleSkill.IsHaveBuffEff(Puzzle.Self.mEnemy[i], 304) && mEnemy[i].mHp != 0)
		{
		 // Random.Range with integers excludes the upper bound, hence the +1 so Dark itself can be
		 // picked; any enum value numerically between Wood and Dark can come out.
		 mEnemy[i].mElement = (ePuzzleElement)Random.Range((int)ePuzzleElement.Wood,(int)ePuzzleElement.Dark + 1);
		
		// The blood bar sprite is swapped to match the new element so the bar color follows it.
		switch ((byte)mEnemy[i].mElement)
		{                      
		case  (byte)ePuzzleElement.None:	 
		       spriteText = "MonsterBlood_Boss_Empty"; 
		        break;
		case  (byte)ePuzzleElement.Wood:     
			   spriteText = "MonsterBlood_Boss_Filled_4";
				 break;
		case (byte)ePuzzleElement.Water:
			   spriteText = "MonsterBlood_Boss_Filled_1"; 
			     break;
		case (byte)ePuzzleElement.Fire:
			   spriteText = "MonsterBlood_Boss_Filled_2"; 
			   break;
		case (byte)ePuzzleElement.Bright:
			   spriteText = "MonsterBlood_Boss_Filled_5";
			   break;
		case (byte)ePuzzleElement.Dark:
			   spriteText = "MonsterBlood_Boss_Filled_3"; 
			    break;
		case (byte)ePuzzleElement.Heart:
          	   spriteText = "MonsterBlood_Boss_Filled_6"; 
					 break;
		}
		mEnemy[i].mBloodSprite.spriteName = spriteText;
		}
						}
			}
		
	}
	
	//玩家操作回合冰凍陣後開始轉換五行
	public void DoChgEleFreeze()
	{
		string spriteText = string.Empty;
		for (int i = 0; i < Puzzle.Self.mEnemy.Length; i++)
		{
			if(Puzzle.Self.mEnemy[i] != null)
			{
				// Unlike DoRandomEle, this does not check HP, so dead enemies with buff 61 also
				// switch.
				if(PuzzleSkill.IsHaveBuffEff(Puzzle.Self.mEnemy[i], 61))
				{
					 
					// Wood, Fire and Water rotate in a cycle (a Fire enemy becomes Water and gets
					// Filled_1) and Dark and Bright swap; any other element hits continue and
					// keeps both its element and its sprite.
					switch(mEnemy[i].mElement)
					{
						case ePuzzleElement.Wood: mEnemy[i].mElement = ePuzzleElement.Fire;   break;
						case ePuzzleElement.Fire: mEnemy[i].mElement = ePuzzleElement.Water;  break;
						case ePuzzleElement.Water: mEnemy[i].mElement = ePuzzleElement.Wood;  break;
						case ePuzzleElement.Dark: mEnemy[i].mElement = ePuzzleElement.Bright; break;
						case ePuzzleElement.Bright: mEnemy[i].mElement = ePuzzleElement.Dark; break;
						default: continue;
						
					}
					switch ((byte)mEnemy[i].mElement)
					{                      
						case  (byte)ePuzzleElement.None:	 
							spriteText = "MonsterBlood_Boss_Empty"; 
							break;
						case  (byte)ePuzzleElement.Wood:     
							spriteText = "MonsterBlood_Boss_Filled_4";
							break;
						case (byte)ePuzzleElement.Water:
							spriteText = "MonsterBlood_Boss_Filled_1"; 
							break;
						case (byte)ePuzzleElement.Fire:
							spriteText = "MonsterBlood_Boss_Filled_2"; 
							break;
						case (byte)ePuzzleElement.Bright:
							spriteText = "MonsterBlood_Boss_Filled_5";
							break;
						case (byte)ePuzzleElement.Dark:
							spriteText = "MonsterBlood_Boss_Filled_3"; 
							break;
					}
					mEnemy[i].mBloodSprite.spriteName = spriteText;
				}
			}
		}
		
	}
	
	
	/// <summary>
	/// Enables the upper colliders and moves to the Drag state; LeaveDropState only disables them
	/// and leaves mState for the caller to set.
	/// </summary>
	public void GoDropState()
	{
		foreach ( PuzzleCollider pCollider in mUpCollider )
		{
			pCollider.gameObject.SetActive(true);
		}
		mState = eState.Drag;
	}
	public void LeaveDropState()
	{
		foreach ( PuzzleCollider pCollider in mUpCollider )
		{
			pCollider.gameObject.SetActive(false);
		}		
	}

	/// <summary>
	/// Nothing runs until MMapChanSys.Self exists. PvE picks the Japanese or the default state
	/// machine each frame, and PvP and Boss share the mPvP updater.
	/// </summary>
	private void Update()
    {
        if (null != MMapChanSys.Self)
        {	
			switch ( MMapChanSys.Self.mMode )
			{
				case ePuzzleMode.PvE:
				{
					if ( DefineCenter.sIsJapan )
					{
						JPUpdatePvEState();
					}
					else
					{
						UpdatePvEState();						
					}
					break;
				}
				case ePuzzleMode.SiegePvE:
				{
					UpdateSiegePvEState();
					break;
				}
				case ePuzzleMode.PvP:
				case ePuzzleMode.Boss:
				{
					mPvP.Update();
					break;
				}	
			}
        }
    }
}
