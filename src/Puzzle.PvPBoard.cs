/*
 * Runs the board side of a two-sided puzzle battle for the SiegePvE, PvP and Boss modes. The
 * player's pets (the Btn side) own board columns 0–2 and the opponent's enemies (the Up side) own
 * columns 3–5, both in mElement rows offset by 5. PvPStageInit prepares the stage, leader avatars
 * and formation tables. PvPPoolInit then deals a shuffled pool per side from the formation's
 * element counts, and AddPvPBtnEle/AddPvPUpEle refill empty rows from what remains. Each turn
 * DeterminePvP marks one side's bottom row, and PvPDispei clears it and sends combo effects to
 * matching units. The mode's state field (mSiegePvEState or mPvPState) advances at each stage.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;


public partial class Puzzle : MonoBehaviour
{
#region ID:1_邏輯物件區

	/// <summary>
	/// Coroutine that sets up a PvP-style stage. Only the first call (mFirstEntryPvP) plays the
	/// versus animation, reads both formation tables and creates the two leader avatars. It ends by
	/// setting the mode's state to RoundInit.
	/// </summary>
	public IEnumerator PvPStageInit()
	{
		if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
		{
			mSiegePvEState = eSiegePvEState.none;
		}
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss )
		{
			mPvPState = ePvPState.none;
		}

		MGameSys.Self.mMusic.ClearAllEffect();

		SangoAvatar.FreeBundleData();
		// Yielding on UnloadUnusedAssets waits for the unload to finish after the avatar bundle
		// data is freed, before the stage is rebuilt.
		yield return Resources.UnloadUnusedAssets();

		BtnStageInit();
		UpStageInit();

		if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
		{
			PuzzleStage.Self.LoadPvPStage();
		}

		if( MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss )
		{
			yield return StartCoroutine( mPvP.LoadHum() );
			// mPvPFmtLv is read from the enemy leader after LoadHum, so mEnemy must be filled by
			// then. GetUpPool later pairs it with mPvPFmt to pick the Up side's element table.
			PuzzleStage.Self.mPvPFmtLv = mEnemy[ Self.mPvPEnemyLeaderIdx ].mFormationLv;
		}

		// Polls once per frame until the first enemy has an NPC ID; if none is ever set, this
		// coroutine never finishes.
		while( mEnemy[ 0 ].mNpcID == 0 )
			yield return null;

		yield return new WaitForSeconds( 0.5f );

		if( mFirstEntryPvP )
		{
			yield return MGameSys.DoStartCoroutine( MPVPVSAnim.Init() );

			MGameSys.Self.LoadingIsOpen(false, eLoadAnimState.Small);
			yield return new WaitForSeconds(2.0f);
			
			string
				aEnemyName = string.Empty,
				aLeftName = string.Empty,
				aRightName = string.Empty;
			// PvP and Boss take both names from GMsgWar. SiegePvE pairs the player's name with the
			// display name of the boss found through the push-war entry for the player's NPID.
			if( MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss )
			{
				aLeftName = GMsgWar.mLeftName;
				aRightName = GMsgWar.mRightName;
			}
			else
			{
				aLeftName  = GManData.mPlayer.Name.ToString();
				ushort aBoss = TFilePushWar.Self.mData.FindData( GManData.mPlayer.NPID ).Boss;
				int aNameID = TFileMonster.Self.mMonster.FindData( aBoss ).NameID;
				aRightName = TUITextManager.Self.GetUIText( aNameID );
			}
			yield return MGameSys.DoStartCoroutine( MPVPVSAnim.Self.Play( aLeftName, aRightName) );
			yield return MGameSys.DoStartCoroutine( MPVPVSAnim.Free() );

			PvPBtnRoundInit();
			PvPUpRoundInit();

			// GetBtnPool reads mPetBtn[mPvPFormationIdx], so that index must already point at a
			// valid pet (InitPvPPet sets it to 0).
			GetBtnPool();
			GetUpPool();

			mFirstEntryPvP = false;

			// Both leaders sit under mEle_Frame at mirrored x (-160 and 160), doubled in scale and
			// turned 180° on Y. PvPDispei plays their Ready and Def animations.
			mPvPBtnLeader = new GameObject().AddComponent<SangoAvatar>();
			mPvPUpLeader = new GameObject().AddComponent<SangoAvatar>();

			mPvPBtnLeader.transform.parent = mEle_Frame.transform;
			mPvPBtnLeader.transform.localPosition = new Vector3( -160f, -350f, -100f );
			mPvPBtnLeader.transform.localScale = new Vector3( 2f, 2f, 2f );
			mPvPBtnLeader.transform.localEulerAngles = new Vector3( 0f, 180f, 0f );
			
			mPvPUpLeader.transform.parent = mEle_Frame.transform;
			mPvPUpLeader.transform.localPosition = new Vector3( 160f, -350f, -100f );
			mPvPUpLeader.transform.localScale = new Vector3( 2f, 2f, 2f );
			mPvPUpLeader.transform.localEulerAngles = new Vector3( 0f, 180f, 0f );

			if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
			{
				if( PuzzleConst.SiegePvEAuto )
				{
					mAutoFightBtn.gameObject.SetActive( true );
				}
				else
				{
					mAutoFightBtn.gameObject.SetActive( false );
				}
			}
		}

		if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
		{
			// The Up demo runs alongside while the Btn demo is awaited. Both wait
			// mElementDownTime, so they end at about the same time.
			StartCoroutine( DownUpDemoPool() );
			yield return StartCoroutine( DownBtnDemoPool() );
		}

		if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
		{
			mSiegePvEState = eSiegePvEState.RoundInit;
		}
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss )
		{
			mPvPState = ePvPState.RoundInit;
		}
	}

	/// <summary>
	/// Loads five main pets into mPetBtn and five helpers into mHelpPetBtn, and resets revive
	/// tracking. Team slots hold 1-based indices into ItemAy, with 0 meaning an empty slot that
	/// gets a blank TSaveItem; for example, slot value 3 loads ItemAy[2].
	/// </summary>
	public IEnumerator InitPvPPet()
	{
		mPvPReviveCnt = 0;
		mStoreReviveIdx = 255;

		ushort[]
			aItemIdxAy = null;
		// Team choice by PvPTeamIDX: 1 → PvPTeam2, 2 → PvPTeam3, anything else → PvPTeam. Other
		// battles use DBattleTeam.
		if( MFriendSelect.sFriendSelectedIdx >= 0 ) //是打好友的
		{
			if( GManData.mPlayer.PvPTeamIDX == 1 )
				aItemIdxAy = GManData.mPlayer.PvPTeam2;
			else if( GManData.mPlayer.PvPTeamIDX == 2 )
				aItemIdxAy = GManData.mPlayer.PvPTeam3;
			else
				aItemIdxAy = GManData.mPlayer.PvPTeam;
		}
		else
			aItemIdxAy = GManData.mPlayer.DBattleTeam;
			
		ushort  aNpcID = 0;
		for( int i = 0; i < 5; i++ )
		{
			TSaveItem
				aItem;
			if( aItemIdxAy[ i ] <= 0 )
			{
				aItem = new TSaveItem( true );
			}
			else
			{
				aItem = GManData.mPlayer.ItemAy[ aItemIdxAy[i] - 1 ];
			}
			((PuzzlePvPPet)mPetBtn[ i ]).mOrigIdx = (byte)i;
			yield return StartCoroutine( mPetBtn[ i ].SetNPCID( aItem ) );
		}

		// In a friend battle the helpers are the friend's monsters, one per FMonsterAy entry, so
		// that array must not be longer than mHelpPetBtn. Otherwise slots 5–9 of the same team
		// array are used.
		if( MFriendSelect.sFriendSelectedIdx >= 0 ) //是打好友的
		{
			TFriendPVPTeamInfoData
				aData = MFriendSelect.sPVPShowData[ MFriendSelect.sFriendSelectedIdx ];
			for( int i = 0; i < aData.FMonsterAy.Length; i++ )
			{
				((PuzzlePvPPet)mHelpPetBtn[ i ]).mOrigIdx = (byte)(i + 5);
				yield return StartCoroutine( mHelpPetBtn[ i ].SetNPCID( aData.FMonsterAy[ i ] ) );
			}
		}
		else
		{
			for( int i = 0; i < 5; i++ )
			{
				TSaveItem
					aItem;
				if( aItemIdxAy[ i + 5 ] <= 0 )
				{
					aItem = new TSaveItem( true );
				}
				else
				{
					aItem = GManData.mPlayer.ItemAy[ aItemIdxAy[ i + 5 ] - 1 ];
				}
				((PuzzlePvPPet)mHelpPetBtn[ i ]).mOrigIdx = (byte)(i + 5);
				yield return StartCoroutine( mHelpPetBtn[ i ].SetNPCID( aItem ) );
			}
		}
		mPvPFormationIdx = 0;
	}

	/// <summary>
	/// Builds a shuffled element pool shaped [MaxPvPPoolCol, rows]. GenEleTable[k] gives how many
	/// elements of id k to include, index 0 is skipped, and rows is the total rounded up. For
	/// example, counts summing to 7 with 3 columns give 3 rows, and row 0 holds one element and two
	/// zero cells.
	/// </summary>
	private byte[,] GenPool( byte[] GenEleTable )
	{
		byte[,]
			aPool;
		byte[]
			aPoolTemp;
		int
			j = 1,
			n,
			m,
			aPoolSize = 0,
			aRow;
		for( j = 1; j < GenEleTable.Length; j++ )
			aPoolSize += GenEleTable[ j ];
		aRow = Mathf.FloorToInt( aPoolSize / PuzzleConst.MaxPvPPoolCol );
		if( aPoolSize % PuzzleConst.MaxPvPPoolCol != 0 )
			aRow++;
		aPool = new byte[ PuzzleConst.MaxPvPPoolCol, aRow ];
		aPoolTemp = new byte[ aPoolSize ];
		n = 0;
		for( j = 1; j < GenEleTable.Length; j++ )
		{
			for( m = 1; m <= GenEleTable[ j ]; m++ )
				aPoolTemp[ n++ ] = (byte)j;
		}
		int
			aFillIdxX = 0,
			aFillIdxY = aPool.GetLength( 1 ) - 1;
		// Draws without replacement. Each step picks a random slot in the unused prefix 0..j and
		// writes its value. It then moves slot j's value into the picked slot, so the prefix
		// shrinks by one.
		for( j = aPoolTemp.Length - 1; j >= 0; j-- )
		{
			int
				aIdx;
			if( j != 0 )
				aIdx = GRandSeed.Range( 0, j + 1 );
			else
				aIdx = 0;
			// DarkHeart and PlusAtkHeart entries are not placed as themselves. They are replaced
			// by a value from GRandSeed.Range(1, 7) or Range(17, 23) respectively.
			if( aPoolTemp[ aIdx ] == (byte)ePuzzleElement.DarkHeart )
			{
				aPool[ aFillIdxX, aFillIdxY ] = (byte)GRandSeed.Range( 1, 7 );
			}
			else if( aPoolTemp[ aIdx ] == (byte)ePuzzleElement.PlusAtkHeart )
			{
				aPool[ aFillIdxX, aFillIdxY ] = (byte)GRandSeed.Range( 17, 23 );
			}
			else
			{
				aPool[ aFillIdxX, aFillIdxY ] = aPoolTemp[ aIdx ];
			}
			if( aIdx != j )
				aPoolTemp[ aIdx ] = aPoolTemp[ j ];
			// Cells fill left to right, starting at the last row and moving toward row 0. The
			// first draws therefore land in the row the Take methods hand out first, and any
			// shortfall leaves zero cells in row 0.
			aFillIdxX++;
			if( aFillIdxX >= PuzzleConst.MaxPvPPoolCol )
			{
				aFillIdxX = 0;
				aFillIdxY--;
			}
		}
		return aPool;
	}

	/// <summary>
	/// Copies the pool row at mBtnPoolTakeIdx and steps the index toward row 0. Returns false once
	/// the index is -1, leaving aPoolData unchanged.
	/// </summary>
	private bool TakeBtnPool( ref byte[] aPoolData )
	{
		if( mBtnPoolTakeIdx == -1 )
			return false;
		aPoolData = new byte[ PuzzleConst.MaxPvPPoolCol ];
		for( int i = 0; i < PuzzleConst.MaxPvPPoolCol; i++ )
			aPoolData[ i ] = mBtnElePool[ i, mBtnPoolTakeIdx ];
		mBtnPoolTakeIdx--;
		return true;
	}

	/// <summary>
	/// Same as TakeBtnPool for mUpElePool and mUpPoolTakeIdx.
	/// </summary>
	private bool TakeUpPool( ref byte[] aPoolData )
	{
		if( mUpPoolTakeIdx == -1 )
			return false;
		aPoolData = new byte[ PuzzleConst.MaxPvPPoolCol ];
		for( int i = 0; i < PuzzleConst.MaxPvPPoolCol; i++ )
			aPoolData[ i ] = mUpElePool[ i, mUpPoolTakeIdx ];
		mUpPoolTakeIdx--;
		return true;
	}

	/// <summary>
	/// When IsFileLog is set, writes both pools to the file log, one line per pool row starting
	/// from row 0 (the row handed out last). Each non-zero cell appears as its ePuzzleElement name
	/// padded to 8 characters; zero cells are skipped, so a partial row gives a shorter line.
	/// </summary>
	private void FilePoolLog()
	{
		if( !IsFileLog )
			return;
		List<string> aFileData = new List<string>();
		aFileData.Add( "BtnElePool" );
		for( int y = 0; y < mBtnElePool.GetLength( 1 ); ++y )
		{
			string aData = string.Empty;
			for( int x = 0; x < mBtnElePool.GetLength( 0 ); ++x )
			{
				if( mBtnElePool[ x, y ] != 0 )
					aData += (((ePuzzleElement)mBtnElePool[ x, y ]).ToString()).PadLeft( 8 );
			}
			aFileData.Add( aData );
		}


		aFileData.Add( "UpElePool" );
		for( int y = 0; y < mUpElePool.GetLength( 1 ); ++y )
		{
			string aData = string.Empty;
			for( int x = 0; x < mUpElePool.GetLength( 0 ); ++x )
			{
				if( mUpElePool[ x, y ] != 0 )
					aData += (((ePuzzleElement)mUpElePool[ x, y ] ).ToString()).PadLeft( 8 );
			}
			aFileData.Add( aData );
		}
		AddFileLog( aFileData.ToArray() );
		aFileData.Clear();
		aFileData = null;
	}

	/// <summary>
	/// Deals fresh pools into a cleared board. Each side's three columns fill from the bottom board
	/// row upward until MaxRow rows are placed or the pool runs out. Every sprite then drops into
	/// place, and the state moves from PoolInit to BtnSkill.
	/// </summary>
	public IEnumerator PvPPoolInit()
	{
		switch( MMapChanSys.Self.mMode )
		{
			case ePuzzleMode.SiegePvE:
				mSiegePvEState = eSiegePvEState.PoolInit;
				break;
			case ePuzzleMode.Boss:
			case ePuzzleMode.PvP:
				mPvPState = ePvPState.PoolInit;
				break;
			default:
				Debug.Log( "PvPPoolInit Error" );
				break;
		}

		byte[]
			aPoolData = null;

		mBtnElePool = GenPool( mBtnGenEle );
		// Starts the take index at the last pool row. An empty pool gives 0 - 1 = -1, so the Take
		// methods return false at once.
		mBtnPoolTakeIdx = (byte)mBtnElePool.GetLength( 1 );
		mBtnPoolTakeIdx--;
		mUpElePool = GenPool( mUpGenEle );
		mUpPoolTakeIdx = (byte)mUpElePool.GetLength( 1 );
		mUpPoolTakeIdx--;
		System.Array.Clear( mElement, 0, mElement.Length );
		for( int i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			if( !TakeBtnPool( ref aPoolData ) )
			{
				break;
			}
			for( int j = 0; j <= 2; j++ )
			{
				mElement[ j, i + 5 ] = (ePuzzleElement)aPoolData[ j ];
			}
		}
		for( int i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			if( !TakeUpPool( ref aPoolData ) )
			{
				break;
			}
			for( int j = 0; j <= 2; j++ )
			{
				mElement[ j + 3, i + 5 ] = (ePuzzleElement)aPoolData[ j ];
			}
		}
		// Each sprite is positioned as if its row index were five lower, then the real row is
		// restored so MoveCorrectPos animates it into place over mElementDownTime.
		foreach( PuzzleElement aEle in mEleSprite )
		{
			aEle.UpdateElement();
			aEle.mRange.mRow -= 5;
			aEle.UpdatePos();
			aEle.mRange.mRow += 5;
			StartCoroutine( aEle.MoveCorrectPos( mElementDownTime ) );
		}

		// Waits out the drop before logging and moving on to BtnSkill.
		yield return new WaitForSeconds( mElementDownTime );

		FilePoolLog();

		switch( MMapChanSys.Self.mMode )
		{
			case ePuzzleMode.SiegePvE:
				mSiegePvEState = eSiegePvEState.BtnSkill;
				break;
			case ePuzzleMode.Boss:
			case ePuzzleMode.PvP:
				mPvPState = ePvPState.BtnSkill;
				break;
			default:
				Debug.Log( "PvPPoolInit Error" );
				break;
		}
	}

	/// <summary>
	/// Picks the Btn side's element table from the formation (FMT) of the pet at mPvPFormationIdx.
	/// The level is 1 + mStrengLv, plus 2 for a flash card; for example, mStrengLv 3 with
	/// mFlashCard gives level 6. All Btn pets then take that formation's attack and heal tactics.
	/// </summary>
	private void GetBtnPool()
	{
		TFileMonsterDataC
			aData = TFileMonster.Self.mMonster.FindData( mPetBtn[ mPvPFormationIdx ].mNpcID );
		byte
			aLv = 1;
		aLv += mPetBtn[ mPvPFormationIdx ].mStrengLv;
		if( mPetBtn[ mPvPFormationIdx ].mFlashCard )
			aLv += 2;
		byte[]
			aPool = TFileFormation.Self.GetFmtLvDataAry( aData.FMT, aLv );
		mBtnGenEle = aPool;
		TFileFormationDataC
			aData2 = TFileFormation.Self.mFormation.FindData( aData.FMT );
		foreach( PuzzlePetBtn aPet in mPetBtn )
		{
			aPet.mAtkTactic = (ePuzzleAtkTactic)aData2.ATC;
			aPet.mHealTactic = (ePuzzleHealTactic)aData2.HTC;
		}
	}

	/// <summary>
	/// Shows the Btn side's formation as an unshuffled preview, and is skipped when
	/// mPvPFormationIdx is -1. Pool rows are written from the bottom board row upward, one per
	/// board row, stopping when either runs out.
	/// </summary>
	private IEnumerator DownBtnDemoPool()
	{
		if( mPvPFormationIdx == -1 )
			yield break;

		GetBtnPool();
		byte[,]
			aPool = GenDemoPool( mBtnGenEle );
		// ClearPvPBtnEle leaves the bottom board row alone. The first pass below always overwrites
		// it, because GenDemoPool returns at least one row.
		ClearPvPBtnEle();
		int
			aPoolRowIdx = aPool.GetLength( 1 ) - 1;
		for( int i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			for( int j = 0; j <= 2; j++ )
			{
				mElement[ j, i + 5 ] = (ePuzzleElement)aPool[ j, aPoolRowIdx ];
			}
			aPoolRowIdx--;
			if( aPoolRowIdx < 0 )
				break;
		}
		// Animates every cell in columns 0–2, including empty ones, using mIndexMap to find each
		// cell's sprite.
		for( int i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			for( int j = 0; j <= 2; j++ )
			{
				PuzzleElement
					aEle = mEleSprite[ mIndexMap[ j, i + 5 ] ];
				aEle.UpdateElement();
				aEle.mRange.mRow -= 5;
				aEle.UpdatePos();
				aEle.mRange.mRow += 5;
				StartCoroutine( aEle.MoveCorrectPos( mElementDownTime ) );
			}
		}

		yield return new WaitForSeconds( mElementDownTime );
	}

	/// <summary>
	/// The Up side's table comes from PuzzleStage's mPvPFmt at level mPvPFmtLv rather than from a
	/// pet. All enemies take that formation's attack and heal tactics.
	/// </summary>
	private void GetUpPool()
	{
		byte[]
			aPool = TFileFormation.Self.GetFmtLvDataAry( PuzzleStage.Self.mPvPFmt, PuzzleStage.Self.mPvPFmtLv );
		mUpGenEle = aPool;
		TFileFormationDataC
			aData2 = TFileFormation.Self.mFormation.FindData( PuzzleStage.Self.mPvPFmt );
		foreach( PuzzleEnemy aEnemy in mEnemy )
		{
			aEnemy.mAtkTactic = (ePuzzleAtkTactic)aData2.ATC;
			aEnemy.mHealTactic = (ePuzzleHealTactic)aData2.HTC;
		}
	}

	/// <summary>
	/// Mirror of DownBtnDemoPool for columns 3–5 using mUpGenEle, without the mPvPFormationIdx
	/// check.
	/// </summary>
	private IEnumerator DownUpDemoPool()
	{
		GetUpPool();
		byte[,]
			aPool = GenDemoPool( mUpGenEle );
		ClearPvPUpEle();
		int
			aPoolRowIdx = aPool.GetLength( 1 ) - 1;
		for( int i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			for( int j = 0; j <= 2; j++ )
			{
				mElement[ j + 3, i + 5 ] = (ePuzzleElement)aPool[ j, aPoolRowIdx ];
			}
			aPoolRowIdx--;
			if( aPoolRowIdx < 0 )
				break;
		}
		for( int i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			for( int j = 0; j <= 2; j++ )
			{
				PuzzleElement
					aEle = mEleSprite[ mIndexMap[ j + 3, i + 5 ] ];
				aEle.UpdateElement();
				aEle.mRange.mRow -= 5;
				aEle.UpdatePos();
				aEle.mRange.mRow += 5;
				StartCoroutine( aEle.MoveCorrectPos( mElementDownTime ) );
			}
		}

		yield return new WaitForSeconds( mElementDownTime );
	}

	/// <summary>
	/// Sets columns 0–2 of board rows 5 through MaxRow + 3 to None.
	/// </summary>
	private void ClearPvPBtnEle()
	{
		for( int i = 0; i < PuzzleConst.MaxRow - 1; i++ )
		{
			for( int j = 0; j <= 2; j++ )
			{
				mElement[ j, i + 5 ] = ePuzzleElement.None;
			}
		}
	}

	/// <summary>
	/// Same as ClearPvPBtnEle for columns 3–5.
	/// </summary>
	private void ClearPvPUpEle()
	{
		for( int i = 0; i < PuzzleConst.MaxRow - 1; i++ )
		{
			for( int j = 0; j <= 2; j++ )
			{
				mElement[ j + 3, i + 5 ] = ePuzzleElement.None;
			}
		}
	}

	/// <summary>
	/// Same shape as GenPool, but with no random draws and no DarkHeart/PlusAtkHeart substitution.
	/// Ids are laid out in ascending order from the last row; for example, two of id 1 and two of
	/// id 2 with 3 columns give a last row of 1,1,2 and a row 0 of 2,0,0. An all-zero table returns
	/// one empty row instead of a zero-row array.
	/// </summary>
	private byte[,] GenDemoPool( byte[] GenEleTable )
	{
		byte[,]
			aPool;
		byte[]
			aPoolTemp;
		int
			j = 1,
			n,
			m,
			aPoolSize = 0,
			aRow;
		for( j = 1; j < GenEleTable.Length; j++ )
			aPoolSize += GenEleTable[ j ];
		aRow = Mathf.FloorToInt( aPoolSize / PuzzleConst.MaxPvPPoolCol );
		if( aPoolSize % PuzzleConst.MaxPvPPoolCol != 0 )
			aRow++;
		aPool = new byte[ PuzzleConst.MaxPvPPoolCol, aRow ];
		if( aPoolSize == 0 )
		{
			return new byte[ PuzzleConst.MaxPvPPoolCol, 1 ];
		}

		aPoolTemp = new byte[ aPoolSize ];
		n = 0;

		for( j = GenEleTable.Length - 1; j >= 1; j-- )
		{
			for( m = 1; m <= GenEleTable[ j ]; m++ )
				aPoolTemp[ n++ ] = (byte)j;
		}
		int
			aFillIdxX = 0,
			aFillIdxY = aPool.GetLength( 1 ) - 1;
		j = aPoolTemp.Length - 1;
		for( ; j >= 0; j-- )
		{
			aPool[ aFillIdxX, aFillIdxY ] = aPoolTemp[ j ];
			aFillIdxX++;
			if( aFillIdxX >= PuzzleConst.MaxPvPPoolCol )
			{
				aFillIdxX = 0;
				aFillIdxY--;
			}
		}
		return aPool;
	}

	/// <summary>
	/// Refills the Btn side: up to MaxRow times, it finds an empty row and fills its three cells
	/// with the next pool row. The empty-row check comes first, so a pool row is never taken when
	/// there is nowhere to put it.
	/// </summary>
	public void AddPvPBtnEle()
	{
		int
			i, j, aRow;
		byte[]
			aPoolData = null;
		for( i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			aRow = FindPvPBtnEmptyRow();
			if( aRow == -1 )
				break;
			if( !TakeBtnPool( ref aPoolData ) )
				break;
			for( j = 0; j <= 2; j++ )
			{
				mElement[ j, aRow ] = (ePuzzleElement)aPoolData[ j ];
			}
		}
	}

	/// <summary>
	/// Same as AddPvPBtnEle for columns 3–5, the Up pool and FindPvPUpEmptyRow.
	/// </summary>
	public void AddPvPUpEle()
	{
		int
			i, j, aRow;
		byte[]
			aPoolData = null;
		for( i = PuzzleConst.MaxRow - 1; i >= 0; i-- )
		{
			aRow = FindPvPUpEmptyRow();
			if( aRow == -1 )
				break;
			if( !TakeUpPool( ref aPoolData ) )
				break;
			for( j = 0; j <= 2; j++ )
			{
				mElement[ j + 3, aRow ] = (ePuzzleElement)aPoolData[ j ];
			}
		}
	}

	/// <summary>
	/// True only when every column is None across rows MaxRow through MaxRow * 2 - 1, so both sides
	/// are checked together.
	/// </summary>
	public bool IsAllEleEmpty()
	{
		for( int i = 0; i < PuzzleConst.MaxCol; i++ )
		{
			for( int j = PuzzleConst.MaxRow * 2 - 1; j >= PuzzleConst.MaxRow; j-- )
			{
				if( mElement[ i, j ] != ePuzzleElement.None )
					return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Marks only the bottom row (aDeterRow is 1) of one side: columns 0–2 when iIsBtn, else 3–5.
	/// mPvPEleResult counts each element id in that row. mComboResult marks the first cell of each
	/// id with 0x80 and later cells with the id itself; for example, a row A, A, B gives 0x80, A,
	/// 0x80.
	/// </summary>
	public void DeterminePvP( bool iIsBtn )
	{
		System.Array.Clear( mPvPEleResult, 0, mPvPEleResult.Length );
		System.Array.Clear( mComboResult, 0, PuzzleConst.MaxCol * PuzzleConst.MaxRow * 2 );
		int
			i, j;
		int
			aDeterRow = 1;
		int
			aBeginCol, aEndCol;
		byte[]
			aNodupHelper = new byte[ mPvPEleResult.Length + 1 ];
		
		if( iIsBtn )
		{
			aBeginCol = 0;
			aEndCol = 2;
			StartCoroutine( CoverPanelAppear(1 ) );
			StartCoroutine( CoverPanelDisappear(0 ) );
		}
		else
		{
			aBeginCol = 3;
			aEndCol = 5;
			StartCoroutine( CoverPanelAppear(0) );
			StartCoroutine( CoverPanelDisappear(1) );
		}
		for( j = PuzzleConst.MaxRow * 2 - 1; j > PuzzleConst.MaxRow * 2 - 1 - aDeterRow; j-- )
		{
			for( i = aBeginCol; i <= aEndCol; i++ )
			{
				mPvPEleResult[ (byte)mElement[ i, j ] ]++;
			}
		}
		for( j = PuzzleConst.MaxRow * 2 - 1; j > PuzzleConst.MaxRow * 2 - 1 - aDeterRow; j-- )
		{
			for( i = aBeginCol; i <= aEndCol; i++ )
			{
				aNodupHelper[ (byte)mElement[ i, j ] ]++;
				if( aNodupHelper[ (byte)mElement[ i, j ] ] == 1 )
					mComboResult[ i, j ] = 0x80;
				else
					mComboResult[ i, j ] = (byte)mElement[ i, j ];
			}
		}
	}

	/// <summary>
	/// Clears the marked cells of the bottom five board rows and applies them to the acting side
	/// (pets when iIsBtn, otherwise enemies). It ends by setting the state to BtnDown or UpDown.
	/// </summary>
	public IEnumerator PvPDispei( bool iIsBtn )
	{
		System.Array.Clear( mReserveLen, 0, mReserveLen.Length );
		// aUseEle counts, per original element id, how many living units on the acting side carry
		// it. Slot 6 starts at 1, so cells whose original element is 6 always count as used.
		int[]
			aUseEle = new int[ 11 ] {
			0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 0 };
		int
			i;

		if( iIsBtn )
		{
			StartCoroutine( mPvPBtnLeader.PlayAnim( eSangoAnim.Ready ) );
			StartCoroutine( mPvPUpLeader.PlayAnim( eSangoAnim.Def ) );
			for( i = 0; i < mPetBtn.Length; i++ )
			{
				if( mPetBtn[ i ].mHp > 0 )
				{
					aUseEle[ (byte)mPetBtn[ i ].mElement ]++;
					aUseEle[ (byte)mPetBtn[ i ].mSubElement ]++;
					aUseEle[ (byte)mPetBtn[ i ].mSubElement2nd ]++;
					if( PuzzleConst.ToEPuzzleElement( mPetBtn[ i ].mCamp ) != ePuzzleElement.None )
						aUseEle[ (byte)PuzzleConst.ToEPuzzleElement( mPetBtn[ i ].mCamp ) ]++;
				}
			}
		}
		else
		{
			StartCoroutine( mPvPUpLeader.PlayAnim( eSangoAnim.Ready ) );
			StartCoroutine( mPvPBtnLeader.PlayAnim( eSangoAnim.Def ) );
			// Enemies contribute main element, sub element and camp, but not mSubElement2nd.
			for( i = 0; i < PuzzleConst.MaxEmeny; i++ )
			{
				if( mEnemy[ i ].mHp > 0 )
				{
					aUseEle[ (byte)mEnemy[ i ].mElement ]++;
					aUseEle[ (byte)mEnemy[ i ].mSubElement ]++;
					if( PuzzleConst.ToEPuzzleElement( mEnemy[ i ].mCamp ) != ePuzzleElement.None )
						aUseEle[ (byte)PuzzleConst.ToEPuzzleElement( mEnemy[ i ].mCamp ) ]++;
				}
			}
		}
		int
			aElementCnt = 0;
		// First pass: marked cells whose element no living unit uses just shrink away. Each
		// cleared sprite is parked at row MaxRow - mReserveLen[i], so the first in a column goes
		// to MaxRow - 1 and the next to MaxRow - 2.
		for( int j = PuzzleConst.MaxRow * 2 - 1; j > PuzzleConst.MaxRow * 2 - 1 - 5; j-- )
		{
			for( i = 0; i < PuzzleConst.MaxCol; i++ )
			{
				if( mIndexMap[ i, j ] != byte.MaxValue &&
				   mElement[ i, j ] != ePuzzleElement.None &&
				   mComboResult[ i, j ] != 0 &&
				   aUseEle[ (byte)PuzzleConst.ToOrigElement( mElement[ i, j ] ) ] == 0 )
				{
					PuzzleElement
						aElementBtn;
					int 
						aRow;
					aElementBtn = mEleSprite[ mIndexMap[ i, j ] ];
					StartCoroutine( aElementBtn.GoScaleDisapper() );
					mReserveLen[ i ]++;
					aRow = PuzzleConst.MaxRow - mReserveLen[ i ];
					mElement[ i, j ] = ePuzzleElement.None;
					aElementBtn.MoveRange( i, aRow );
					aElementCnt++;
				}
			}
		}
		if( aElementCnt != 0 )
			yield return new WaitForSeconds( mElementDisappearTime + 0.2f );


		aElementCnt = 0;
		// Second pass: used cells get a combo text at the sprite (z nudged -5.1) and a burst from
		// mClearP[original id - 1], then are parked the same way. aElementCnt indexes mComboText,
		// so used cells must not outnumber it.
		for( int j = PuzzleConst.MaxRow * 2 - 1; j > PuzzleConst.MaxRow * 2 - 1 - 5; j-- )
		{
			for( i = 0; i < PuzzleConst.MaxCol; i++ )
			{
				if( mIndexMap[ i, j ] != byte.MaxValue &&
				   mElement[ i, j ] != ePuzzleElement.None &&
				   mComboResult[ i, j ] != 0 &&
				   aUseEle[ (byte)PuzzleConst.ToOrigElement( mElement[ i, j ] ) ] != 0 )
				{
					PuzzleElement
						aElementBtn;
					int 
						aRow;
					aElementBtn = mEleSprite[ mIndexMap[ i, j ] ];
					mComboText[ aElementCnt ].transform.localPosition = aElementBtn.transform.localPosition + new Vector3( 0f, 0f, -5.1f );
					if( DefineCenter.sIsJapan )
						mComboText[ aElementCnt ].SetPos( aElementBtn.transform.localPosition + new Vector3( 0f, 0f, -5.1f ) );

					// mComboCnt takes the DeterminePvP mark: 0x80 or the element id.
					mComboText[ aElementCnt ].mComboCnt = mComboResult[ i, j ];
					StartCoroutine( mComboText[ aElementCnt ].GoAppear( aElementBtn.mElement ) );
					mClearP[ ((byte)PuzzleConst.ToOrigElement(  aElementBtn.mElement )) - 1 ].transform.position = aElementBtn.transform.position + new Vector3( 0f, 0f, -1f );
					mClearP[ ((byte)PuzzleConst.ToOrigElement(  aElementBtn.mElement )) - 1 ].Emit();
					StartCoroutine( aElementBtn.GoDisappear() );
					mReserveLen[ i ]++;
					aRow = PuzzleConst.MaxRow - mReserveLen[ i ];
					mElement[ i, j ] = ePuzzleElement.None;
					aElementBtn.MoveRange( i, aRow );
					aElementCnt++;
				}
			}
		}
		if( aElementCnt != 0 )
			yield return new WaitForSeconds( mElementDisappearTime + 0.2f );

		aElementCnt = 0;
		// Each visible combo text, read with GetVisible under sIsJapan and activeSelf otherwise,
		// launches the side's jump attack and a random combo sound. One fires every
		// mElementDisappearTime + 0.1 seconds; heart texts stay shown for the heal pass.
		foreach( PuzzleCombo aC in mComboText )
		{
			bool aIsBool;
			if( DefineCenter.sIsJapan )
				aIsBool = aC.GetVisible();
			else
				aIsBool = aC.gameObject.activeSelf;
			if( aIsBool )
			{
				if( iIsBtn )
					StartCoroutine( PvPBtnJumpAtk( aC ) );
				else
					StartCoroutine( PvPUpJumpAtk( aC ) );

				StartCoroutine( mMusic.PlayEffFormStream( mPvEComboSoundStr[ UnityEngine.Random.Range( 0, mPvEComboSoundStr.Length ) ], 0.7f ) );

				if( aC.mElement != ePuzzleElement.Heart && aC.mElement != ePuzzleElement.BigHeart )
					StartCoroutine( aC.GoDisappear() );
				
				yield return new WaitForSeconds( mElementDisappearTime + 0.1f );
				aElementCnt++;
			}
		}
		int
			aHealCnt = 0;
		// aHealCnt counts visible combos whose original element is Heart or BigHeart.
		foreach( PuzzleCombo aC in mComboText )
		{
			bool aIsBool;
			if( DefineCenter.sIsJapan )
				aIsBool = aC.GetVisible();
			else
				aIsBool = aC.gameObject.activeSelf;
			if( aIsBool )
			{
				if( PuzzleConst.ToOrigElement( aC.mElement ) == ePuzzleElement.Heart || PuzzleConst.ToOrigElement( aC.mElement ) == ePuzzleElement.BigHeart)
					aHealCnt++;
			}
		}
		sAddEleData
			aHeartCnt = new sAddEleData();
		// Each combo whose original element is Heart is hidden and tallied as mEle (exactly Heart)
		// or mBigEle. The heal jump runs once, on the combo that brings the tally to aHealCnt; for
		// example, two Heart texts plus one other that maps to Heart give one heal with mEle 2 and
		// mBigEle 1.
		foreach( PuzzleCombo aC in mComboText )
		{
			bool aIsBool;
			if( DefineCenter.sIsJapan )
				aIsBool = aC.GetVisible();
			else
				aIsBool = aC.gameObject.activeSelf;
			if( aIsBool )
			{
				if( PuzzleConst.ToOrigElement( aC.mElement ) == ePuzzleElement.Heart )
				{
					StartCoroutine( mMusic.PlayEffFormStream( mPvEComboSoundStr[ UnityEngine.Random.Range( 0, mPvEComboSoundStr.Length ) ], 0.7f ) );

					StartCoroutine( aC.GoDisappear() );
					if( aC.mElement == ePuzzleElement.Heart )
						aHeartCnt.mEle++;
					else
						aHeartCnt.mBigEle++;
					if( aHealCnt == aHeartCnt.mEle + aHeartCnt.mBigEle )
					{
						if( iIsBtn )
							yield return StartCoroutine( PvPBtnJumpHeal( aC, aHeartCnt ) );
						else
							yield return StartCoroutine( PvPUpJumpHeal( aC, aHeartCnt ) );
					}
				}
			}
		}

		if( MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE )
		{
			if( iIsBtn )
				mSiegePvEState = eSiegePvEState.BtnDown;
			else
				mSiegePvEState = eSiegePvEState.UpDown;
		}
		if( MMapChanSys.Self.mMode == ePuzzleMode.PvP || MMapChanSys.Self.mMode == ePuzzleMode.Boss )
		{
			if( iIsBtn )
				mPvPState = ePvPState.BtnDown;
			else
				mPvPState = ePvPState.UpDown;
		}
	}

	/// <summary>
	/// Sends an attack light from the combo text to each living pet whose main, sub, second sub
	/// element or camp matches the combo's original element. After mAtkLightTime, every living pet,
	/// matched or not, gets all three Add calls with the combo element.
	/// </summary>
	public IEnumerator PvPBtnJumpAtk( PuzzleCombo iCombo )
	{
		ePuzzleElement
			aEle = iCombo.mElement;
		for( int i = 0; i < mPetBtn.Length; i++ )
		{
			if( mPetBtn[ i ].mHp > 0 )
			{
				if( mPetBtn[ i ].mElement == PuzzleConst.ToOrigElement( aEle ) ||
				   mPetBtn[ i ].mSubElement == PuzzleConst.ToOrigElement( aEle ) ||
				   mPetBtn[ i ].mSubElement2nd == PuzzleConst.ToOrigElement( aEle ) ||
				   PuzzleConst.ToEPuzzleElement( mPetBtn[ i ].mCamp ) == PuzzleConst.ToOrigElement( aEle ) )
				{
					mAtkLight[ i ].mElement = ePuzzleElement.None;
					StartCoroutine( mAtkLight[ i ].DoJumpMove( iCombo.transform.position, mPetBtn[ i ].mPosition(), mAtkLightTime ) );
				}
			}
		}
		yield return new WaitForSeconds( mAtkLightTime );

		for( int i = 0; i < mPetBtn.Length; i++ )
		{
			if( mPetBtn[ i ].mHp > 0 )
			{
				mPetBtn[ i ].AddMainEle( aEle );
				mPetBtn[ i ].AddSubEle( aEle );
				mPetBtn[ i ].AddSubEle2nd( aEle );
			}
		}
	}

	/// <summary>
	/// Enemy version: lights go only to enemies matching by main element or camp, indexing
	/// mAtkLight by enemy slot. Every living enemy then receives all three Add calls.
	/// </summary>
	public IEnumerator PvPUpJumpAtk( PuzzleCombo iCombo )
	{
		ePuzzleElement
			aEle = iCombo.mElement;
		for( int i = 0; i < PuzzleConst.MaxEmeny; i++ )
		{
			if( mEnemy[ i ].mHp > 0 )
			{
				if( mEnemy[ i ].mElement == PuzzleConst.ToOrigElement( aEle ) ||
				   PuzzleConst.ToEPuzzleElement( mEnemy[ i ].mCamp ) == PuzzleConst.ToOrigElement( aEle ) )
				{
					mAtkLight[ i ].mElement = ePuzzleElement.None;
					StartCoroutine( mAtkLight[ i ].DoJumpMove( iCombo.transform.position, mEnemy[ i ].mPosition(), mAtkLightTime ) );
				}
			}
		}
		yield return new WaitForSeconds( mAtkLightTime );

		for( int i = 0; i < PuzzleConst.MaxEmeny; i++ )
		{
			if( mEnemy[ i ].mHp > 0 )
			{
				mEnemy[ i ].AddMainEle( aEle );
				mEnemy[ i ].AddSubEle( aEle );
				mEnemy[ i ].AddSubEle2nd( aEle );
			}
		}
	}

#endregion

}
