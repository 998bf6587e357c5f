/*
 * Runs drag-and-select input for a puzzle board: each tile (PuzzleEleBtn) handles press, release
 * and hover, and one floating cursor sprite (PuzzleCursor) follows the pointer, shows the dragged
 * tile and counts down the drag time. A press in WaitDrag stores the tile in the static
 * mDragElement and enters drop state. Each hover over another tile records a move with AddMoveData
 * and hands mDragElement to that tile. Release, or the cursor's mTimeOver event calling TimeOver,
 * ends the drag and picks the next board state. In element-change mode presses instead build
 * chains of same-element tiles and number them as combos in the board's combo arrays.
 */
using System;
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (UISprite))]
public class PuzzleCursor : MonoBehaviour
{
	public delegate void mEvent();

	/// <summary>
	/// Set in Awake and cleared in OnDestroy; Set and SetPic do nothing while it is null, but Clear
	/// uses it unchecked, so it needs a live cursor.
	/// </summary>
	public static PuzzleCursor mInstance;

	public Camera uiCamera;

	/// <summary>
	/// Parent of this object: the whole cursor group, slider included, that is moved each step.
	/// </summary>
	private Transform mTrans;

	private UISprite mSprite;

	private UISlider mSlider;

	private UIAtlas mAtlas;

	/// <summary>
	/// Atlas and sprite name read in Start are the idle look that Clear restores.
	/// </summary>
	private string mSpriteName;

	/// <summary>
	/// Seconds left to drag; zero means no countdown is running.
	/// </summary>
	private float mNewTime;

	/// <summary>
	/// Raised when the countdown reaches zero; every tile subscribes in its Awake.
	/// </summary>
	public static event mEvent mTimeOver;

	private void Awake()
	{
		mInstance = this;
	}

	private void OnDestroy()
	{
		mInstance = null;
	}

	private void Start()
	{
		mTrans = base.transform.parent;
		mSprite = base.GetComponentInChildren<UISprite>();
		mSlider = mTrans.gameObject.FindChild("Slider").GetComponent<UISlider>();
		mAtlas = mSprite.atlas;
		mSpriteName = mSprite.spriteName;
		// Depth 100 draws the cursor above the board tiles.
		mSprite.depth = 100;
		if (this.uiCamera == null)
		{
			this.uiCamera = NGUITools.FindCameraForLayer(base.gameObject.layer);
		}
		// The bar stays hidden until the countdown drops below DragBarTime.
		mSlider.gameObject.SetActiveRecursively(false);
	}

