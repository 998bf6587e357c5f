/*
 * Builds a scrollable list of up to 30 PvP friend teams, plus a button for the player's own main
 * team, from which one team is picked before the PvP team-build screen opens. Init sets up one row
 * template under Frame/Frame2 with five soldier slots, builds 29 more rows from it, and then hides
 * the panel. Show starts a coroutine chain: SetPVPFriendData fills the static sPVPShowData from
 * GManData.mPVPFriendData, SetContent loads pictures and texts row by row, and only after that are
 * the back and reset buttons set and the panel shown. Clicking a row or the main-team button
 * stores the choice in the static sFriendSelectedIdx and opens the team-build UI. While the list
 * scrolls, Update deactivates rows that leave the visible band.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MFriendSelect : MBaseUI
{
	/// <summary>
	/// Number of rows built in Init and the cap on how many friend teams are shown; longer friend
	/// lists are cut down to this many by random sampling in SetPVPFriendData.
	/// </summary>
	private const int cItemMaxNum = 30;
    /// <summary>
    /// Teams currently shown, one per row: row i displays sPVPShowData[i], so a row's mIdx is also
    /// an index into this list. Init creates it empty and every Show refills it.
    /// </summary>
    public static List<TFriendPVPTeamInfoData> sPVPShowData;
    /// <summary>
    /// The choice made on this screen before the team-build UI opens: the clicked row's index into
    /// sPVPShowData, or -1 when the main-team button was pressed.
    /// </summary>
    public static int sFriendSelectedIdx = 0;
	
	private UIPanel mPanel = null;
    private UIDraggablePanel mDragFrame = null;
    private UIGrid mGridControl = null;
    /// <summary>
    /// The 30 rows. Element 0 is the template object found in the scene and the rest are built from
    /// it in Init; every per-row array below uses the same index.
    /// </summary>
    private MItem[] mItemAy = null;
    private UIDragPanelContents[] mDragItemAy = null;
    private GameObject mSoldierFrame = null;
    /// <summary>
    /// Per-row soldier slot frames. mSolderFrameAy holds slot 0 at full scale and mSolderFrameAy1
    /// to mSolderFrameAy4 hold slots 1 to 4 at 0.6 scale; SetContent sends FMonsterAy[j] to the
    /// array for slot j.
    /// </summary>
    private GameObject[] mSolderFrameAy = null;
    private GameObject[] mSolderFrameAy1 = null;
    private GameObject[] mSolderFrameAy2 = null;
    private GameObject[] mSolderFrameAy3 = null;
    private GameObject[] mSolderFrameAy4 = null;
    private UISprite[] mMarkPicAy = null;
    private TextMesh[] mPlayerNameAy = null;
    private TextMesh[] mPointAy = null;
    /// <summary>
    /// Upper bound of the drag frame's local y for which Update culls rows. SetContent sets it from
    /// the number of teams shown.
    /// </summary>
    private float mRangeLimit = 0f;
	
	private UIButtonMessage mResetBtn = null;
	
	// 設定主隊伍
	private UIButtonMessage mMainTeamBtn = null;
	
	// 主隊伍點
	private GameObject mMainSoldier = null;
	
	/// <summary>
	/// Number meshes per row. SetContent writes them, appends their text to the matching caption
	/// meshes and then hides them.
	/// </summary>
	private TextMesh[] mFightTextAy = null;
	private TextMesh[] mEvaluateTextAy = null;

	/// <summary>
	/// Activates only rows whose world-space y lies inside a fixed band, and only while the drag
	/// frame's local y is between 167.507 (where SetContent parks it) and mRangeLimit; outside that
	/// range rows keep their last state. Rows with enabled false, meaning they got no data in the
	/// last SetContent, stay hidden wherever they are.
	/// </summary>
	public void Update()
	{
		// Init has not run yet, so there are no rows to check.
		if (null == mItemAy)
		{
			return;
		}
        if (mDragFrame.transform.localPosition.y <167.507f)
        {
            return;
        }
        if (mDragFrame.transform.localPosition.y > mRangeLimit)
        {
            return;
        }
        for (int mA = 0; mA < cItemMaxNum; mA++)
        {
            if (mItemAy[mA].transform.position.y > 0.6189875f || mItemAy[mA].transform.position.y < -0.869942f || (false == mItemAy[mA].enabled))
            {
                mItemAy[mA].gameObject.SetActive(false);
            }
            else
            {
                mItemAy[mA].gameObject.SetActive(true);
            }
        }
	}
	
	/// <summary>
	/// Builds all rows and buttons once. It must run before Show, because Update, SetContent and
	/// the build loop below rely on the arrays created here.
	/// </summary>
	public void Init()
	{
        sPVPShowData = new List<TFriendPVPTeamInfoData>();
        // Quality level 0 gets AlphaClip on the scroll panel; any other level uses SoftClip.
        if (QualitySettings.GetQualityLevel() == 0)
        {
            this.GetComponent<UIPanel>("Frame").clipping = UIDrawCall.Clipping.AlphaClip;
        }
        else
        {
            this.GetComponent<UIPanel>("Frame").clipping = UIDrawCall.Clipping.SoftClip;
        }
        
        mPanel = this.GetComponent<UIPanel>("Frame");
        mDragFrame = this.GetComponent<UIDraggablePanel>("Frame");
        mGridControl = this.GetComponent<UIGrid>("Frame");

        // A click on a row sends ItemEvent to this object with the clicked row, and ItemEvent
        // reads mIdx from it.
        UIButtonMessage mUIBtnMessage = this.AddComponent<UIButtonMessage>("Frame/Frame2");
        mUIBtnMessage.trigger = UIButtonMessage.Trigger.OnClick;
        mUIBtnMessage.target = gameObject;
        mUIBtnMessage.functionName = "ItemEvent";

        mPlayerNameAy = new TextMesh[cItemMaxNum];
        mMarkPicAy = new UISprite[cItemMaxNum];
        mSolderFrameAy = new GameObject[cItemMaxNum];
        mSolderFrameAy1 = new GameObject[cItemMaxNum];
        mSolderFrameAy2 = new GameObject[cItemMaxNum];
        mSolderFrameAy3 = new GameObject[cItemMaxNum];
        mSolderFrameAy4 = new GameObject[cItemMaxNum];
        mEvaluateTextAy = new TextMesh[cItemMaxNum];
        mFightTextAy = new TextMesh[cItemMaxNum];
        mPointAy = new TextMesh[cItemMaxNum];
		
        mItemAy = new MItem[cItemMaxNum];
        mDragItemAy = new UIDragPanelContents[cItemMaxNum];

        // Row 0 is the scene's own Frame/Frame2 object. It is set up fully first because rows 1 to
        // 29 are built from it.
        mItemAy[0] = this.AddComponent<MItem>("Frame/Frame2");
		
		// The main-team button sits at the origin of Frame/Frame1, and a click calls
		// MainTeamBtnEvent.
		mMainTeamBtn = this.AddComponent<UIButtonMessage>("Frame/Frame1");
		mMainTeamBtn.LocalPostion(Vector3.zero);
		mMainTeamBtn.trigger = UIButtonMessage.Trigger.OnClick;
		mMainTeamBtn.target = gameObject;
		mMainTeamBtn.functionName = "MainTeamBtnEvent";
		
        // Holds the picture of the player's own first battle-team member, at the same offset as a
        // row's full-size slot 0.
        mMainSoldier = new GameObject("MainSoldier");
        mMainTeamBtn.AddChild(mMainSoldier);
        mMainSoldier.LocalPostion(new Vector3(-224.7055f, -19.73967f, 0f));
        mMainSoldier.LocalScale(Vector3.one);

        TextMesh ms = mMainTeamBtn.GetComponent<TextMesh>("Word");
        TDynamicTextManager.Self.AddFont(ms);
        // Button caption from UI text 10237, colored light yellow.
        ms.text = TUITextManager.Self.GetUIText(10237).ToHtmlColor("#ffff99");

        mDragItemAy[0] = mItemAy[0].GetComponent<UIDragPanelContents>();
        mItemAy[0].mIdx = 0;
        // Five soldier slots: slot 0 at full size on the left, and slots 1 to 4 at 0.6 scale in a
        // lower line, spaced about 67 to 68 units apart.
        mSolderFrameAy[0] = new GameObject("Soldier");
        mItemAy[0].AddChild(mSolderFrameAy[0]);
        mSolderFrameAy[0].LocalScale(new Vector3(1f, 1f, 1f));
        mSolderFrameAy[0].LocalPostion(new Vector3(-224.7055f, -19.73967f, 0f));
        mSolderFrameAy1[0] = new GameObject("Soldier1");
        mItemAy[0].AddChild(mSolderFrameAy1[0]);
        mSolderFrameAy1[0].LocalScale(new Vector3(0.6f, 0.6f, 1f));
        mSolderFrameAy1[0].LocalPostion(new Vector3(-137.2718f, -39.37866f, 0f));
        mSolderFrameAy2[0] = new GameObject("Soldier2");
        mItemAy[0].AddChild(mSolderFrameAy2[0]);
        mSolderFrameAy2[0].LocalScale(new Vector3(0.6f, 0.6f, 1f));
        mSolderFrameAy2[0].LocalPostion(new Vector3(-70.31596f, -39.37866f, 0f));
        mSolderFrameAy3[0] = new GameObject("Soldier3");
        mItemAy[0].AddChild(mSolderFrameAy3[0]);
        mSolderFrameAy3[0].LocalScale(new Vector3(0.6f, 0.6f, 1f));
        mSolderFrameAy3[0].LocalPostion(new Vector3(-2.462646f, -39.37866f, 0f));
        mSolderFrameAy4[0] = new GameObject("Soldier4");
        mItemAy[0].AddChild(mSolderFrameAy4[0]);
        mSolderFrameAy4[0].LocalScale(new Vector3(0.6f, 0.6f, 1f));
        mSolderFrameAy4[0].LocalPostion(new Vector3(64.67815f, -39.37866f, 0f));
        mMarkPicAy[0] = mItemAy[0].GetComponent<UISprite>("Mark");
        mPlayerNameAy[0] = mItemAy[0].GetComponent<TextMesh>("Word_PlayerName");
        // Name text size is set here and again for each built row in the loop below.
        mPlayerNameAy[0].characterSize = 8f;
        mPlayerNameAy[0].fontSize = 30;
        TDynamicTextManager.Self.AddFont(mPlayerNameAy[0]);
        mPointAy[0] = mItemAy[0].GetComponent<TextMesh>("Word_Point_Num");        
        TDynamicTextManager.Self.AddFont(mPointAy[0]);
        mEvaluateTextAy[0] = mItemAy[0].GetComponent<TextMesh>("Word_Evaluate_Num");
        mEvaluateTextAy[0].gameObject.LocalPostion(new Vector3(237.4187f, 34.43772f, -16.24767f));
        TDynamicTextManager.Self.AddFont(mEvaluateTextAy[0]);
        mFightTextAy[0] = mItemAy[0].GetComponent<TextMesh>("Word_Battle_Num");
        TDynamicTextManager.Self.AddFont(mFightTextAy[0]);

        // Caption meshes are anchored at their upper right so the captions end at a common x.
        // SetContent later rewrites their text to include the numbers.
        TextMesh ms1 = mItemAy[0].GetComponent<TextMesh>("Word_Point");
        TDynamicTextManager.Self.AddFont(ms1);
        ms1.gameObject.LocalPostion(new Vector3(288.9869f, -31.33015f, -16.24767f));
        ms1.anchor = TextAnchor.UpperRight;
        ms1.text = (TUITextManager.Self.GetUIText(200138) + ":").ToHtmlColor("#66ff00");

        TextMesh ms2 = mItemAy[0].GetComponent<TextMesh>("Word_Evaluate");
        TDynamicTextManager.Self.AddFont(ms2);
        ms2.gameObject.LocalPostion(new Vector3(290.2731f, 29.77959f, -16.24767f));
        ms2.anchor = TextAnchor.UpperRight;
        ms2.text = (TUITextManager.Self.GetUIText(10226) + ":").ToHtmlColor("#FFFFFF");

        TextMesh ms3 = mItemAy[0].GetComponent<TextMesh>("Word_Battle");
        TDynamicTextManager.Self.AddFont(ms3);
        ms3.gameObject.LocalPostion(new Vector3(290.4673f, -0.4212189f, -16.24767f));
        ms3.anchor = TextAnchor.UpperRight;
        ms3.text = (TUITextManager.Self.GetUIText(10227) + ":").ToHtmlColor("#FFFFFF");
		
        // Rows 1 to 29 are built from the template. Slots and text meshes are found again by child
        // name in each new row, and mIdx is the row's position, which ItemEvent passes on as
        // sFriendSelectedIdx.
        for (int mA = 1; mA < cItemMaxNum; mA++)
        {
            GameObject mItemObj = GBuild.BuildGameObject(mItemAy[0].gameObject);
            mItemAy[mA] = mItemObj.GetComponent<MItem>();
            // The template's name with the row index appended.
            mItemAy[mA].gameObject.name = mItemAy[0].name + mA;
            mItemAy[mA].mIdx = mA;
            mDragItemAy[mA] = mItemAy[mA].GetComponent<UIDragPanelContents>();
            // Each row is parented under the drag frame and reset to the origin; SetContent gives
            // it its real position.
            mDragFrame.AddChild(mItemAy[mA].gameObject);
            mItemAy[mA].LocalScale(Vector3.one);
            mItemAy[mA].LocalPostion(Vector3.zero);
            mSolderFrameAy[mA] = mItemAy[mA].FindChild("Soldier").gameObject;
            mSolderFrameAy1[mA] = mItemAy[mA].FindChild("Soldier1").gameObject;
            mSolderFrameAy2[mA] = mItemAy[mA].FindChild("Soldier2").gameObject;
            mSolderFrameAy3[mA] = mItemAy[mA].FindChild("Soldier3").gameObject;
            mSolderFrameAy4[mA] = mItemAy[mA].FindChild("Soldier4").gameObject;
            mMarkPicAy[mA] = mItemAy[mA].GetComponent<UISprite>("Mark");
            mPlayerNameAy[mA] = mItemAy[mA].GetComponent<TextMesh>("Word_PlayerName");
            mPlayerNameAy[mA].characterSize = 8f;
            mPlayerNameAy[mA].fontSize = 30;
            TDynamicTextManager.Self.AddFont(mPlayerNameAy[mA]);
            mPointAy[mA] = mItemAy[mA].GetComponent<TextMesh>("Word_Point_Num");
            mEvaluateTextAy[mA] = mItemAy[mA].GetComponent<TextMesh>("Word_Evaluate_Num");
            mFightTextAy[mA] = mItemAy[mA].GetComponent<TextMesh>("Word_Battle_Num");
        }


        // The screen stays hidden until Show runs.
        gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Destroys this UI's game object and everything under it.
	/// </summary>
	public void Free()
	{
		GameObject.Destroy(gameObject);
	}

    /// <summary>
    /// Entry from the lobby: registers this as the current UI, then starts the asynchronous Show.
    /// </summary>
    public void LobbyToFriendSelect()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
    }
    /// <summary>
    /// Called by name from the back button set in ShowProcess. If the soldier info panel is open,
    /// it is closed together with the black backdrop before the return to the lobby.
    /// </summary>
    private void FriendSelectToLobby()
    {
        if (TSoldierInfoManager.Self.mUI.gameObject.activeSelf)
        {
            TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
            TSoldierInfoManager.Self.mUI.UnShow();
        }
        UnShow();
        TMainUIManger.Self.mUI.ToLobby();
    }


    /// <summary>
    /// Return path from the team-build screen; same steps as LobbyToFriendSelect.
    /// </summary>
    private void PVPTeamBuildToFriendSelect()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
    }

    /// <summary>
    /// Fills sPVPShowData from GManData.mPVPFriendData. With 30 or fewer friends, all are copied in
    /// order. With more, 30 distinct friends are drawn at random from a working copy, so both the
    /// selection and the order change on each call.
    /// </summary>
    private void SetPVPFriendData()
    {
        sPVPShowData.Clear();
        int _length = 0;
        if (cItemMaxNum >= GManData.mPVPFriendData.Count)
        {
            _length = GManData.mPVPFriendData.Count;
            for (int mA = 0; mA < _length; mA++)
            {
                sPVPShowData.Add(GManData.mPVPFriendData[mA]);
            }
        }
        else
        {
            _length = cItemMaxNum;

            List<TFriendPVPTeamInfoData> _temp = new List<TFriendPVPTeamInfoData>();
            foreach (TFriendPVPTeamInfoData data in GManData.mPVPFriendData)
            {
                _temp.Add(data);
            }

            for (int mA = 0; mA < _length; mA++)
            {
                // Random.Range with int arguments excludes the upper bound, so the index is always
                // valid, and removing each pick prevents duplicates. For 45 friends the first draw
                // is from 0 to 44, the next from 0 to 43, and after 30 draws 15 friends are left
                // out.
                int mIndex = UnityEngine.Random.Range(0, _temp.Count);
                sPVPShowData.Add(_temp[mIndex]);
                _temp.RemoveAt(mIndex);
            }
            
        }

    }

    /// <summary>
    /// Refills the list and then waits until every row is built; ShowProcess in turn waits on this.
    /// </summary>
    public IEnumerator SetPVPDataFinish()
    {
        SetPVPFriendData();
        yield return MGameSys.Self.StartCoroutine(SetContent());
    }


    /// <summary>
    /// Order matters: the back and reset buttons and base.Show come only after the content
    /// coroutine ends, so the panel appears already filled.
    /// </summary>
    IEnumerator ShowProcess()
    {
        yield return MGameSys.DoStartCoroutine(SetPVPDataFinish());
        // The back button calls FriendSelectToLobby and the second button calls ResetBtnEvent,
        // both looked up by name on this object.
        TMainUIManger.Self.BackBtn("FriendSelectToLobby", gameObject, TUITextManager.Self.GetUIText(10170), 
            "ResetBtnEvent", gameObject, TUITextManager.Self.GetUIText(10222), 0);

        base.Show();
    }
    /// <summary>
    /// Asks the server again for recommended friend teams and friend info. This method does not
    /// rebuild the list itself.
    /// </summary>
    private void ResetBtnEvent()
    {        
        GMsgCommon.Send_GetPlayerData_Msg((ushort)UNPProtocal.GetPlayerData.GetPvPFriendRecommendTeamInfo);
        GMsgCommon.Send_GetPlayerData_Msg((ushort)UNPProtocal.GetPlayerData.GetPvPFriendInfo);
    }

    /// <summary>
    /// Returns at once; the panel becomes visible later, when ShowProcess finishes.
    /// </summary>
    public override void Show()
    {
        MGameSys.DoStartCoroutine(ShowProcess());
    }

    /// <summary>
    /// Stores the clicked row's mIdx as the selection, switches on the team-build UI, hides this
    /// screen and registers the return by name.
    /// </summary>
    private void ItemEvent(GameObject iObj)
    {
        MItem mItem = iObj.GetComponent<MItem>();
        sFriendSelectedIdx = mItem.mIdx;
        TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TPVPTeamBuildManager.Self.mUI.gameObject, "FriendSelectToPVPTeamBuild");
    }

    /// <summary>
    /// Shows the connection indicator while it runs and clears it at the end. It fills the
    /// main-team picture, then one row per entry of sPVPShowData. Each picture load is awaited in
    /// turn, so rows fill one soldier at a time.
    /// </summary>
    private IEnumerator SetContent()
    {
        TConnectManager.Self.Open(true, 1);

        // 主人隊伍
        if (0 != GManData.mPlayer.DBattleTeam[0])
        {
            // DBattleTeam[0] is a 1-based slot in ItemAy, with 0 meaning empty; a value of 3 reads
            // ItemAy[2]. The picture is loaded only when the slot is set, and the last argument is
            // the sum of the three bonuses.
            TSaveItem aItem = GManData.mPlayer.ItemAy[GManData.mPlayer.DBattleTeam[0] - 1];
            TFileMonsterDataC aMData = TFileMonster.Self.mMonster.FindData(aItem.ID);


            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(
                mMainSoldier,
                (int)aItem.ID,
                true,
                true,
                aItem.Lv,
                GManData.GetWeaponID(GManData.mPlayer.DBattleTeam[0] - 1),
                GManData.GetSubWeaponID(GManData.mPlayer.DBattleTeam[0] - 1),
                aItem.FWP,
                aItem.EMK,
                aItem.Mark,
                aItem.Mark2,
                aItem.HpBonus+aItem.AtkBonus+aItem.RhpBonus));
        }
        // All rows are hidden and marked disabled first, so rows beyond the current list count
        // stay hidden, and Update keeps them hidden while scrolling.
        for (int i = 0; i < mItemAy.Length; i++)
        {
            mItemAy[i].gameObject.SetActive(false);
            mItemAy[i].enabled = false;
        }
        int _length = sPVPShowData.Count;
        int _count = 0;
        // For example, 10 teams give 170 + 140 * 7 = 1150 and 3 teams give 170. With fewer than 3
        // teams the limit falls below 167.507, and Update never culls.
        mRangeLimit = 170f + 140f * (_length - 3);
        for (int i = 0; i < _length; i++)
        {

            TFriendPVPTeamInfoData mTempData = sPVPShowData[i];
            Debug.Log(mTempData.Friend.ManID);
            // Team slot j goes to frame j. An ID of 0 marks an empty slot and hides that frame, so
            // frames from an earlier fill do not stay visible. Only slots 0 to 4 have frames.
            for (int j = 0; j < sPVPShowData[i].FMonsterAy.Length; j++)
            {
                if (sPVPShowData[i].FMonsterAy[j].ID == 0)
                {
                    switch (j)
                    {
                        case 0:
                            mSolderFrameAy[i].gameObject.SetActive(false);
                            break;
                        case 1:
                            mSolderFrameAy1[i].gameObject.SetActive(false);
                            break;
                        case 2:
                            mSolderFrameAy2[i].gameObject.SetActive(false);
                            break;
                        case 3:
                            mSolderFrameAy3[i].gameObject.SetActive(false);
                            break;
                        case 4:
                            mSolderFrameAy4[i].gameObject.SetActive(false);
                            break;
                    }
                    continue;
                }
                // Each case waits for its picture call to end before showing that frame.
                TFileMonsterDataC aData = TFileMonster.Self.mMonster.FindData(sPVPShowData[i].FMonsterAy[j].ID);
                Debug.Log(sPVPShowData[i].FMonsterAy[j].Mark);
                switch (j)
                {
                    case 0:                        
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(
                            mSolderFrameAy[i], aData.ID, true,
                            true,
                            sPVPShowData[i].FMonsterAy[j].LV,
                            sPVPShowData[i].FMonsterAy[j].EDataAy[0].ID,
                            sPVPShowData[i].FMonsterAy[j].Equip2.ID,
                            sPVPShowData[i].FMonsterAy[j].FWP,
                            sPVPShowData[i].FMonsterAy[j].EMK,
                            sPVPShowData[i].FMonsterAy[j].Mark,
                            sPVPShowData[i].FMonsterAy[j].Mark2,
                            sPVPShowData[i].FMonsterAy[j].HpBonus + sPVPShowData[i].FMonsterAy[j].AtkBonus + sPVPShowData[i].FMonsterAy[j].RhpBonus));
                        mSolderFrameAy[i].gameObject.SetActive(true);
                        break;
                    case 1:
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(
                            mSolderFrameAy1[i], aData.ID, true,
                            true,
                            sPVPShowData[i].FMonsterAy[j].LV,
                            sPVPShowData[i].FMonsterAy[j].EDataAy[0].ID,
                            sPVPShowData[i].FMonsterAy[j].Equip2.ID,
                            sPVPShowData[i].FMonsterAy[j].FWP,
                            sPVPShowData[i].FMonsterAy[j].EMK,
                            sPVPShowData[i].FMonsterAy[j].Mark,
                            sPVPShowData[i].FMonsterAy[j].Mark2,
                            sPVPShowData[i].FMonsterAy[j].HpBonus + sPVPShowData[i].FMonsterAy[j].AtkBonus + sPVPShowData[i].FMonsterAy[j].RhpBonus));
                        mSolderFrameAy1[i].gameObject.SetActive(true);
                        break;
                    case 2:
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(
                            mSolderFrameAy2[i], aData.ID, true,
                            true,
                            sPVPShowData[i].FMonsterAy[j].LV,
                            sPVPShowData[i].FMonsterAy[j].EDataAy[0].ID,
                            sPVPShowData[i].FMonsterAy[j].Equip2.ID,
                            sPVPShowData[i].FMonsterAy[j].FWP,
                            sPVPShowData[i].FMonsterAy[j].EMK,
                            sPVPShowData[i].FMonsterAy[j].Mark,
                            sPVPShowData[i].FMonsterAy[j].Mark2,
                            sPVPShowData[i].FMonsterAy[j].HpBonus + sPVPShowData[i].FMonsterAy[j].AtkBonus + sPVPShowData[i].FMonsterAy[j].RhpBonus));
                        mSolderFrameAy2[i].gameObject.SetActive(true);
                        break;
                    case 3:
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(
                            mSolderFrameAy3[i], aData.ID, true,
                            true,
                            sPVPShowData[i].FMonsterAy[j].LV,
                            sPVPShowData[i].FMonsterAy[j].EDataAy[0].ID,
                            sPVPShowData[i].FMonsterAy[j].Equip2.ID,
                            sPVPShowData[i].FMonsterAy[j].FWP,
                            sPVPShowData[i].FMonsterAy[j].EMK,
                            sPVPShowData[i].FMonsterAy[j].Mark,
                            sPVPShowData[i].FMonsterAy[j].Mark2,
                            sPVPShowData[i].FMonsterAy[j].HpBonus + sPVPShowData[i].FMonsterAy[j].AtkBonus + sPVPShowData[i].FMonsterAy[j].RhpBonus));
                        mSolderFrameAy3[i].gameObject.SetActive(true);
                        break;
                    case 4:
                        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(
                            mSolderFrameAy4[i], aData.ID, true,
                            true,
                            sPVPShowData[i].FMonsterAy[j].LV,
                            sPVPShowData[i].FMonsterAy[j].EDataAy[0].ID,
                            sPVPShowData[i].FMonsterAy[j].Equip2.ID,
                            sPVPShowData[i].FMonsterAy[j].FWP,
                            sPVPShowData[i].FMonsterAy[j].EMK,
                            sPVPShowData[i].FMonsterAy[j].Mark,
                            sPVPShowData[i].FMonsterAy[j].Mark2,
                            sPVPShowData[i].FMonsterAy[j].HpBonus + sPVPShowData[i].FMonsterAy[j].AtkBonus + sPVPShowData[i].FMonsterAy[j].RhpBonus));
                        mSolderFrameAy4[i].gameObject.SetActive(true);
                        break;
                }

            }
            // Team fight power comes from all members and is shown in white; the evaluation text
            // is derived from that power.
            int _fightPower = GManData.GetPVPTeamFightPower(sPVPShowData[i].FMonsterAy);
            mFightTextAy[i].text = _fightPower.ToString().ToHtmlColor("#FFFFFF");
            string _evaluate = GManData.GetPVPEvaluate(_fightPower);
            // An evaluation that already has its own color markup is used as is; otherwise it is
            // colored white.
            if(_evaluate.Contains("color") == false)
            {
                mEvaluateTextAy[i].text = _evaluate.ToHtmlColor("#FFFFFF");
            }
            else
            {            
                mEvaluateTextAy[i].text = _evaluate;
            }
            // The row's mark sprite comes from the first team member's EME value, used as an index
            // into CSystem.mMarkEMEAy.
            TFileMonsterDataC _monster =
                    TFileMonster.Self.mMonster.FindData(sPVPShowData[i].FMonsterAy[0].ID);

            mMarkPicAy[i].spriteName = CSystem.mMarkEMEAy[(int)_monster.EME];
            string _battlePointName = string.Empty;
            // Points depend on the map mode. In Defend, the first three rows show 5 and the rest
            // show 10, so the value follows list position, not the friend.
            if (MMapChanSys.Self.mMode == ePuzzleMode.Defend)
            {
                if (i < 3)
                {
                    _battlePointName = TUITextManager.Self.GetUIText(200020);
                    mPointAy[i].text = "5".ToHtmlColor("#66ff00");
                }
                else
                {
                    _battlePointName = TUITextManager.Self.GetUIText(200021);
                    mPointAy[i].text = "10".ToHtmlColor("#66ff00");
                }
            }
            else if (MMapChanSys.Self.mMode == ePuzzleMode.SiegePvE)
            {
                // A friend with ManID 0 gets 0 points.
                if (sPVPShowData[i].Friend.ManID == 0)
                {
                    _battlePointName = TUITextManager.Self.GetUIText(200022);
                    mPointAy[i].text = "0".ToHtmlColor("#66ff00");
                }
                else
                {
                    // Finds the friend in the player's own friend list by ManID and takes the
                    // hours since that friend's LastUT, measured against server time. Under 11
                    // hours gives 0, 11 up to 21 gives 15, and 21 or more gives 20; 15.5 hours
                    // gives 15. If no friend matches, or in any other mode, mPointAy[i] is not
                    // written in this pass.
                    for (int z = 0; z < GManData.mPlayer.FriendAy.Length; z++)
                    {
                        if (GManData.mPlayer.FriendAy[z].ManID == sPVPShowData[i].Friend.ManID)
                        {
                            TimeSpan _diff = GManData.mSeverTime.DotNETDateTime - GManData.mPlayer.FriendAy[z].LastUT.DotNETDateTime;
                            Debug.Log(sPVPShowData[i].Friend.Name + _diff.TotalHours);
                            if (_diff.TotalHours >= 11 && _diff.TotalHours < 21)
                            {
                                mPointAy[i].text = "15".ToHtmlColor("#66ff00");
                            }
                            else if (_diff.TotalHours >= 21)
                            {
                                mPointAy[i].text = "20".ToHtmlColor("#66ff00");
                            }
                            else
                            {
                                mPointAy[i].text = "0".ToHtmlColor("#66ff00");
                            }
                            break;
                        }
                    }
                    _battlePointName = TUITextManager.Self.GetUIText(200021);
                }
            }
            // Each caption is rebuilt as its label plus the number text, and the separate number
            // meshes are hidden next, so one mesh shows both.
            mItemAy[i].GetComponent<TextMesh>("Word_Battle").text = (TUITextManager.Self.GetUIText(10227) + ":").ToHtmlColor("#FFFFFF");
            mItemAy[i].GetComponent<TextMesh>("Word_Battle").text += mFightTextAy[i].text;

            mItemAy[i].GetComponent<TextMesh>("Word_Evaluate").text = (TUITextManager.Self.GetUIText(10226) + ":").ToHtmlColor("#FFFFFF");
            mItemAy[i].GetComponent<TextMesh>("Word_Evaluate").text += mEvaluateTextAy[i].text;

            // The points caption is white here, while Init set it green.
            mItemAy[i].GetComponent<TextMesh>("Word_Point").text = string.Concat(TUITextManager.Self.GetUIText(200138) + ":").ToHtmlColor("#FFFFFF");
            mItemAy[i].GetComponent<TextMesh>("Word_Point").text += mPointAy[i].text;

            mFightTextAy[i].gameObject.SetActive(false);
            mEvaluateTextAy[i].gameObject.SetActive(false);
            mPointAy[i].gameObject.SetActive(false);

            string name = sPVPShowData[i].Friend.Name;

            mPlayerNameAy[i].text = name.ToHtmlColor("#ffffffff");
            // Marking the row enabled lets Update show it while it is inside the visible band.
            mItemAy[i].gameObject.SetActive(true);
            mItemAy[i].enabled = true;
            // Rows are stacked 140 units apart starting at y = -140: row 0 at -140, row 1 at -280.
            // _count always equals i here.
            mItemAy[i].LocalPostion(new Vector3(0f, 0 - (140 * (_count + 1)), 0f));
            _count++;
        }
        // The drag frame goes back to 167.507, the lower bound Update checks, and the clip area is
        // reset, so each fill starts at the top of the list.
        mDragFrame.LocalPostion(new Vector3(mDragFrame.transform.localPosition.x, 167.507f, mDragFrame.transform.localPosition.z));
		mPanel.clipRange = new Vector4(0f, -220f, 650f, 590f);
		
		// Dragging is on only when there are 4 or more rows.
		if(_length >= 4)
		{
            mDragFrame.enabled = true;
		}
		else
		{
			mDragFrame.enabled = false;
		}

        TConnectManager.Self.Open(false, 1);
    }
	
	/// <summary>
	/// A value of -1 tells the team-build screen that the player's own team was chosen rather than
	/// a row; the rest matches ItemEvent.
	/// </summary>
	private void MainTeamBtnEvent()
	{
        sFriendSelectedIdx = -1;
        TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TPVPTeamBuildManager.Self.mUI.gameObject, "FriendSelectToPVPTeamBuild");
	}
	
	/// <summary>
	/// Restyles a row-shaped object as a main-team entry: it widens and moves the InfoFrame sprite,
	/// hides the mark and every stat caption and number, and puts UI text 200111 in the name mesh
	/// at size 30.
	/// </summary>
	private void SetMainTeamBtn(GameObject iObj)
	{
        UISprite mPic = iObj.GetComponent<UISprite>("InfoFrame");
        mPic.LocalScale(new Vector3(320f, 56f, 0f));
        mPic.LocalPostion(new Vector3(-166.8886f, -1.598038f, 0f));
        GameObject obj = iObj.FindChild("Mark").gameObject;
        obj.SetActive(false);
        obj = iObj.FindChild("Word_Battle").gameObject;
        obj.SetActive(false);
        obj = iObj.FindChild("Word_Battle_Num").gameObject;
        obj.SetActive(false);
        obj = iObj.FindChild("Word_Evaluate").gameObject;
        obj.SetActive(false);
        obj = iObj.FindChild("Word_Evaluate_Num").gameObject;
        obj.SetActive(false);
        obj = iObj.FindChild("Word_Point").gameObject;
        obj.SetActive(false);
        obj = iObj.FindChild("Word_Point_Num").gameObject;
        obj.SetActive(false);
        TextMesh mText = iObj.GetComponent<TextMesh>("Word_PlayerName");
        TDynamicTextManager.Self.AddFont(mText);
        mText.text = TUITextManager.Self.GetUIText(200111).ToHtmlColor("#ffffff");
        mText.fontSize = 30;
        mText.gameObject.LocalPostion(new Vector3(-164.8349f, 0.4400635f, 0f));
	}
}
