/*
 * Builds a scrollable list of war entries for one war category (normal, elite, limited-time or YY)
 * and opens the chosen entry's second-level war screen. Awake wires a single template slot, and
 * Init clones it until there are as many slots as wars in kind 0, so Init must run after Awake and
 * before Show. Show starts BuildWar, which picks one of four fill coroutines by mNowState. Each
 * fill coroutine writes slots in order from 0 and stores the war's index in the slot's MItem. A
 * click routes through MainWarToSecondWar and MoveToSecondWar, which use mKindIdx to choose the
 * data table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class MMainWarUI : MBaseUI
{
	private UIDraggablePanel mDraggablePanel;

	/// <summary>
	/// Parallel slot arrays: entry i of every array belongs to the same cloned list item, so they
	/// must always be resized and filled together.
	/// </summary>
	private UIDragPanelContents[] mWarItemAy;

	private UIGrid mGrid;

	private TextMesh[] mWarTextAy;

	private MItem[] mItemAy;

	private UISprite[] mNewClearAy;

	private TweenScale[] mScaleNewAy;

	private UIButtonMessage mSpecialBtn;

	private string mWarKindName;

	private string mTitle;

	private TweenPosition[] mItemPosAy;

	/// <summary>
	/// Number of slots already built; Init only clones slots from this index up to the array
	/// length.
	/// </summary>
	private int mNowCount;

	private TweenPosition mSpecilBtnPos;

	/// <summary>
	/// The list item last clicked; MoveToSecondWar reads its MItem index after the slide animation
	/// ends.
	/// </summary>
	private GameObject mChoiceTargetObj;

	private GameObject[] mBossPicAy;

	public eWarState mNowState;

	/// <summary>
	/// Table selector read by MoveToSecondWar: values below 3 index mWarIDAy directly, 3 means the
	/// YY table, and values above 3 index mWarIDAy at one less.
	/// </summary>
	private int mKindIdx;

	private UISprite[] mMarkAy;

	private void Awake()
	{
		// Grid and draggable panel share the "Frame" child; every fill coroutine repositions both
		// after filling slots.
		this.mGrid = this.GetComponent<UIGrid>("Frame");
		this.mDraggablePanel = this.GetComponent<UIDraggablePanel>("Frame");
		this.mWarItemAy = new UIDragPanelContents[1];
		this.mWarTextAy = new TextMesh[1];
		this.mItemAy = new MItem[1];
		this.mNewClearAy = new UISprite[1];
		this.mScaleNewAy = new TweenScale[1];
		this.mItemPosAy = new TweenPosition[1];
		this.mBossPicAy = new GameObject[1];
		this.mMarkAy = new UISprite[1];
		// Only slot 0 exists at this point; the arrays are grown now but slots 1 and up stay null
		// until Init clones them.
		this.mNowCount = 1;
		this.ReSizeArray();
		this.mWarItemAy[0] = this.GetComponent<UIDragPanelContents>("Frame/Frame");
		this.mWarItemAy[0].GetComponent<BoxCollider>().size = new Vector3(650f, 130f, 1f);
		this.mWarTextAy[0] = this.mWarItemAy[0].GetComponent<TextMesh>("Word_WarName");
		this.mMarkAy[0] = this.mWarItemAy[0].GetComponent<UISprite>("Mark");
		// English and Korean names use a smaller character size, and clones inherit this setting
		// from the template.
		if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
		{
			this.mWarTextAy[0].characterSize = 6f;
		}
		TDynamicTextManager.Self.AddFont(this.mWarTextAy[0]);
		// Components added to the template here (MItem, the badge TweenScale, the BossPic child,
		// the click message) are copied into every clone, which is why Init can look them up
		// instead of adding them.
		this.mItemAy[0] = this.mWarItemAy[0].AddComponent<MItem>();
		this.mNewClearAy[0] = this.mWarItemAy[0].GetComponent<UISprite>("New");
		this.mBossPicAy[0] = new GameObject("BossPic");
		this.mWarItemAy[0].AddChild(this.mBossPicAy[0]);
		this.mBossPicAy[0].LocalScale(new Vector3(0.9f, 0.9f, 1f));
		this.mBossPicAy[0].LocalPostion(new Vector3(-234.5809f, -8.11806f, 31.65904f));
		// Must run after mNewClearAy[0] is assigned, since it adds the tween to that sprite.
		this.SetNewScale();
		UIButtonMessage uIButtonMessage = this.mWarItemAy[0].AddComponent<UIButtonMessage>();
		uIButtonMessage.target = base.gameObject;
		uIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
		// Clicks call MainWarToSecondWar on this object, passing the clicked item.
		uIButtonMessage.functionName = "MainWarToSecondWar";
		this.mNowState = eWarState.Normal;
		this.mTitle = TUITextManager.Self.GetUIText(10010);
	}

	private void ReSizeArray()
	{
		// Slot count comes from the number of wars in kind 0; arrays only ever grow, never shrink.
		int num = TFileWar.Self.mWarIDAy[0].War.Length;
		if (this.mNowCount < num)
		{
			Array.Resize<UIDragPanelContents>(ref this.mWarItemAy, num);
			Array.Resize<TextMesh>(ref this.mWarTextAy, num);
			Array.Resize<MItem>(ref this.mItemAy, num);
			Array.Resize<UISprite>(ref this.mNewClearAy, num);
			Array.Resize<TweenScale>(ref this.mScaleNewAy, num);
			Array.Resize<TweenPosition>(ref this.mItemPosAy, num);
			Array.Resize<GameObject>(ref this.mBossPicAy, num);
			Array.Resize<UISprite>(ref this.mMarkAy, num);
		}
	}

	public void Init()
	{
		this.ReSizeArray();
		for (int i = this.mNowCount; i < this.mWarItemAy.Length; i++)
		{
			// Each clone copies slot 0 and is parented to the draggable panel, with scale and
			// position reset so the grid can place it.
			this.mWarItemAy[i] = GBuild.BuildGameObject(this.mWarItemAy[0].gameObject).GetComponent<UIDragPanelContents>();
			this.mDraggablePanel.AddChild(this.mWarItemAy[i].gameObject);
			this.mWarItemAy[i].transform.localScale = Vector3.one;
			this.mWarItemAy[i].transform.localPosition = Vector3.zero;
			// The eight-digit zero-padded suffix (slot 3 gets "...00000003") keeps names unique
			// and in slot order.
			this.mWarItemAy[i].name = this.mWarItemAy[0].gameObject.name + string.Format("{0:00000000}", i);
			this.mWarTextAy[i] = this.mWarItemAy[i].GetComponent<TextMesh>("Word_WarName");
			this.mItemAy[i] = this.mWarItemAy[i].GetComponent<MItem>();
			this.mNewClearAy[i] = this.mWarItemAy[i].GetComponent<UISprite>("New");
			this.mScaleNewAy[i] = this.mNewClearAy[i].GetComponent<TweenScale>();
			this.mBossPicAy[i] = this.mWarItemAy[i].FindChild("BossPic").gameObject;
			this.mMarkAy[i] = this.mWarItemAy[i].GetComponent<UISprite>("Mark");
		}
		this.mNowCount = this.mWarItemAy.Length;
	}

	private void MainWarToSecondWar(GameObject iObj)
	{
		// Stored because the slide animation finishes later and calls MoveToSecondWar without
		// arguments.
		this.mChoiceTargetObj = iObj;
		TMainUIManger.Self.mUI.RetrunBack(null, string.Empty);
		if (!GMark.Is(GManData.mPlayer.GameMark, GMark.eGameMark.Tutorial))
		{
			// When the player's game mark lacks the Tutorial flag, the guide step advances before
			// the slide starts.
			MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_3;
		}
		// Slides this panel away; "MoveToSecondWar" is the callback name run when the move ends.
		base.Move(base.gameObject, "MoveToSecondWar", new Vector3(724.29f, 0f, 0f));
	}

	private void MoveToSecondWar()
	{
		if (!GMark.Is(GManData.mPlayer.GameMark, GMark.eGameMark.Tutorial))
		{
			// When the Tutorial flag is absent, the kind is forced to 1 and NFID is set to 9001 or
			// 9002 by the guide's WarStepTmp, overriding the player's progress.
			this.mKindIdx = 1;
			if (MNewUserGuide.Self.WarStepTmp == 0)
			{
				GManData.mPlayer.NFID = 9001;
			}
			else
			{
				GManData.mPlayer.NFID = 9002;
			}
			MNewUserGuide.Self.bShowWhenSecondWarUI = true;
		}
		// mIdx is the war index k written by the fill coroutine, not the slot number, so it
		// indexes War directly.
		int mIdx = this.mChoiceTargetObj.GetComponent<MItem>().mIdx;
		if (this.mKindIdx < 3)
		{
			TFileWarDataC tFileWarDataC = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[this.mKindIdx].War[mIdx].SecondWarAy[0]);
			TSecondWarManager.Self.Show(TFileWar.Self.mWarIDAy[this.mKindIdx].War[mIdx].SecondWarAy, TUITextManager.Self.GetUIText(tFileWarDataC.MWNID), this.mKindIdx);
		}
		else if (this.mKindIdx > 3)
		{
			// EliteNormalWar sets mKindIdx to 4, so this reads mWarIDAy[3].
			TFileWarDataC tFileWarDataC2 = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[this.mKindIdx - 1].War[mIdx].SecondWarAy[0]);
			TSecondWarManager.Self.Show(TFileWar.Self.mWarIDAy[this.mKindIdx - 1].War[mIdx].SecondWarAy, TUITextManager.Self.GetUIText(tFileWarDataC2.MWNID), this.mKindIdx);
		}
		else
		{
			// mKindIdx == 3 is only set by YYWar and reads the single YY war kind.
			TFileYYWarDataC tFileYYWarDataC = TFileYYWar.Self.FindWar(TFileYYWar.Self.mWarIDAy[0].War[mIdx].SecondWarAy[0]);
			TSecondWarManager.Self.Show(TFileYYWar.Self.mWarIDAy[0].War[mIdx].SecondWarAy, TUITextManager.Self.GetUIText(tFileYYWarDataC.MNAID), this.mKindIdx);
		}
		// Hidden only after the second-war screen has been asked to show.
		base.gameObject.SetActive(false);
	}

	public void FreeUI()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public override void Show()
	{
		MGameSys.DoStartCoroutine(this.BuildWar());
	}

	public IEnumerator BuildWar()
	{
		// Registers this screen as current before filling, so back navigation targets it.
		TMainUIManger.Self.mUI.mNowUI = this;
		base.gameObject.SetActive(true);
		this.mDraggablePanel.ResetPosition();
		this.mGrid.Reposition();
		// Grid object is switched off then on again; each fill coroutine later activates it and
		// repositions the grid.
		this.mGrid.gameObject.SetActive(false);
		this.mGrid.gameObject.active = true;
		if (this.mNowState == eWarState.Normal)
		{
			yield return MGameSys.DoStartCoroutine(this.NormalWar());
		}
		else if (this.mNowState == eWarState.Specil)
		{
			yield return MGameSys.DoStartCoroutine(this.LimitedActive());
		}
		else if (this.mNowState == eWarState.YY)
		{
			yield return MGameSys.DoStartCoroutine(this.YYWar());
		}
		else if (this.mNowState == eWarState.EliteNormal)
		{
			yield return MGameSys.DoStartCoroutine(this.EliteNormalWar());
		}
		// Back button calls MainWarToWarKind with the title the fill coroutine just set.
		TMainUIManger.Self.BackBtn("MainWarToWarKind", base.gameObject, this.mTitle);
		// "ShowFinish" runs when the show animation ends.
		base.Show(base.gameObject, "ShowFinish");
		yield break;
	}

	private void MainWarToWarKind()
	{
		// Reactivates the war-kind screen before this one is hidden and control returns to it.
		TWarKindManager.Self.mUI.gameObject.SetActive(true);
		base.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(TWarKindManager.Self.mUI.gameObject, "ToWarKind");
	}

	private void SetNewScale()
	{
		this.mScaleNewAy[0] = this.mNewClearAy[0].AddComponent<TweenScale>();
		// The "New" badge pulses between these sizes; it is left disabled here and enabled only on
		// slots marked New.
		this.mScaleNewAy[0].from = new Vector3(70f, 35f, 1f);
		this.mScaleNewAy[0].to = new Vector3(80f, 45f, 1f);
		this.mScaleNewAy[0].style = UITweener.Style.PingPong;
		this.mScaleNewAy[0].duration = 0.5f;
		this.mScaleNewAy[0].enabled = false;
	}

	private void ChangeWarKind()
	{
		// Cycles Normal → EliteNormal → Specil → YY → Normal, then slides out with "Show" as the
		// callback so the list rebuilds for the new state.
		if (this.mNowState == eWarState.Normal)
		{
			this.mNowState = eWarState.EliteNormal;
		}
		else if (this.mNowState == eWarState.EliteNormal)
		{
			this.mNowState = eWarState.Specil;
		}
		else if (this.mNowState == eWarState.Specil)
		{
			this.mNowState = eWarState.YY;
		}
		else if (this.mNowState == eWarState.YY)
		{
			this.mNowState = eWarState.Normal;
		}
		base.Move(base.gameObject, "Show", new Vector3(724.29f, 0f, 0f));
		TMainUIManger.Self.mUI.RetrunBack(null, string.Empty);
	}

	/// <summary>
	/// Mark sprite per war type, indexed by the table's MKind or WKF cast to int; index 0 gives an
	/// empty sprite name.
	/// </summary>
	private string[] mMarkNameAy = new string[]
	{
		string.Empty,
		"Mark_3",
		"Mark_1",
		"Mark_2",
		"Mark_5",
		"Mark_4",
		"Mark_6"
	};

	private IEnumerator NormalWar()
	{
		int aLevel = 0;
		int aCount = 0;
		// NFID acts as the player's normal progress: a war is reached when its second-war IDs are
		// compared against it.
		aLevel = GManData.mPlayer.NFID;
		this.mWarKindName = TUITextManager.Self.GetUIText(10300);
		this.mTitle = TUITextManager.Self.GetUIText(10010);
		int aKindIDX = -1;
		// Finds the first kind whose first second war has WKD 1; that index becomes mKindIdx,
		// while the rows below come from TFileWar.sNowWarKind.
		for (int i = 0; i < TFileWar.Self.mWarIDAy.Length; i++)
		{
			int aID = TFileWar.Self.mWarIDAy[i].War[0].SecondWarAy[0];
			if (TFileWar.Self.mWar.FindData(aID).WKD == 1)
			{
				aKindIDX = i;
				break;
			}
		}
		if (aKindIDX < 0)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200016), string.Empty, null);
			yield break;
		}
		this.mKindIdx = aKindIDX;
		TFileWarKind aWarData = TFileWar.Self.mWarIDAy[TFileWar.sNowWarKind];
		// Every slot is hidden first so slots left over from a previous category stay hidden.
		int aLen = this.mItemAy.Length;
		for (int j = 0; j < aLen; j++)
		{
			this.mItemAy[j].gameObject.SetActive(false);
		}
		if (TFileWar.Self.mWarIDAy[TFileWar.sNowWarKind].War.Length < aLen)
		{
			aLen = TFileWar.Self.mWarIDAy[TFileWar.sNowWarKind].War.Length;
		}
		// Walks wars from last to first, so the latest war fills slot 0 and appears at the top.
		for (int k = aLen - 1; k >= 0; k--)
		{
			// For kind 0 only wars whose first second-war ID is at most NFID are listed; any other
			// kind lists every war.
			if (TFileWar.sNowWarKind != 0 || aWarData.War[k].SecondWarAy[0] <= aLevel)
			{
				int aMaxIdx = aWarData.War[k].SecondWarAy.Length;
				// Example: SecondWarAy {101,102,103} with NFID 102 shows New (103 ≥ 102); with
				// NFID 104 it shows Clear.
				if (aWarData.War[k].SecondWarAy[aMaxIdx - 1] >= aLevel)
				{
					this.mNewClearAy[aCount].gameObject.SetActive(true);
					this.mNewClearAy[aCount].spriteName = "New";
					this.mScaleNewAy[aCount].enabled = true;
				}
				else
				{
					this.mNewClearAy[aCount].gameObject.SetActive(true);
					this.mNewClearAy[aCount].spriteName = "Clear";
					this.mScaleNewAy[aCount].enabled = false;
				}
				this.mWarItemAy[aCount].gameObject.SetActive(true);
				// Name, mark and boss come from the last second war of the entry.
				TFileWarDataC aData = TFileWar.Self.FindWar(aWarData.War[k].SecondWarAy[aWarData.War[k].SecondWarAy.Length - 1]);
				this.mMarkAy[aCount].spriteName = this.mMarkNameAy[(int)aData.MKind];
				this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
				this.mItemAy[aCount].mIdx = k;
				// Waits for each boss picture before filling the next slot, so items appear one at
				// a time.
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
				aCount++;
			}
		}
		this.mGrid.gameObject.SetActive(true);
		this.mDraggablePanel.ResetPosition();
		this.mGrid.Reposition();
		// Drag contents stay disabled unless five or more items were filled, so a short list
		// cannot be scrolled.
		for (int l = 0; l < this.mWarItemAy.Length; l++)
		{
			this.mWarItemAy[l].enabled = false;
		}
		if (aCount >= 5)
		{
			for (int m = 0; m < this.mWarItemAy.Length; m++)
			{
				this.mWarItemAy[m].enabled = true;
			}
		}
		yield break;
	}

	private IEnumerator EliteNormalWar()
	{
		int aNormalLevel = 0;
		int aEliteLevel = 0;
		int aCount = 0;
		aNormalLevel = GManData.mPlayer.NFID;
		// SFID acts as elite progress; 0 is treated as the first elite ID, 45101.
		aEliteLevel = GManData.mPlayer.SFID;
		if (aEliteLevel == 0)
		{
			aEliteLevel = 45101;
		}
		this.mWarKindName = TUITextManager.Self.GetUIText(10011);
		this.mTitle = TUITextManager.Self.GetUIText(10300);
		int aKindIDX = -1;
		for (int i = 0; i < TFileWar.Self.mWarIDAy.Length; i++)
		{
			int aID = TFileWar.Self.mWarIDAy[i].War[0].SecondWarAy[0];
			// Elite rows come from the first kind whose first second war has WKD 7, but mKindIdx
			// is fixed at 4 so the click reads mWarIDAy[3].
			if (TFileWar.Self.mWar.FindData(aID).WKD == 7)
			{
				aKindIDX = i;
				break;
			}
		}
		if (aKindIDX < 0)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200016), string.Empty, null);
			yield break;
		}
		this.mKindIdx = 4;
		TFileWarKind aWarData = TFileWar.Self.mWarIDAy[aKindIDX];
		int aLen = this.mItemAy.Length;
		for (int j = 0; j < aLen; j++)
		{
			this.mItemAy[j].gameObject.SetActive(false);
		}
		if (TFileWar.Self.mWarIDAy[aKindIDX].War.Length < aLen)
		{
			aLen = TFileWar.Self.mWarIDAy[aKindIDX].War.Length;
		}
		for (int k = aLen - 1; k >= 0; k--)
		{
			if (TFileWar.sNowWarKind != 0 || aWarData.War[k].SecondWarAy[0] <= aEliteLevel)
			{
				TFileWarDataC aTmpData = TFileWar.Self.FindWar(aWarData.War[k].SecondWarAy[0]);
				// Elite IDs sit 45000 above normal ones, so an elite war also needs normal
				// progress: with NFID 102 the cut-off is 45102.
				if (TFileWar.sNowWarKind != 0 || aWarData.War[k].SecondWarAy[0] <= aNormalLevel + 45000)
				{
					int aMaxIdx = aWarData.War[k].SecondWarAy.Length;
					// Example: NFID 102, SFID 0 gives elite 45101; for {45101,45102}, 45102 ≥
					// 45101 and 45101 < 45102, so it shows New.
					if (aWarData.War[k].SecondWarAy[aMaxIdx - 1] >= aEliteLevel && aEliteLevel < aNormalLevel + 45000)
					{
						this.mNewClearAy[aCount].gameObject.SetActive(true);
						this.mNewClearAy[aCount].spriteName = "New";
						this.mScaleNewAy[aCount].enabled = true;
					}
					else
					{
						this.mNewClearAy[aCount].gameObject.SetActive(true);
						this.mNewClearAy[aCount].spriteName = "Clear";
						this.mScaleNewAy[aCount].enabled = false;
					}
					this.mWarItemAy[aCount].gameObject.SetActive(true);
					TFileWarDataC aData = TFileWar.Self.FindWar(aWarData.War[k].SecondWarAy[aWarData.War[k].SecondWarAy.Length - 1]);
					this.mMarkAy[aCount].spriteName = this.mMarkNameAy[(int)aData.MKind];
					this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
					this.mItemAy[aCount].mIdx = k;
					yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
					aCount++;
				}
			}
		}
		this.mGrid.gameObject.SetActive(true);
		this.mDraggablePanel.ResetPosition();
		this.mGrid.Reposition();
		for (int l = 0; l < this.mWarItemAy.Length; l++)
		{
			this.mWarItemAy[l].enabled = false;
		}
		if (aCount >= 5)
		{
			for (int m = 0; m < this.mWarItemAy.Length; m++)
			{
				this.mWarItemAy[m].enabled = true;
			}
		}
		yield break;
	}

	private IEnumerator LimitedActive()
	{
		int aCount = 0;
		this.mWarKindName = TUITextManager.Self.GetUIText(10268);
		this.mTitle = TUITextManager.Self.GetUIText(10011);
		int aKindIDX = -1;
		for (int i = 0; i < TFileWar.Self.mWarIDAy.Length; i++)
		{
			int aID = TFileWar.Self.mWarIDAy[i].War[0].SecondWarAy[0];
			// Limited wars are the first kind whose first second war has WKD 4.
			if (TFileWar.Self.mWar.FindData(aID).WKD == 4)
			{
				aKindIDX = i;
				break;
			}
		}
		if (aKindIDX < 0)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200017), string.Empty, null);
			this.mNowState = eWarState.Normal;
			yield return MGameSys.DoStartCoroutine(this.NormalWar());
		}
		else
		{
			this.mKindIdx = aKindIDX;
			TFileWarKind aWarData = TFileWar.Self.mWarIDAy[aKindIDX];
			int aLen = this.mItemAy.Length;
			for (int i2 = 0; i2 < aLen; i2++)
			{
				this.mItemAy[i2].gameObject.SetActive(false);
			}
			// The war count is not capped by the slot count here, unlike the other fill
			// coroutines.
			aLen = TFileWar.Self.mWarIDAy[aKindIDX].War.Length;
			for (int j = 0; j < aLen; j++)
			{
				// Times come from the bonus-time row of each war's last second war, and only rows
				// with BKD 5 are considered.
				TFileWarDataC aData = TFileWar.Self.FindWar(aWarData.War[j].SecondWarAy[aWarData.War[j].SecondWarAy.Length - 1]);
				TFileMissonBonusTimeC aBonusTimeData = TFileMBonusTime.Self.mData.FindData(aData.ID);
				if (aBonusTimeData.BKD == 5)
				{
					DayOfWeek aDay = GManData.mSeverTime.DotNETDateTime.DayOfWeek;
					int aHour = GManData.mSeverTime.DotNETDateTime.Hour;
					// A nonzero WKD is a weekly slot (1 = Monday … 7 = Sunday); zero means an
					// absolute start/end date range.
					if (aBonusTimeData.WKD != 0)
					{
						switch (aDay)
						{
						case DayOfWeek.Monday:
							// Hours are inclusive at both ends: with WStartH 12, WEndH 14, a
							// Monday at 14:30 has Hour 14 and matches.
							if (aBonusTimeData.WKD == 1 && aBonusTimeData.WStartH <= aHour && aBonusTimeData.WEndH >= aHour)
							{
								// Limited entries never show the New/Clear badge, and their mark
								// sprite is left as set by earlier fills.
								this.mNewClearAy[aCount].gameObject.SetActive(false);
								this.mWarItemAy[aCount].gameObject.SetActive(true);
								this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
								this.mItemAy[aCount].mIdx = j;
								yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
								aCount++;
							}
							break;
						case DayOfWeek.Tuesday:
							if (aBonusTimeData.WKD == 2 && aBonusTimeData.WStartH <= aHour && aBonusTimeData.WEndH >= aHour)
							{
								this.mNewClearAy[aCount].gameObject.SetActive(false);
								this.mWarItemAy[aCount].gameObject.SetActive(true);
								this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
								this.mItemAy[aCount].mIdx = j;
								yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
								aCount++;
							}
							break;
						case DayOfWeek.Wednesday:
							if (aBonusTimeData.WKD == 3 && aBonusTimeData.WStartH <= aHour && aBonusTimeData.WEndH >= aHour)
							{
								this.mNewClearAy[aCount].gameObject.SetActive(false);
								this.mWarItemAy[aCount].gameObject.SetActive(true);
								this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
								this.mItemAy[aCount].mIdx = j;
								yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
								aCount++;
							}
							break;
						case DayOfWeek.Thursday:
							if (aBonusTimeData.WKD == 4 && aBonusTimeData.WStartH <= aHour && aBonusTimeData.WEndH >= aHour)
							{
								this.mNewClearAy[aCount].gameObject.SetActive(false);
								this.mWarItemAy[aCount].gameObject.SetActive(true);
								this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
								this.mItemAy[aCount].mIdx = j;
								yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
								aCount++;
							}
							break;
						case DayOfWeek.Friday:
							if (aBonusTimeData.WKD == 5 && aBonusTimeData.WStartH <= aHour && aBonusTimeData.WEndH >= aHour)
							{
								Debug.Log(aBonusTimeData.WStartH);
								this.mNewClearAy[aCount].gameObject.SetActive(false);
								this.mWarItemAy[aCount].gameObject.SetActive(true);
								this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
								this.mItemAy[aCount].mIdx = j;
								yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
								aCount++;
							}
							break;
						case DayOfWeek.Saturday:
							if (aBonusTimeData.WKD == 6 && aBonusTimeData.WStartH <= aHour && aBonusTimeData.WEndH >= aHour)
							{
								this.mNewClearAy[aCount].gameObject.SetActive(false);
								this.mWarItemAy[aCount].gameObject.SetActive(true);
								this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
								this.mItemAy[aCount].mIdx = j;
								yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss, aData.EID, aData.EID));
								aCount++;
							}
							break;
						case DayOfWeek.Sunday:
							if (aBonusTimeData.WKD == 7 && aBonusTimeData.WStartH <= aHour && aBonusTimeData.WEndH >= aHour)
							{
								this.mNewClearAy[aCount].gameObject.SetActive(false);
								this.mWarItemAy[aCount].gameObject.SetActive(true);
								this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
								this.mItemAy[aCount].mIdx = j;
								yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss));
								aCount++;
							}
							break;
						}
					}
					else
					{
						// Both bounds use whole hours with zero minutes, and the check against
						// server time is inclusive at both ends.
						TDateTime aStartTime = new TDateTime(new DateTime(aBonusTimeData.StartYear, aBonusTimeData.StartMonth, aBonusTimeData.StartDay, aBonusTimeData.StartHour, 0, 0));
						TDateTime aEndTime = new TDateTime(new DateTime(aBonusTimeData.EndYear, aBonusTimeData.EndMonth, aBonusTimeData.EndDay, aBonusTimeData.EndHour, 0, 0));
						if (GManData.mSeverTime.DotNETDateTime >= aStartTime.DotNETDateTime && GManData.mSeverTime.DotNETDateTime <= aEndTime.DotNETDateTime)
						{
							this.mNewClearAy[aCount].gameObject.SetActive(false);
							this.mWarItemAy[aCount].gameObject.SetActive(true);
							this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MWNID).ToHtmlColor("#ffff99");
							this.mItemAy[aCount].mIdx = j;
							yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], (int)aData.Boss));
							aCount++;
						}
					}
				}
			}
			this.mGrid.gameObject.SetActive(true);
			this.mDraggablePanel.ResetPosition();
			this.mGrid.Reposition();
			for (int j2 = 0; j2 < this.mWarItemAy.Length; j2++)
			{
				this.mWarItemAy[j2].enabled = false;
			}
			// Same threshold as elsewhere: more than four items makes the list draggable.
			if (aCount > 4)
			{
				for (int j3 = 0; j3 < this.mWarItemAy.Length; j3++)
				{
					this.mWarItemAy[j3].enabled = true;
				}
			}
		}
		yield break;
	}

	private IEnumerator YYWar()
	{
		int aLevel = 0;
		int aCount = 0;
		// Reputation is the gate: a YY war is listed only if its first second war's RLM is at most
		// this value.
		aLevel = (int)GManData.mPlayer.Reputation;
		this.mWarKindName = TUITextManager.Self.GetUIText(10010);
		this.mTitle = TUITextManager.Self.GetUIText(10268);
		int aKindIDX = -1;
		for (int i = 0; i < TFileYYWar.Self.mWarIDAy[0].War.Length; i++)
		{
			int aID = TFileYYWar.Self.mWarIDAy[0].War[i].SecondWarAy[0];
			// Used only to learn whether any YY war is unlocked; the found index is not used for
			// the rows.
			if (TFileYYWar.Self.mWar.FindData(aID).RLM <= aLevel)
			{
				aKindIDX = i;
				break;
			}
		}
		if (aKindIDX < 0)
		{
			// With no unlocked YY war the screen falls back to the normal list and mNowState
			// becomes Normal.
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200177), string.Empty, null);
			this.mNowState = eWarState.Normal;
			yield return MGameSys.DoStartCoroutine(this.NormalWar());
		}
		else
		{
			this.mKindIdx = 3;
			TFileWarKind aWarData = TFileYYWar.Self.mWarIDAy[0];
			int aLen = this.mItemAy.Length;
			for (int i2 = 0; i2 < aLen; i2++)
			{
				this.mItemAy[i2].gameObject.SetActive(false);
			}
			if (aWarData.War.Length < aLen)
			{
				aLen = aWarData.War.Length;
			}
			// Same reverse order as the other lists, newest war at the top; YY entries never show
			// the New/Clear badge.
			for (int j = aLen - 1; j >= 0; j--)
			{
				if (TFileYYWar.Self.mWar.FindData(aWarData.War[j].SecondWarAy[0]).RLM <= aLevel)
				{
					int aMaxIdx = aWarData.War[j].SecondWarAy.Length;
					this.mNewClearAy[aCount].gameObject.SetActive(false);
					this.mWarItemAy[aCount].gameObject.SetActive(true);
					TFileYYWarDataC aData = TFileYYWar.Self.FindWar(aWarData.War[j].SecondWarAy[aWarData.War[j].SecondWarAy.Length - 1]);
					// WKF selects the mark sprite, so it must be 0 to 6 to index mMarkNameAy.
					this.mMarkAy[aCount].spriteName = this.mMarkNameAy[(int)aData.WKF];
					this.mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.MNAID).ToHtmlColor("#ffff99");
					this.mItemAy[aCount].mIdx = j;
					// The boss picture uses the monster ID in HMT entry 4 of the last second war.
					yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mBossPicAy[aCount], aData.HMT[4].MID));
					aCount++;
				}
			}
			this.mGrid.gameObject.SetActive(true);
			this.mDraggablePanel.ResetPosition();
			this.mGrid.Reposition();
			for (int k = 0; k < this.mWarItemAy.Length; k++)
			{
				this.mWarItemAy[k].enabled = false;
			}
			if (aCount >= 5)
			{
				for (int l = 0; l < this.mWarItemAy.Length; l++)
				{
					this.mWarItemAy[l].enabled = true;
				}
			}
		}
		yield break;
	}

	private void ShowFinish()
	{
		// Runs after the show animation; when the Tutorial flag is absent the new-user guide moves
		// to its next lobby step.
		if (!GMark.Is(GManData.mPlayer.GameMark, GMark.eGameMark.Tutorial))
		{
			MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_4;
		}
	}
}