	private void FixedUpdate()
	{
		// With no atlas the cursor is neither moved nor counted down.
		if (!(mSprite.atlas != null))
		{
			return;
		}
		Vector3 mousePosition = Input.mousePosition;
		while (mousePosition != Input.mousePosition)
		{
			mousePosition = Input.mousePosition;
		}
		if (this.uiCamera != null)
		{
			// With a camera the pixel position becomes a 0..1 viewport point, e.g. x 480 on a
			// 960-wide screen gives 0.5.
			mousePosition.x = Mathf.Clamp01(mousePosition.x / (float)Screen.width);
			mousePosition.y = Mathf.Clamp01(mousePosition.y / (float)Screen.height);
			mTrans.position = this.uiCamera.ViewportToWorldPoint(mousePosition);
			if (this.uiCamera.isOrthoGraphic)
			{
				// For an orthographic camera the position is snapped by half a pixel and then
				// pulled one unit in z.
				mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mTrans.localPosition, mTrans.localScale);
				mTrans.localPosition += new Vector3(0f, 0f, -1f);
			}
		}
		else
		{
			// Without a camera pixels are recentred on the screen middle, e.g. (480,320) on
			// 960x640 becomes (0,0).
			mousePosition.x -= (float)Screen.width * 0.5f;
			mousePosition.y -= (float)Screen.height * 0.5f;
			mTrans.localPosition = NGUIMath.ApplyHalfPixelOffset(mousePosition, mTrans.localScale);
		}
		// The countdown runs only outside the tutorial table, after the drag has passed over
		// another tile, and while time is left.
		if (MMapChanSys.Self.mTeachTable == ePuzzleTeachTable.None && PuzzleEleBtn.mMoveElement && mNewTime != 0f && mSlider != null)
		{
			mNewTime -= Time.deltaTime;
			// Clamping makes the exact zero test below reachable.
			mNewTime = Mathf.Max(mNewTime, 0f);
			// The bar shows only in the last DragBarTime seconds: with DragBarTime 2 and 1.5
			// seconds left the slider reads 0.75.
			if (!(mNewTime < PuzzleConst.DragBarTime))
			{
				return;
			}
			if (!mSlider.gameObject.active)
			{
				mSlider.SetActiveRecursively(true);
			}
			mSlider.sliderValue = mNewTime / PuzzleConst.DragBarTime;
			// On zero the bar hides and the event fires; mNewTime stays 0, so the guard above
			// stops a second firing until Set gives new time.
			if (mNewTime == 0f)
			{
				mSlider.SetActiveRecursively(false);
				if (PuzzleCursor.mTimeOver != null)
				{
					PuzzleCursor.mTimeOver();
				}
			}
		}
	}

	/// <summary>
	/// Zero time stops the countdown, and the idle atlas and sprite replace the tile picture.
	/// </summary>
	public static void Clear()
	{
		Set(mInstance.mAtlas, mInstance.mSpriteName, 0f);
		mInstance.mSlider.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// Tints to 70% alpha, sizes the sprite, loads the countdown and calls FixedUpdate at once so
	/// the cursor jumps to the pointer without waiting a physics step.
	/// </summary>
	public static void Set(UIAtlas atlas, string sprite, float aTime)
	{
		if (mInstance != null)
		{
			mInstance.mSprite.color = new Color(1f, 1f, 1f, 0.7f);
			mInstance.mSprite.atlas = atlas;
			mInstance.mSprite.spriteName = sprite;
			mInstance.mSprite.MakePixelPerfect();
			mInstance.mNewTime = aTime;
			mInstance.FixedUpdate();
		}
	}

	/// <summary>
	/// Swaps only the picture; the countdown keeps running.
	/// </summary>
	public static void SetPic(UIAtlas atlas, string sprite)
	{
		if (mInstance != null)
		{
			mInstance.mSprite.color = new Color(1f, 1f, 1f, 0.7f);
			mInstance.mSprite.atlas = atlas;
			mInstance.mSprite.spriteName = sprite;
			mInstance.mSprite.MakePixelPerfect();
		}
	}
}
public class PuzzleEleBtn : MonoBehaviour
{
	/// <summary>
	/// This tile's cell; mIndexMap[mCol, mRow] maps it to its entry in mEleSprite.
	/// </summary>
	public sRange mRange;
	/// <summary>
	/// Tile currently under the drag, shared by all tiles; it moves to each tile the pointer passes
	/// over.
	/// </summary>
	public static PuzzleEleBtn mDragElement;
	/// <summary>
	/// Becomes true once the drag reaches another tile; release uses it to decide whether the board
	/// changed.
	/// </summary>
	public static bool mMoveElement;

	private void Awake()
	{
		base.transform.parent = Puzzle.Self.mEle_Frame.gameObject.transform;
		base.transform.localPosition = GetRowColPos();
		base.transform.localScale = Vector3.one;
		base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
		// Every tile subscribes, so all of them run TimeOver when time runs out.
		PuzzleCursor.mTimeOver += TimeOver;
	}

