/*
 * Shows the five boxes of one prize group, lets the player claim a box, and offers a paid reset of
 * the group's boxes. SetWarPrizeDetail fills in the names, moves the button IDs to the group's
 * range (1-5 or 6-10) and sets the back-button text; WarPrizeToDetail then registers the back and
 * reset buttons. Box sprites depend on mWarID from MWarPrize and on the PushMapTBoxMark bits.
 * Rcv_ResetBox sets the group's bits and redraws its sprites.
 */
using System;
using UnityEngine;

public class MWarPrizeDetail : MBaseUI
{
	private UIButtonMessage[] mDetailBtnEventAy;
	private MItem[] mDetailBtnAy;
	private string BackBtnText;
	private int mMaxCount = 5;

	//===初始化版型===//
	public void Init()
	{
		mDetailBtnEventAy = new UIButtonMessage[mMaxCount];
		mDetailBtnAy = new MItem[mMaxCount];

		for (int i = 0; i < mMaxCount; ++i)
		{
			// Buttons bind to BoxBtn_1..BoxBtn_5 with starting IDs 1..5; SetWarPrizeDetail
			// overwrites these IDs for each group.
			mDetailBtnEventAy[i] = this.AddComponent<UIButtonMessage>("BoxBtn_" + (1 + i));
			mDetailBtnEventAy[i].trigger = UIButtonMessage.Trigger.OnClick;
			mDetailBtnEventAy[i].target = this.gameObject;
			mDetailBtnEventAy[i].functionName = "GetPrizeBtnEvent";
			mDetailBtnAy[i] = mDetailBtnEventAy[i].AddComponent<MItem>();
			mDetailBtnAy[i].mID = 1 + i;
		}

		this.GetComponent<TextMesh>("Word").text = TUITextManager.Self.GetUIText(10257).ToHtmlColor("#000000");
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("Word"));
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("BoxBtn_1/Word"));
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("BoxBtn_2/Word"));
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("BoxBtn_3/Word"));
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("BoxBtn_4/Word"));
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("BoxBtn_5/Word"));

	}

	//===釋放===//
	public void Free()
	{
		GameObject.Destroy(gameObject);
	}

	/* ====================================================
	//==========		Callback Event		==========
	====================================================*/
	//		-------		WarPrizeToDetail		-------
	public void WarPrizeToDetail()
	{
		TWarPrizeDetailManager.Self.mUI.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.mNowUI = this;
		// The back button calls DetailToWarPrize and the extra button calls ResetBoxBtnEvent.
		// BackBtnText is whatever the last SetWarPrizeDetail call stored.
		TMainUIManger.Self.BackBtn("DetailToWarPrize", gameObject, BackBtnText, "ResetBoxBtnEvent", gameObject, TUITextManager.Self.GetUIText(10019), 0);
	}

	//		-------		DetailToWarPrize		-------
	public void DetailToWarPrize()
	{
		TWarPrizeManager.Self.mUI.gameObject.SetActive(true);

		TWarPrizeDetailManager.Self.mUI.gameObject.SetActive(false);

		// Returning goes through ToWarPrizeInfo, which rereads mWarID and refreshes the list
		// screen.
		TMainUIManger.Self.mUI.RetrunBack(TWarPrizeManager.Self.mUI.gameObject, "ToWarPrizeInfo");
	}

	//		-------		SetWarPrizeDetail		-------
	public void SetWarPrizeDetail(byte iKind)
	{
		// Each kind reads five push-war records spaced 100 IDs apart (kind 1 from 40001, kind 2
		// from 40501) and appends text 10257 to each name. Any other kind only logs and leaves the
		// labels unchanged.
		switch (iKind)
		{
			case 1:
				this.GetComponent<TextMesh>("BoxBtn_1/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40001).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_2/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40101).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_3/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40201).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_4/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40301).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_5/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40401).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				break;
			case 2:
				this.GetComponent<TextMesh>("BoxBtn_1/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40501).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_2/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40601).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_3/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40701).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_4/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40801).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				this.GetComponent<TextMesh>("BoxBtn_5/Word").text = TUITextManager.Self.GetUIText(TFilePushWar.Self.mData.FindData(40901).MWarNameID) + TUITextManager.Self.GetUIText(10257);
				break;
			default:
				Debug.Log("SetWarPrizeDetail Error");
				break;
		}
		for (int i = 0; i < mMaxCount; ++i)
		{
			// Kind 1 gives IDs 1..5 and kind 2 gives 6..10; for example, kind 2, slot 3 gives
			// (2-1)*5+1+3 = 9.
			mDetailBtnAy[i].mID = (iKind - 1) * 5 + 1 + i;
			SetBoxPic(mDetailBtnAy[i].mID);
		}

		switch (iKind)
		{
			case 1:
				BackBtnText = TUITextManager.Self.GetUIText(10258);
				break;
			case 2:
				BackBtnText = TUITextManager.Self.GetUIText(10259);
				break;
			// An unknown kind keeps the previous BackBtnText.
			default:
				Debug.Log("設定錯誤:" + iKind);
				break;
		}
	}

	//		-------		SetBoxPic		-------
	public void SetBoxPic(int mId)
	{
		ushort mWarID = TWarPrizeManager.Self.mUI.mWarID;

		// Maps a box ID from 1..10 back to its slot 0..4: ID 9 gives 8, then 8-5 = 3. Slot 4, the
		// fifth box, uses sprite set 2; the other slots use set 1.
		int vId = mId - 1;
		if (vId > mMaxCount - 1)
		{
			vId = vId - mMaxCount;
		}
		byte vMaxMapKind = 1;

		if (vId == 4)
		{
			vMaxMapKind = 2;
		}



		// The slot's current mID is compared here, not mId, so the slots must already hold the
		// group's IDs. Suffix _1 marks a box beyond mWarID, _2 a box whose mark bit mId-1 is set,
		// and _3 any other box; for example, mWarID 7 with ID 9 gives _1.
		if (mDetailBtnAy[vId].mID > mWarID)
		{
			mDetailBtnEventAy[vId].GetComponent<UISprite>("Box").spriteName = "Box_" + vMaxMapKind + "_1";
		}
		else if (GMark.Is(GManData.mPlayer.PushMapTBoxMark, mId - 1))
		{
			mDetailBtnEventAy[vId].GetComponent<UISprite>("Box").spriteName = "Box_" + vMaxMapKind + "_2";
		}
		else
		{
			mDetailBtnEventAy[vId].GetComponent<UISprite>("Box").spriteName = "Box_" + vMaxMapKind + "_3";
		}
	}

	//		-------		GetPrizeBtnEvent		-------
	public void GetPrizeBtnEvent(GameObject iObj)
	{
		if (iObj == null)
			return;

		MItem CSC = iObj.GetComponent<MItem>();

		// No sprite changes here; only the box ID is sent.
		GMsgStore.Send_GetPrizeBox_Msg((byte)CSC.mID);
 	}

	//		-------		ResetBoxBtnEvent		-------
	public void ResetBoxBtnEvent()
	{
		// Allowed resets for VIP levels 0..10, indexed by KeepData.VIP; vValue is the number left.
		// For example, VIP 3 allows 2, so RFCTN 1 leaves 1.
		byte[] vAllRFCTN = { 1, 1, 2, 2, 3, 3, 4, 5, 10, 10, 10 };
		int vVipNeedResetBoxNum = vAllRFCTN[GManData.mPlayer.KeepData.VIP];

		int vValue = vVipNeedResetBoxNum - GManData.mPlayer.RFCTN;

		TInfoBoxData mData;


		mData.MiddleText = string.Empty;
		mData.MiddleEvent = null;

		// While resets remain, a yes/no box shows the used count, remaining count and cost, and
		// yes triggers OnResetBox. Otherwise a single-button notice shows the counts and triggers
		// nothing.
		if (GManData.mPlayer.RFCTN < vVipNeedResetBoxNum)
		{
			mData.BoxType = eBoxType.TwoBtn;
			mData.OkText = TUITextManager.Self.GetUIText(100001);//是
			mData.CancelText = TUITextManager.Self.GetUIText(100002);//否
			mData.TitleText = string.Empty;
			mData.IsTitle = true;
			mData.IsBlack = true;
			mData.IsTextMiddle = false;
			mData.ContentText = string.Empty;
			mData.CancelEvent = OnMsgBoxOk;


			mData.TitleText = TUITextManager.Self.GetUIText(10104);//資訊
			mData.ContentText = string.Format(TUITextManager.Self.GetUIText(200141), GManData.mPlayer.RFCTN, vValue, GetResetBoxCost());
			mData.OkEvent = OnResetBox;

			MInfoBox.Self.ShowBox(mData);
		}
		else
		{//BoxType.OnlyBtn
			mData.BoxType = eBoxType.OnlyBtn;
			mData.OkText = TUITextManager.Self.GetUIText(100001);//是
			mData.CancelText = TUITextManager.Self.GetUIText(100002);//否
			mData.TitleText = string.Empty;
			mData.IsTitle = true;
			mData.IsBlack = true;
			mData.IsTextMiddle = false;
			mData.ContentText = string.Empty;
			mData.CancelEvent = null;


			mData.TitleText = TUITextManager.Self.GetUIText(10104);//資訊
			mData.ContentText = string.Format(TUITextManager.Self.GetUIText(200359), GManData.mPlayer.RFCTN, vValue);
			mData.OkEvent = null;

			MInfoBox.Self.ShowBox(mData);
		}
	}

	//		-------		GetResetBoxCost		-------
	public int GetResetBoxCost()
	{
		int iValue;
		// Cost is indexed by resets already used: the first reset costs 0, the second 50, and the
		// sixth onward 230. The table covers RFCTN 0 to 9.
		ushort[] vResetBoxCost = { 0, 50, 80, 120, 170, 230, 230, 230, 230, 230 };
		iValue = vResetBoxCost[GManData.mPlayer.RFCTN];
		return iValue;
	}

	//		-------		OnResetBox		-------
	public void OnResetBox()
	{
		// A first slot ID of 1 means group 1 is shown, which is bought as store item 7; group 2 is
		// item 8. The cost is sent as a double.
		if (mDetailBtnAy[0].mID == 1)
		{
			GMsgStore.Send_StoreBuy_Msg(7, Convert.ToDouble(GetResetBoxCost()));
		}
		else
		{
			GMsgStore.Send_StoreBuy_Msg(8, Convert.ToDouble(GetResetBoxCost()));
		}
	}

	//		-------		OnMsgBoxOk		-------
	public void OnMsgBoxOk()
	{
		
	}

	//		-------		Rcv_ResetBox		-------
	public void Rcv_ResetBox(byte iKind)
	{
		switch (iKind)
		{
			// Kind 7 sets mark bits 0..4 and redraws boxes 1..5; kind 8 sets bits 5..9 and redraws
			// boxes 6..10. Other kinds do nothing.
			case 7:
				for (int i = 0; i < mMaxCount; ++i)
				{
					GMark.Is(ref GManData.mPlayer.PushMapTBoxMark, i, true);
					SetBoxPic(i + 1);
				}
				break;
			case 8:
				for (int i = 0; i < mMaxCount; ++i)
				{
					GMark.Is(ref GManData.mPlayer.PushMapTBoxMark, i + mMaxCount, true);
					SetBoxPic(i + 1 + mMaxCount);
				}	
				break;

		}
	}

	//		-------		SetBoxNum		-------
	public void SetBoxNum()
	{
		int vCount = 0;
		for (int i = 0; i < mMaxCount; ++i)
		{
			// Checks only the first five mark bits, which belong to group 1.
			if (GMark.Is(GManData.mPlayer.PushMapTBoxMark, i))
			{
				vCount++;
			}
		}
		
	}
}
