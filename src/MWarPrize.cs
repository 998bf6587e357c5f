/*
 * Shows a list of war prize groups, one button per group, and opens the detail screen for the
 * group that is tapped. Init turns the existing Frame/Frame child into button 0, BuildContent
 * clones it for the remaining groups, and SetContent titles and sizes every button. Each button
 * carries an MItem whose mID (1, 2, ...) names its group. ToWarPrizeInfo reads mWarID from the
 * push-war data and hides the counters with SetBoxNum(false).
 */
using UnityEngine;

public class MWarPrize : MBaseUI
{
	private UIButtonMessage[] mWarPrizeBtnEventAy;
	private UIDraggablePanel mDragPanel;
	private MItem[] mWarPrizeBtnAy;
	public byte mWarID;
	/// <summary>
	/// Number of prize groups. SetContent titles indexes 0 and 1 directly, so this value must stay
	/// at least 2.
	/// </summary>
	private int mMaxCount = 2;

	//===初始化版型===//
	public void Init()
	{
		mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
		mDragPanel.enabled = false;

		mWarPrizeBtnEventAy = new UIButtonMessage[mMaxCount];
		mWarPrizeBtnAy = new MItem[mMaxCount];

		mWarPrizeBtnEventAy[0] = this.AddComponent<UIButtonMessage>("Frame/Frame");
		mWarPrizeBtnEventAy[0].trigger = UIButtonMessage.Trigger.OnClick;
		mWarPrizeBtnEventAy[0].target = this.gameObject;
		mWarPrizeBtnEventAy[0].functionName = "WarPrizeDetailBtnEvent";
		mWarPrizeBtnAy[0] = mWarPrizeBtnEventAy[0].AddComponent<MItem>();
		mWarPrizeBtnAy[0].mID = 1;

		BuildContent();
		SetContent();
	}

	//===釋放===//
	public void Free()
	{
		GameObject.Destroy(gameObject);
	}

	/* ====================================================
	//==========		Callback Event		==========
	====================================================*/
	//		-------		LobbyToWarPrize		-------
	public void ToWarPrizeInfo()
	{
		TMainUIManger.Self.mUI.mNowUI = this;
		Show();
		TMainUIManger.Self.BackBtn("WarPrizeToLobby", gameObject, TUITextManager.Self.GetUIText(10066));
		// mWarID is reread every time the screen opens, and MWarPrizeDetail.SetBoxPic reads it
		// back to decide which boxes are reachable.
		mWarID = TFilePushWar.Self.mData.FindData(GManData.mPlayer.NPID2).CBox;
		SetBoxNum(false);
	}

	//		-------		MWarPrizeToLobby		-------
	public void WarPrizeToLobby()
	{
		TMainUIManger.Self.mUI.ToLobby();
	}


	//		-------		BuildContent		-------
	private void BuildContent()
	{
		for (int i = 1; i < mMaxCount; ++i)
		{
			mWarPrizeBtnEventAy[i] = GBuild.BuildGameObject(mWarPrizeBtnEventAy[0].gameObject).GetComponent<UIButtonMessage>();
			mDragPanel.AddChild(mWarPrizeBtnEventAy[i].gameObject);
			mWarPrizeBtnEventAy[i].LocalScale(Vector3.one);
			// Clones stack downward 130 units apart; with mMaxCount 2, the single clone sits at y
			// = -130.
			mWarPrizeBtnEventAy[i].LocalPostion(new Vector3(0, -130 * i, 0));
			mWarPrizeBtnAy[i] = mWarPrizeBtnEventAy[i].GetComponent<MItem>();
			mWarPrizeBtnAy[i].mID = i + 1;
		}
	}

	private void SetContent()
	{
		TextMesh mTitleTextMesh = mWarPrizeBtnEventAy[0].GetComponent<TextMesh>("Word_Title");
		mTitleTextMesh.text = TUITextManager.Self.GetUIText(10258).ToHtmlColor("#ffff99");
		TDynamicTextManager.Self.AddFont(mTitleTextMesh);

		mTitleTextMesh = mWarPrizeBtnEventAy[1].GetComponent<TextMesh>("Word_Title");
		mTitleTextMesh.text = TUITextManager.Self.GetUIText(10259).ToHtmlColor("#ffff99");
		TDynamicTextManager.Self.AddFont(mTitleTextMesh);


		for (int i = 0; i < mMaxCount; ++i)
		{
			mWarPrizeBtnEventAy[i].GetComponent<BoxCollider>().size = new Vector3(620, 115, 1);
		}
	}

	//		-------		WarPrizeDetailBtnEvent		-------
	public void WarPrizeDetailBtnEvent(GameObject iObj)
	{
		if (iObj == null)
			return;

		MItem CSC = iObj.GetComponent<MItem>();
		// The button's mID (1 or 2) becomes the detail kind. SetWarPrizeDetail must run before
		// WarPrizeToDetail because it stores the back-button text that WarPrizeToDetail uses.
		TWarPrizeDetailManager.Self.mUI.SetWarPrizeDetail((byte)CSC.mID);
		TWarPrizeDetailManager.Self.mUI.gameObject.SetActive(true);
		UnShow();

		TWarPrizeDetailManager.Self.mUI.WarPrizeToDetail();
	}


	//		-------		SetBoxNum		-------
	public void SetBoxNum(bool iValue)
	{
		for (int i = 0; i < mMaxCount; ++i)
		{
			int vGetBoxNum = 0;
			mWarPrizeBtnEventAy[i].FindChild("NumFrame").gameObject.SetActive(iValue);
			mWarPrizeBtnEventAy[i].FindChild("Word_Num").gameObject.SetActive(iValue);

			if (iValue != true)
				continue;

			//判定是否領取
			for (int j = 0; j < 5; ++j)
			{
				// Group i covers mark bits i*5 to i*5+4. A box counts only if its bit is set and
				// its 1-based number is within mWarID. For example, with mWarID 7, group 1 checks
				// boxes 6 to 10 and can count only 6 and 7.
				if (GMark.Is(GManData.mPlayer.PushMapTBoxMark, j + i * 5) == true && i * 5 + j + 1 <= mWarID)
				{
					vGetBoxNum++;
				}
			}
			if (vGetBoxNum > 99)
			{
				mWarPrizeBtnEventAy[i].GetComponent<UILabel>("Word_Num").text = "N";
			}
			else if (vGetBoxNum > 0)
			{
				mWarPrizeBtnEventAy[i].GetComponent<UILabel>("Word_Num").text = vGetBoxNum.ToString();
			}
			else
			{
				// When nothing counts, the badge stays hidden even though iValue is true.
				mWarPrizeBtnEventAy[i].FindChild("NumFrame").gameObject.SetActive(false);
				mWarPrizeBtnEventAy[i].FindChild("Word_Num").gameObject.SetActive(false);
			}
		}
	}
}