	private void OnPress(bool aPress)
	{
		if (PuzzleConst.IsEleChange && aPress)
		{
			// The tutorial path is taken while game mark bit 1 is unset and teach table Two is
			// active.
			if (!GMark.Is(GManData.mPlayer.GameMark, 1) && MMapChanSys.Self.mTeachTable == ePuzzleTeachTable.Two)
			{
				TeachPlayModeChangePress();
			}
			else
			{
				PlayModeChangePress();
			}
		}
		else
		{
			// In cute-element mode a press with buff slot 178 at zero arms it to 3 minus the
			// effect of skill buff 350, e.g. effect 1 gives 2.
			if (PuzzleConst.IsCuteEle && aPress && Puzzle.Self.mPvEPlayer[0].mBuff[178] == 0f)
			{
				ushort num = 0;
				float num2 = PuzzleSkill.SkillBuffIndex(Puzzle.Self.mPvEPlayer[0], 350);
				if (num2 != -1f)
				{
					num = Puzzle.Self.mPvEPlayer[0].mSkillBuff[(int)num2].mEffect;
				}
				Puzzle.Self.mPvEPlayer[0].mBuff[178] = 3f - (float)num;
				Puzzle.Self.mJPBossCountdown.gameObject.SetActive(true);
			}
			if (aPress)
			{
				if (Puzzle.Self.mState != Puzzle.eState.WaitDrag)
				{
					return;
				}
				// A shorter fixed step during the drag makes FixedUpdate, and so cursor tracking
				// and the countdown, run more often; release restores it.
				Time.fixedDeltaTime = CSystem.DragFixedUpdateTime;
				UICamera.mIsFixedTimeImmediate = true;
				Puzzle.Self.SetEleArrowAppear(mRange);
				// During the guide only the first cell of PuzzleTravel can start a drag.
				if (!GMark.Is(GManData.mPlayer.GameMark, 1))
				{
					if (MNewUserGuide.Self.PuzzleTravel[0] != mRange)
					{
						return;
					}
					MNewUserGuide.Self.NowPuzzleTravelStep = 1;
				}
				mDragElement = this;
				mMoveElement = false;
				UISprite mPic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow]].mPic;
				// The source tile is dimmed while its picture rides on the cursor.
				mPic.color = new Color(255f, 255f, 255f, 0.3f);
				Puzzle.Self.GoDropState();
			}
			else
			{
				if (Puzzle.Self.mState != Puzzle.eState.Drag)
				{
					return;
				}
				Time.fixedDeltaTime = CSystem.OrigFixedUpdateTime;
				UICamera.mIsFixedTimeImmediate = false;
				Puzzle.Self.SetEleArrowDisappear();
				Puzzle.Self.LeaveDropState();
				// A moved drag remembers its last tile; otherwise the source tile gets full
				// opacity back.
				if (Puzzle.Self.mIsMoveEle)
				{
					Puzzle.Self.mLastBtn = mDragElement;
				}
				else
				{
					UISprite mPic2 = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mDragElement.mRange.mCol, mDragElement.mRange.mRow]].mPic;
					mPic2.color = new Color(1f, 1f, 1f, 1f);
				}
				mDragElement = null;
				// No hover happened, so the board returns to WaitDrag and the cursor is cleared
				// because mDragElement is now null.
				if (!mMoveElement)
				{
					Puzzle.Self.mState = Puzzle.eState.WaitDrag;
					UpdateCursor();
					return;
				}
				// An unfinished guide path is rolled back by RestoreEle and the board waits for a
				// new drag.
				if (!MNewUserGuide.Self.bTravelFinish)
				{
					Puzzle.Self.mIsMoveEle = false;
					Puzzle.Self.mState = Puzzle.eState.none;
					MGameSys.DoStartCoroutine(RestoreEle());
					Puzzle.Self.mState = Puzzle.eState.WaitDrag;
					Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.None;
				}
				else if (Puzzle.Self.mPvEPlayer[0].mBuff[178] <= 0f)
				{
					Puzzle.Self.mState = Puzzle.eState.BeforeDetermine;
				}
				else
				{
					Puzzle.Self.mState = Puzzle.eState.WaitDrag;
				}
				if (PuzzleConst.IsCuteEle)
				{
					Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.None;
				}
			}
		}
		// After a press mDragElement is set, so the cursor loads the tile and drag time; other
		// paths clear it.
		UpdateCursor();
	}

	/// <summary>
	/// Builds chains by pressing tiles: the same element extends a chain, a new element may open a
	/// new combo only after at least three presses, and any other switch cancels the chain. For
	/// example fire, fire, fire, water gives combo 1 with 3 and combo 2 with 1; fire, fire, water
	/// cancels.
	/// </summary>
	public void PlayModeChangePress()
	{
		if (!PuzzleConst.IsEleChange || Puzzle.Self.mState != Puzzle.eState.WaitDrag)
		{
			return;
		}
		if (Puzzle.Self.mPvEPlayer[0].mBuff[178] == 0f)
		{
			ushort num = 0;
			float num2 = PuzzleSkill.SkillBuffIndex(Puzzle.Self.mPvEPlayer[0], 350);
			if (num2 != -1f)
			{
				num = Puzzle.Self.mPvEPlayer[0].mSkillBuff[(int)num2].mEffect;
			}
			Puzzle.Self.mPvEPlayer[0].mBuff[178] = 3f - (float)num;
		}
		UISprite mPic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow]].mPic;
		int num3 = Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow];
		// A tile whose sprite already carries the Click suffix was already taken, so a second
		// press is ignored.
		if (mPic.spriteName == PuzzleConst.JPEleName[(int)(byte)Puzzle.Self.mEleSprite[num3].mElement] + "Click")
		{
			return;
		}
		if (Puzzle.Self.mJPFirstPress == ePuzzleElement.None)
		{
			// A fresh chain clears MaxCol*MaxRow*2 entries of the combo grid, counted across its
			// dimensions, and starts combo 1.
			Array.Clear(Puzzle.Self.mComboResult, 0, PuzzleConst.MaxCol * PuzzleConst.MaxRow * 2);
			mPic.spriteName += "Click";
			Puzzle.Self.mJPFirstPress = Puzzle.Self.mEleSprite[num3].mElement;
			Puzzle.Self.mJPPressCount = 1;
			Puzzle.Self.mCombo = 1;
			Puzzle.Self.mOldCombo = 1;
			Puzzle.Self.mFirstDetermine = false;
			Puzzle.Self.mComboResult[mRange.mCol, mRange.mRow] = (byte)Puzzle.Self.mCombo;
			Puzzle.Self.mComboResultCnt[Puzzle.Self.mCombo] = Puzzle.Self.mJPPressCount;
		}
		else if (Puzzle.Self.mJPFirstPress == Puzzle.Self.mEleSprite[num3].mElement)
		{
			mPic.spriteName += "Click";
			Puzzle.Self.mJPPressCount++;
			Puzzle.Self.mComboResult[mRange.mCol, mRange.mRow] = (byte)Puzzle.Self.mCombo;
			Puzzle.Self.mComboResultCnt[Puzzle.Self.mCombo] = Puzzle.Self.mJPPressCount;
		}
		else if (Puzzle.Self.mJPPressCount >= 3)
		{
			mPic.spriteName += "Click";
			Puzzle.Self.mJPFirstPress = Puzzle.Self.mEleSprite[num3].mElement;
			Puzzle.Self.mJPPressCount = 1;
			Puzzle.Self.mCombo++;
			Puzzle.Self.mComboResult[mRange.mCol, mRange.mRow] = (byte)Puzzle.Self.mCombo;
			Puzzle.Self.mComboResultCnt[Puzzle.Self.mCombo] = Puzzle.Self.mJPPressCount;
		}
		else
		{
			// Breaking a chain of under three drops it and sets buff 178 to -0.1.
			Puzzle.Self.mJPFirstPress = ePuzzleElement.None;
			Puzzle.Self.mJPPressCount = 0;
			Puzzle.Self.mPvEPlayer[0].mBuff[178] = -0.1f;
		}
	}

	/// <summary>
	/// Tutorial form of chain pressing: each guide step accepts only fixed cells in press order and
	/// moves the guide finger to the next one. A wrong cell is ignored, and a different element
	/// with fewer than three presses does nothing instead of cancelling. Steps not listed in the
	/// switch skip the cell check.
	/// </summary>
	public void TeachPlayModeChangePress()
	{
		if (!PuzzleConst.IsEleChange || Puzzle.Self.mState != Puzzle.eState.WaitDrag || MMapChanSys.Self.mTeachTable != ePuzzleTeachTable.Two)
		{
			return;
		}
		UISprite mPic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow]].mPic;
		byte b = Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow];
		if (mPic.spriteName == PuzzleConst.JPEleName[(int)(byte)Puzzle.Self.mEleSprite[b].mElement] + "Click")
		{
			return;
		}
		switch (MNewUserGuide.Self.mStep)
		{
		case MNewUserGuide.NewUserGuideStep.War_Step_Run2_2:
			switch (Puzzle.Self.mJPPressCount)
			{
			case 0:
				if (mRange.mCol != 5 || mRange.mRow != 9)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-139f, 250f, 0f));
				break;
			case 1:
				if (mRange.mCol != 4 || mRange.mRow != 9)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-31f, 250f, 0f));
				break;
			case 2:
				if (mRange.mCol != 3 || mRange.mRow != 9)
				{
					return;
				}
				break;
			default:
				return;
			}
			break;
		case MNewUserGuide.NewUserGuideStep.War_Step_Run2_2_2:
			switch (Puzzle.Self.mJPPressCount)
			{
			case 3:
				if (mRange.mCol != 2 || mRange.mRow != 8)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(185f, 140f, 0f));
				break;
			case 1:
				if (mRange.mCol != 1 || mRange.mRow != 8)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(287f, 140f, 0f));
				break;
			case 2:
				if (mRange.mCol != 0 || mRange.mRow != 8)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.bShowFinger = false;
				TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
				break;
			default:
				return;
			}
			break;
		case MNewUserGuide.NewUserGuideStep.War_Step_Run2_4:
			switch (Puzzle.Self.mJPPressCount)
			{
			case 0:
				if (mRange.mCol != 4 || mRange.mRow != 9)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(185f, 250f, 0f));
				break;
			case 1:
				if (mRange.mCol != 1 || mRange.mRow != 9)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(287f, 250f, 0f));
				break;
			case 2:
				if (mRange.mCol != 0 || mRange.mRow != 9)
				{
					return;
				}
				TNewbieTeachMgr.Self.mUI.bShowFinger = false;
				TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
				break;
			default:
				return;
			}
			break;
		}
		if (Puzzle.Self.mJPFirstPress == ePuzzleElement.None)
		{
			Array.Clear(Puzzle.Self.mComboResult, 0, PuzzleConst.MaxCol * PuzzleConst.MaxRow * 2);
			mPic.spriteName += "Click";
			Puzzle.Self.mJPFirstPress = Puzzle.Self.mEleSprite[b].mElement;
			Puzzle.Self.mJPPressCount = 1;
			Puzzle.Self.mCombo = 1;
			Puzzle.Self.mOldCombo = 1;
			Puzzle.Self.mFirstDetermine = false;
			Puzzle.Self.mComboResult[mRange.mCol, mRange.mRow] = (byte)Puzzle.Self.mCombo;
			Puzzle.Self.mComboResultCnt[Puzzle.Self.mCombo] = Puzzle.Self.mJPPressCount;
		}
		else if (Puzzle.Self.mJPFirstPress == Puzzle.Self.mEleSprite[b].mElement)
		{
			mPic.spriteName += "Click";
			Puzzle.Self.mJPPressCount++;
			Puzzle.Self.mComboResult[mRange.mCol, mRange.mRow] = (byte)Puzzle.Self.mCombo;
			Puzzle.Self.mComboResultCnt[Puzzle.Self.mCombo] = Puzzle.Self.mJPPressCount;
			// Three presses in Run2_2 advance the guide to Run2_2_1; in Run2_2_2 a count of 3 or
			// 6, and in Run2_4 a count of 3, close the chain.
			if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.War_Step_Run2_2 && Puzzle.Self.mJPPressCount == 3)
			{
				MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.War_Step_Run2_2_1;
			}
			else if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.War_Step_Run2_2_2)
			{
				if (Puzzle.Self.mJPPressCount == 3 || Puzzle.Self.mJPPressCount == 6)
				{
					Puzzle.Self.mJPFirstPress = ePuzzleElement.None;
					Puzzle.Self.mJPPressCount = 0;
					Puzzle.Self.mPvEPlayer[0].mBuff[178] = -0.1f;
				}
			}
			else if (MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.War_Step_Run2_4 && Puzzle.Self.mJPPressCount == 3)
			{
				Puzzle.Self.mJPFirstPress = ePuzzleElement.None;
				Puzzle.Self.mJPPressCount = 0;
				Puzzle.Self.mPvEPlayer[0].mBuff[178] = -0.1f;
			}
		}
		else if (Puzzle.Self.mJPPressCount >= 3)
		{
			mPic.spriteName += "Click";
			Puzzle.Self.mJPFirstPress = Puzzle.Self.mEleSprite[b].mElement;
			Puzzle.Self.mJPPressCount = 1;
			Puzzle.Self.mCombo++;
			Puzzle.Self.mComboResult[mRange.mCol, mRange.mRow] = (byte)Puzzle.Self.mCombo;
			Puzzle.Self.mComboResultCnt[Puzzle.Self.mCombo] = Puzzle.Self.mJPPressCount;
		}
	}

	/// <summary>
	/// Waits for the board's MoveElement, then walks the guide path backwards every 0.08 s, moving
	/// cell i onto cell i-1. With NowPuzzleTravelStep 3 that gives moves 2→1 then 1→0, and the last
	/// one recolours cell 0.
	/// </summary>
	public IEnumerator RestoreEle()
	{
		yield return MGameSys.DoStartCoroutine(Puzzle.Self.MoveElement());
		int i = MNewUserGuide.Self.NowPuzzleTravelStep - 1;
		while (i > 0)
		{
			if (i - 1 >= 0)
			{
				sRange r1 = MNewUserGuide.Self.PuzzleTravel[i];
				sRange r2 = MNewUserGuide.Self.PuzzleTravel[i - 1];
				Puzzle.Self.AddMoveData(r1, r2);
				if (i == 1)
				{
					Puzzle.Self.GetEleSprite(r2).mPic.color = new Color(255f, 255f, 255f, 255f);
				}
				yield return new WaitForSeconds(0.08f);
			}
			i--;
		}
	}

	/// <summary>
	/// Acts as a release; the first tile to run it takes the board off Drag, so the other
	/// subscribers return early.
	/// </summary>
	public void TimeOver()
	{
		OnPress(false);
	}

	/// <summary>
	/// Drag time is DragTime plus passive 145 minus the effect of skill buff 350, e.g. 4 + 1 - 2
	/// gives 3 seconds. The picture comes from this tile, which on a press is the dragged one.
	/// </summary>
	public void UpdateCursor()
	{
		if (mDragElement != null)
		{
			UISprite mPic = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow]].mPic;
			float num = Puzzle.Self.mPvEPlayer[0].mPassive[145];
			float num2 = PuzzleSkill.SkillBuffIndex(Puzzle.Self.mPvEPlayer[0], 350);
			int num3 = 0;
			if (num2 != -1f)
			{
				num3 = Puzzle.Self.mPvEPlayer[0].mSkillBuff[(int)num2].mEffect;
			}
			PuzzleCursor.Set(mPic.atlas, mPic.spriteName, PuzzleConst.DragTime + num - (float)num3);
		}
		else
		{
			PuzzleCursor.Clear();
		}
	}

	/// <summary>
	/// Only a Drag with a different tile under the pointer counts. Tiles showing EleName[11] get
	/// their element's normal sprite back, and the cursor picks up the dragged one.
	/// </summary>
	public void OnTouchHover(bool aOver)
	{
		if (Puzzle.Self.mState != Puzzle.eState.Drag || mDragElement == null || mDragElement == this)
		{
			return;
		}
		byte b = Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow];
		if (Puzzle.Self.mEleSprite[b].mPic.spriteName == PuzzleConst.EleName[11])
		{
			Puzzle.Self.mEleSprite[b].mPic.spriteName = PuzzleConst.EleName[(int)(byte)Puzzle.Self.mEleSprite[b].mElement];
		}
		b = Puzzle.Self.mIndexMap[mDragElement.mRange.mCol, mDragElement.mRange.mRow];
		if (Puzzle.Self.mEleSprite[b].mPic.spriteName == PuzzleConst.EleName[11])
		{
			Puzzle.Self.mEleSprite[b].mPic.spriteName = PuzzleConst.EleName[(int)(byte)Puzzle.Self.mEleSprite[b].mElement];
			UISprite mPic = Puzzle.Self.mEleSprite[b].mPic;
			PuzzleCursor.SetPic(mPic.atlas, mPic.spriteName);
		}
		// In the guide the hovered cell must be the next PuzzleTravel cell; reaching the last one
		// marks the path finished.
		if (!GMark.Is(GManData.mPlayer.GameMark, 1))
		{
			if (MNewUserGuide.Self.PuzzleTravel[MNewUserGuide.Self.NowPuzzleTravelStep] != mRange)
			{
				return;
			}
			if (MNewUserGuide.Self.NowPuzzleTravelStep == MNewUserGuide.Self.TravelStepLen - 1)
			{
				MNewUserGuide.Self.bTravelFinish = true;
			}
			if (MNewUserGuide.Self.NowPuzzleTravelStep < MNewUserGuide.Self.TravelStepLen - 1)
			{
				MNewUserGuide.Self.NowPuzzleTravelStep++;
			}
		}
		else
		{
			MNewUserGuide.Self.bTravelFinish = true;
		}
		// Set before the direction check, so a hover rejected below still marks the drag as moved.
		mMoveElement = true;
		if (PuzzleConst.IsCuteEle)
		{
			if (Puzzle.Self.mCuteEleDir == ePuzzleCuteEleDir.None)
			{
				if (!CuteEleFirstMoveDir())
				{
					return;
				}
			}
			else if (!CheckCuteEleMoveDir())
			{
				UISprite mPic2 = Puzzle.Self.mEleSprite[Puzzle.Self.mIndexMap[mRange.mCol, mRange.mRow]].mPic;
				mPic2.color = new Color(255f, 255f, 255f, 255f);
				return;
			}
		}
		// The move is recorded and this tile becomes the drag source, so the piece advances one
		// hover at a time.
		Puzzle.Self.mLastBtn = this;
		Puzzle.Self.AddMoveData(mDragElement.mRange, mRange);
		mDragElement = this;
	}

	public void UpdatePos()
	{
		base.transform.localPosition = GetRowColPos();
	}

	/// <summary>
	/// Row 5 sits at the origin height and larger rows go down: row 7 gives y = -2*ColLen.
	/// Element-change PvE subtracts from OrigPos_2, which mirrors both axes; z is -0.5 in every
	/// case.
	/// </summary>
	private Vector3 GetRowColPos()
	{
		Vector3 result;
		if (MMapChanSys.Self.mMode == ePuzzleMode.PvE)
		{
			result = ((!PuzzleConst.IsEleChange) ? (PuzzleConst.OrigPos + new Vector3(PuzzleConst.RowLen * mRange.mCol, -PuzzleConst.ColLen * (mRange.mRow - 5), -0.5f)) : (PuzzleConst.OrigPos_2 - new Vector3(PuzzleConst.RowLen * mRange.mCol, -PuzzleConst.ColLen * (mRange.mRow - 5), 0.5f)));
		}
		else
		{
			result = PuzzleConst.OrigPos + new Vector3(PuzzleConst.RowLen * mRange.mCol, -PuzzleConst.ColLen * (mRange.mRow - 5), -0.5f);
		}
		return result;
	}

	/// <summary>
	/// Locks the direction from the dragged cell to the hovered one; a larger row on the dragged
	/// cell means the hovered cell is above it. It returns false only when a direction is already
	/// set or both cells are the same.
	/// </summary>
	private bool CuteEleFirstMoveDir()
	{
		if (Puzzle.Self.mCuteEleDir != ePuzzleCuteEleDir.None)
		{
			return false;
		}
		if (mDragElement.mRange.mCol == mRange.mCol && mDragElement.mRange.mRow > mRange.mRow)
		{
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.Up;
		}
		else if (mDragElement.mRange.mCol < mRange.mCol && mDragElement.mRange.mRow > mRange.mRow)
		{
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.RightUp;
		}
		else if (mDragElement.mRange.mCol < mRange.mCol && mDragElement.mRange.mRow == mRange.mRow)
		{
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.Right;
		}
		else if (mDragElement.mRange.mCol < mRange.mCol && mDragElement.mRange.mRow < mRange.mRow)
		{
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.RightDown;
		}
		else if (mDragElement.mRange.mCol == mRange.mCol && mDragElement.mRange.mRow < mRange.mRow)
		{
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.Down;
		}
		else if (mDragElement.mRange.mCol > mRange.mCol && mDragElement.mRange.mRow < mRange.mRow)
		{
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.LeftDown;
		}
		else if (mDragElement.mRange.mCol > mRange.mCol && mDragElement.mRange.mRow == mRange.mRow)
		{
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.Left;
		}
		else
		{
			if (mDragElement.mRange.mCol <= mRange.mCol || mDragElement.mRange.mRow <= mRange.mRow)
			{
				return false;
			}
			Puzzle.Self.mCuteEleDir = ePuzzleCuteEleDir.LeftUp;
		}
		return true;
	}

	/// <summary>
	/// A hover passes only if it keeps the locked relation at any distance, e.g. Right accepts any
	/// cell further right on the same row.
	/// </summary>
	private bool CheckCuteEleMoveDir()
	{
		switch (Puzzle.Self.mCuteEleDir)
		{
		case ePuzzleCuteEleDir.Up:
			if (mDragElement.mRange.mCol == mRange.mCol && mDragElement.mRange.mRow > mRange.mRow)
			{
				return true;
			}
			return false;
		case ePuzzleCuteEleDir.RightUp:
			if (mDragElement.mRange.mCol < mRange.mCol && mDragElement.mRange.mRow > mRange.mRow)
			{
				return true;
			}
			return false;
		case ePuzzleCuteEleDir.Right:
			if (mDragElement.mRange.mCol < mRange.mCol && mDragElement.mRange.mRow == mRange.mRow)
			{
				return true;
			}
			return false;
		case ePuzzleCuteEleDir.RightDown:
			if (mDragElement.mRange.mCol < mRange.mCol && mDragElement.mRange.mRow < mRange.mRow)
			{
				return true;
			}
			return false;
		case ePuzzleCuteEleDir.Down:
			if (mDragElement.mRange.mCol == mRange.mCol && mDragElement.mRange.mRow < mRange.mRow)
			{
				return true;
			}
			return false;
		case ePuzzleCuteEleDir.LeftDown:
			if (mDragElement.mRange.mCol > mRange.mCol && mDragElement.mRange.mRow < mRange.mRow)
			{
				return true;
			}
			return false;
		case ePuzzleCuteEleDir.Left:
			if (mDragElement.mRange.mCol > mRange.mCol && mDragElement.mRange.mRow == mRange.mRow)
			{
				return true;
			}
			return false;
		case ePuzzleCuteEleDir.LeftUp:
			if (mDragElement.mRange.mCol > mRange.mCol && mDragElement.mRange.mRow > mRange.mRow)
			{
				return true;
			}
			return false;
		default:
			return false;
		}
	}
}
/// <summary>
/// Column-row cell value; the constructor takes the column first, and equality compares both
/// fields.
/// </summary>
public struct sRange
{
	public int mRow;

	public int mCol;

	public sRange(int aCol, int aRow)
	{
		mCol = aCol;
		mRow = aRow;
	}

	public string ToString()
	{
		return "(" + mCol + "," + mRow + ")";
	}

	public static bool operator ==(sRange a, sRange b)
	{
		return (a.mCol == b.mCol && a.mRow == b.mRow) ? true : false;
	}

	public static bool operator !=(sRange a, sRange b)
	{
		return (a.mCol == b.mCol && a.mRow == b.mRow) ? false : true;
	}
}
