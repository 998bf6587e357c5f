/*
 * Builds and maintains a scrolling list of friend rows, each cloned from one template row that
 * shows name, level, last-online time, a mark sprite, a soldier picture and three buttons.
 * TFriendListManager loads the bundle, attaches MFriendListUI and calls Init, which sets up the
 * template row and, if there are friends, runs BuildContent. RefreshList clones rows as needed,
 * fills them from GManData.mFriendData and calls SetBtnKind. SetBtnKind points two of the buttons
 * at either chat and simulated PVP or gift sending and accepting by changing
 * UIButtonMessage.functionName. Click handlers find their row through the parent MItem's mIdx,
 * which indexes mFriendData.
 */
using UnityEngine;
using System.Collections;

public partial class MFriendListUI : MBaseUI
{
    /// <summary>
    /// Row components. Element 0 is the template set up in Init and the rest are clones of it.
    /// Index i matches mFriendData[i] and the row's mIdx.
    /// </summary>
    private MItem[] tmpFrame;
    private UIDraggablePanel mDragPanel;
    private float mRangeLimit;
    /// <summary>
    /// Friend name with NUL characters removed. It is kept in a field so BuildChatUI can still open
    /// the chat after its init coroutine yields.
    /// </summary>
    private string mChatName;
    /// <summary>
    /// Number of rows prepared by the last BuildContent. This equals the friend count at that time.
    /// </summary>
    private int mMaxCount;
    /// <summary>
    /// Per-row holder objects that TSoldierPicManager draws the soldier picture into.
    /// </summary>
    private GameObject[] mSoldierObjAy;
    public int mSelectIndex;
    /// <summary>
    /// Set by RefreshBtnEvent and cleared only at the end of RefreshList, so repeated refresh
    /// presses are ignored until a rebuild finishes.
    /// </summary>
    private bool mRebuilding;
    /// <summary>
    /// Stops RefreshList from starting a second run while an earlier run is still paused at its
    /// per-row picture yields.
    /// </summary>
    private bool mRebuilding2;
    private Vector3 mOriPos;
    private TextMesh[] mChatBtnWord;
    private TextMesh[] mSimulatePVPBtnWord;
    /// <summary>
    /// Delete button on the template row. Clones get their own copy through GBuild.
    /// </summary>
    private UIButtonMessage mDelBtnEvent;
    /// <summary>
    /// Target of a pending delete, captured when the confirmation box opens.
    /// </summary>
    private uint mDelManID;

    void Update()
    {
        // Init has not run yet, so there are no rows to update.
        if (tmpFrame == null) return;
        // The visibility pass runs only while the panel offset is between 155 and 193 + 155 *
        // (count - 5). With 8 friends that is 155 to 658.
        if (mDragPanel.transform.localPosition.y < 155) return;
        if (mDragPanel.transform.localPosition.y > 193 + 155 * (GManData.mFriendData.Count - 5))
            return;

        for (int i = 0; i < tmpFrame.Length; ++i)
        {
            // A row is hidden when its world y is outside the fixed band or its MItem is disabled.
            // Otherwise it is shown.
            if (tmpFrame[i].transform.position.y > 1.004362489f || tmpFrame[i].transform.position.y < -1.073931813f || !tmpFrame[i].enabled)
                tmpFrame[i].gameObject.SetActive(false);
            else
                tmpFrame[i].gameObject.SetActive(true);
        }
    }

    public void Init()
    {
        mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
        mSoldierObjAy = new GameObject[1];
        tmpFrame = new MItem[1];
        mChatBtnWord = new TextMesh[1];
        mSimulatePVPBtnWord = new TextMesh[1];

        // The MItem is attached to the existing "Frame/Frame" child, which becomes the template
        // every later row is cloned from.
        tmpFrame[0] = Extension.AddComponent<MItem>(this, "Frame/Frame");
        tmpFrame[0].mIdx = 0;
        tmpFrame[0].gameObject.SetActive(false);
        // Title and point fields are hidden on the template so clones start hidden too.
        // RefreshList turns the title back on only for rows that have a last-online time.
        Extension.FindChild(tmpFrame[0], "Word_PlayerTitle").gameObject.SetActive(false);
        Extension.FindChild(tmpFrame[0], "Word_Point").gameObject.SetActive(false);
        Extension.FindChild(tmpFrame[0], "Word_Point_Num").gameObject.SetActive(false);
        Extension.FindChild(tmpFrame[0], "Word_Rank_Num").gameObject.SetActive(false);
        // UIButtonColor is removed from both buttons before UIButtonMessage is added. The third
        // button is cloned afterwards and so never has one.
        Destroy(tmpFrame[0].GetComponent<UIButtonColor>("DelBtn"));
        Destroy(tmpFrame[0].GetComponent<UIButtonColor>("ChatBtn")); 

        TextMesh aWordText = tmpFrame[0].GetComponent<TextMesh>("DelBtn/Word");
        TDynamicTextManager.Self.AddFont(aWordText);
        aWordText.text = TUITextManager.Self.GetUIText(200270);

        this.GetComponent<UILabel>("Word_Info_1").text = TUITextManager.Self.GetUIText(200267);

        // Clicks send "DelBtnEvent" to this object. The handlers take the clicked button object
        // and read the MItem on its parent.
        mDelBtnEvent = Extension.AddComponent<UIButtonMessage>(tmpFrame[0], "DelBtn");
        mDelBtnEvent.target = gameObject;
        mDelBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mDelBtnEvent.functionName = "DelBtnEvent";
        mDelBtnEvent.LocalPostion(new Vector3(-16, -41.16031647f, -22.04049492f));
        mDelBtnEvent.GetComponent<BoxCollider>().size = new Vector3(120, 90, 1);
        mDelBtnEvent.GetComponent<UIButtonOffset>().enabled = false;
        UISlicedSprite aBackground = mDelBtnEvent.GetComponent<UISlicedSprite>("Background");
        aBackground.LocalScale(new Vector3(130, 80, 1));

        // No functionName is set here because SetBtnKind assigns one for each list mode.
        UIButtonMessage aChatBtn = Extension.AddComponent<UIButtonMessage>(tmpFrame[0], "ChatBtn");
        aChatBtn.target = gameObject;
        aChatBtn.trigger = UIButtonMessage.Trigger.OnClick;
        aChatBtn.LocalPostion(new Vector3(105, -41.16031647f, -22.04049492f));
        aChatBtn.GetComponent<BoxCollider>().size = new Vector3(120, 90, 1);
        aChatBtn.GetComponent<UIButtonOffset>().enabled = false;
        aBackground = aChatBtn.GetComponent<UISlicedSprite>("Background");
        aBackground.LocalScale(new Vector3(130, 80, 1));

        // The third button is cloned from the chat button that was just configured, then its
        // settings are applied again. It sits 121 units to the right, the same gap as between the
        // delete and chat buttons.
        UIButtonMessage tmpSimualtePVPBtn = GBuild.BuildGameObject(aChatBtn.gameObject).GetComponent<UIButtonMessage>();
        tmpSimualtePVPBtn.transform.parent = tmpFrame[0].transform;
        tmpSimualtePVPBtn.LocalScale(Vector3.one);
        tmpSimualtePVPBtn.gameObject.name = "SimulatePVPBtn";
        tmpSimualtePVPBtn.target = gameObject;
        tmpSimualtePVPBtn.trigger = UIButtonMessage.Trigger.OnClick;
        tmpSimualtePVPBtn.LocalPostion(new Vector3(226, -41.16031647f, -22.04049492f));
        tmpSimualtePVPBtn.GetComponent<BoxCollider>().size = new Vector3(120, 90, 1);
        tmpSimualtePVPBtn.GetComponent<UIButtonOffset>().enabled = false;
        aBackground = tmpSimualtePVPBtn.GetComponent<UISlicedSprite>("Background");
        aBackground.LocalScale(new Vector3(130, 80, 1));

        // Text references for row 0. BuildContent and RefreshList fetch them again for every row.
        mChatBtnWord[0] = tmpFrame[0].GetComponent<TextMesh>("ChatBtn/Word");
        TDynamicTextManager.Self.AddFont(mChatBtnWord[0]);
        mSimulatePVPBtnWord[0] = tmpFrame[0].GetComponent<TextMesh>("SimulatePVPBtn/Word");
        TDynamicTextManager.Self.AddFont(mSimulatePVPBtnWord[0]);

        // With no friends the template is hidden and no rows are built. A later RefreshList builds
        // them.
        if (GManData.mFriendData.Count == 0)
        {
            Extension.FindChild(this, "Frame/Frame").gameObject.SetActive(false);
            return;
        }
        BuildContent();
    }

    void BuildContent()
    {
        // The arrays only ever grow. When the list shrinks, surplus rows stay allocated but are
        // left hidden by RefreshList.
        mMaxCount = GManData.mFriendData.Count;
        if (mMaxCount > tmpFrame.Length)
        {
            System.Array.Resize<MItem>(ref tmpFrame, mMaxCount);
            System.Array.Resize<GameObject>(ref mSoldierObjAy, mMaxCount);
            System.Array.Resize<TextMesh>(ref mChatBtnWord, mMaxCount);
            System.Array.Resize<TextMesh>(ref mSimulatePVPBtnWord, mMaxCount);
        }
        // Starts at 1 because row 0 is the template. Rows that already exist are reused and not
        // cloned again.
        for (int i = 1; i < mMaxCount; ++i)
        {
            if (tmpFrame[i] == null)
            {
                // The clone copies the template's current state, including the buttons configured
                // in Init.
                tmpFrame[i] = GBuild.BuildGameObject(tmpFrame[0].gameObject).GetComponent<MItem>();
                mDragPanel.AddChild(tmpFrame[i].gameObject);
            }
        }

        for (int i = 0; i < mMaxCount; ++i)
        {
            // Rows are stacked 155 units apart, so row 3 sits at y = -465.
            tmpFrame[i].LocalPostion(new Vector3(0, -155 * i, 0));
            tmpFrame[i].LocalScale(Vector3.one);
            tmpFrame[i].mIdx = i;
            // A holder is created only when the row has none. A clone made after row 0 received
            // its holder already carries a copy, and that copy is reused.
            if (Extension.FindChild(tmpFrame[i], "Soldier") == null)
            {
                mSoldierObjAy[i] = new GameObject("Soldier");
                tmpFrame[i].AddChild(mSoldierObjAy[i]);
                mSoldierObjAy[i].LocalScale(Vector3.one);
                mSoldierObjAy[i].LocalPostion(new Vector3(-228.217513f, -25.68539238f, 0f));
            }
            else
            {
                mSoldierObjAy[i] = Extension.FindChild(tmpFrame[i], "Soldier").gameObject;
            }
            

            mChatBtnWord[i] = tmpFrame[i].GetComponent<TextMesh>("ChatBtn/Word");
            TDynamicTextManager.Self.AddFont(mChatBtnWord[i]);
            mSimulatePVPBtnWord[i] = tmpFrame[i].GetComponent<TextMesh>("SimulatePVPBtn/Word");
            TDynamicTextManager.Self.AddFont(mSimulatePVPBtnWord[i]);
        }
    }

    public IEnumerator RefreshList()
    {
        // Re-entry guard. A call made while a refresh is running ends at once.
        if (mRebuilding2)
            yield break;
        mRebuilding2 = true;

        // Every row is hidden first. Rows past the new count are never shown again by the loop
        // below.
        for (int i = 0; i < tmpFrame.Length; ++i)
            tmpFrame[i].gameObject.SetActive(false);

        BuildContent();

        for (int i = 0; i < mMaxCount; ++i)
        {
            TFMonsterData MData = GManData.mFriendData[i].FMonster;
            TFightFriendData FData = GManData.mFriendData[i].Friend;

            TextMesh aTextMesh = tmpFrame[i].GetComponent<TextMesh>("Word_PlayerName");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = FData.Name.ToString();
            // The raw name is stored on the row for ToChatUIBtnEvent to read later.
            tmpFrame[i].mFuntionName = FData.Name.ToString();

            TextMesh aText = tmpFrame[i].GetComponent<TextMesh>("Word_Rank");
            TDynamicTextManager.Self.AddFont(aText);
            aText.text = (TUITextManager.Self.GetUIText(200162) + ":" + FData.LV).ToHtmlColor("#66ffFF");

            // The last-online line is filled only when the time list covers this index. Otherwise
            // the title keeps its previous state.
            if(GManData.mFriendLastUpTime != null && i < GManData.mFriendLastUpTime.Count)
            {
                TextMesh aTitleText = tmpFrame[i].GetComponent<TextMesh>("Word_PlayerTitle");
                TDynamicTextManager.Self.AddFont(aTitleText);
                // Elapsed time is server time minus the friend's last update time. For 26 hours
                // TotalDays is 1.08, so it shows Days = 1. For 90 minutes it shows Hours = 1.
                // Anything under a minute shows 1 with the minute unit.
                System.TimeSpan aOnlineTime = GManData.mSeverTime.DotNETDateTime - GManData.mFriendLastUpTime[i].DotNETDateTime;
                if (aOnlineTime.TotalDays > 1.0f)
                    aTitleText.text = (TUITextManager.Self.GetUIText(200268) + ":" + aOnlineTime.Days + TUITextManager.Self.GetUIText(200164)).ToHtmlColor("#FFFF99");
                else if (aOnlineTime.TotalHours > 1.0f)
                    aTitleText.text = (TUITextManager.Self.GetUIText(200268) + ":" + aOnlineTime.Hours + TUITextManager.Self.GetUIText(200030)).ToHtmlColor("#FFFF99");
                else if (aOnlineTime.TotalMinutes > 1.0f)
                    aTitleText.text = (TUITextManager.Self.GetUIText(200268) + ":" + aOnlineTime.Minutes + TUITextManager.Self.GetUIText(200269)).ToHtmlColor("#FFFF99");
                else
                    aTitleText.text = (TUITextManager.Self.GetUIText(200268) + ":" + 1 + TUITextManager.Self.GetUIText(200269)).ToHtmlColor("#FFFF99");
                aTitleText.gameObject.SetActive(true);
            }

            // Text references are fetched again because BuildContent may have just created this
            // row.
            mChatBtnWord[i] = tmpFrame[i].GetComponent<TextMesh>("ChatBtn/Word");
            TDynamicTextManager.Self.AddFont(mChatBtnWord[i]);
            mSimulatePVPBtnWord[i] = tmpFrame[i].GetComponent<TextMesh>("SimulatePVPBtn/Word");
            TDynamicTextManager.Self.AddFont(mSimulatePVPBtnWord[i]);

            UISprite aMarkPic = tmpFrame[i].GetComponent<UISprite>("Mark");
            // The monster's EME value indexes CSystem.mMarkEMEAy to choose the sprite name.
            int aMarkEme = TFileMonster.Self.mMonster.FindData(MData.ID).EME;
            aMarkPic.spriteName = CSystem.mMarkEMEAy[aMarkEme];

            //SoldierPic
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mSoldierObjAy[i], MData.ID, true, true, MData.LV, MData.EDataAy[0].ID, MData.Equip2.ID, MData.FWP, MData.EMK, MData.Mark, MData.Mark2, MData.HpBonus + MData.AtkBonus + MData.RhpBonus));

            // Each row is shown only after its picture coroutine finishes, so rows appear one at a
            // time.
            tmpFrame[i].gameObject.SetActive(true);
        }
        // Button labels and handlers are applied only after all rows are filled, because
        // SetBtnKind loops over every friend.
        SetBtnKind();
        // Shows current count over the player's maximum, for example "7/30".
        this.GetComponent<UILabel>("Word_Info_2").text = mMaxCount.ToString() + "/" + GManData.mPlayer.MaxFNum;

        // After a PVP fight the flag and kind are reset, and the main UI buttons and NPC
        // visibility are restored.
        if (GManData.bIsPVPFight)
        {
            GManData.bIsPVPFight = false;
            GManData.mPVPKind = 0;
            TMainUIManger.Self.mUI.RightTopThreeBtn(false);
            TMainUIManger.Self.mUI.SwitchAllBtn(true);
            if (MNpcManager.Self != null)
                MNpcManager.Self.Visible(false);
        }

        // With fewer than 4 friends, dragging is disabled whenever the content fits.
        if (GManData.mFriendData.Count < 4)
            mDragPanel.disableDragIfFits = true;
        else
            mDragPanel.disableDragIfFits = false;

        mDragPanel.ResetPosition();//for Rebuild
        // Both guards are cleared only here, after every yield has completed.
        mRebuilding = false;
        mRebuilding2 = false;
    }

    public void RefreshBtnEvent()
    {
        if (mRebuilding)
            return;
        mRebuilding = true;
        // The flag stays set until a RefreshList run finishes.
        GMsgCommon.Send_GetPlayerData_Msg((ushort)sender_recieve_type.Return_GetFriendsList);
    }

    public void Free()
    {
        Destroy(gameObject);
    }

    private void DelBtnEvent(GameObject iBtnObj)
    {
        // The button's parent is the row root that holds the MItem.
        MItem tmpItem = iBtnObj.transform.parent.GetComponent<MItem>();
        mSelectIndex = tmpItem.mIdx;
        // The ManID is captured now, because mFriendData may change before the box is confirmed.
        mDelManID = GManData.mFriendData[mSelectIndex].Friend.ManID;

        // Two-button box. Confirming calls DeleteFriend.
        TInfoBoxData aData = new TInfoBoxData(eBoxType.TwoBtn,
                                            TUITextManager.Self.GetUIText(100001),
                                            TUITextManager.Self.GetUIText(100002),
                                            string.Empty, TUITextManager.Self.GetUIText(200727),
                                            new TOnEvent(DeleteFriend), null, false);
        MInfoBox.Self.ShowBox(aData);
    }

    private void DeleteFriend()
    {
        UnShow(true);
        // The follow-up is passed as the string "Send_DelFriend_Msg" on this object, so renaming
        // that method breaks the delete.
        TMainUIManger.Self.mUI.RetrunBack(gameObject, "Send_DelFriend_Msg");
    }

    private void Send_DelFriend_Msg()
    {
        // The delete uses the ManID saved when the box was opened, so a list rebuilt before
        // confirmation still targets the same friend.
        GMsgFriend.Send_DelFriend_Msg(mDelManID);
    }

    #region RightTopBtn
    public void ToFriendList()
    {
        // Registers this panel as the current UI before the back button is set up.
        TMainUIManger.Self.mUI.mNowUI = this;

        SetBtnKind();
        // The back button returns through "FriendListToFriendMenu" and the refresh button calls
        // "RefreshBtnEvent". Both are passed by name, and only the back label changes with the
        // list mode.
        if (TFriendMenuManager.Self.mUI.mNowListMode == FRIENDLIST_TYPE.FRIEND)
            TMainUIManger.Self.BackBtn("FriendListToFriendMenu", gameObject, TUITextManager.Self.GetUIText(10056), "RefreshBtnEvent", gameObject, TUITextManager.Self.GetUIText(200430));
        else
            TMainUIManger.Self.BackBtn("FriendListToFriendMenu", gameObject, TUITextManager.Self.GetUIText(200538) , "RefreshBtnEvent", gameObject, TUITextManager.Self.GetUIText(200430));
        // The friend data request is sent before Show.
        GMsgCommon.Send_GetPlayerData_Msg((ushort)sender_recieve_type.Return_GetFrindsFData);
        Show();
    }

    private void SetBtnKind()
    {
        // Friend mode shows the delete button and wires chat and simulated PVP. Any other mode
        // hides delete and wires gift send and accept, then colours each button from the greet and
        // regard flags. Both loops expect tmpFrame to hold at least mFriendData.Count rows.
        if (TFriendMenuManager.Self.mUI.mNowListMode == FRIENDLIST_TYPE.FRIEND)
        {
            for (int i = 0; i < GManData.mFriendData.Count; i++)
            {
                Extension.FindChild(tmpFrame[i], "DelBtn").gameObject.SetActive(true);
                mChatBtnWord[i].text = TUITextManager.Self.GetUIText(200272);
                mSimulatePVPBtnWord[i].text = TUITextManager.Self.GetUIText(200441);

                tmpFrame[i].GetComponent<UIButtonMessage>("ChatBtn").functionName = "ToChatUIBtnEvent";
                tmpFrame[i].GetComponent<UIButtonMessage>("SimulatePVPBtn").functionName = "SimulatePVPBtnEvent";
                // In friend mode both backgrounds are reset to white in case gift mode greyed
                // them.
                tmpFrame[i].GetComponent<UISlicedSprite>("ChatBtn/Background").color = Color.white; 
	            tmpFrame[i].GetComponent<UISlicedSprite>("SimulatePVPBtn/Background").color = Color.white;
            }
        }
        else
        {
            for (int i = 0; i < GManData.mFriendData.Count; i++)
            {
                Extension.FindChild(tmpFrame[i], "DelBtn").gameObject.SetActive(false);
                mChatBtnWord[i].text = TUITextManager.Self.GetUIText(200539);
                mSimulatePVPBtnWord[i].text = TUITextManager.Self.GetUIText(200568);
                
                tmpFrame[i].GetComponent<UIButtonMessage>("ChatBtn").functionName = "SendGiftBtnEvent";
                tmpFrame[i].GetComponent<UIButtonMessage>("SimulatePVPBtn").functionName = "AcceptGiftBtnEvent";

                ChangeSendBtnState(GManData.mFriendData[i].Friend.ManID);
                ChangeAcceptBtnState(GManData.mFriendData[i].Friend.ManID);
            }
        }
    }

    #region FriendAction
    public void FriendListToFriendMenu()
    {
        // The menu is activated before this panel hides, then navigation returns to the menu's
        // "ToFriendMenu".
        TFriendMenuManager.Self.mUI.gameObject.SetActive(true);
		UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TFriendMenuManager.Self.mUI.gameObject, "ToFriendMenu");

    }

    private void ToChatUIBtnEvent(GameObject iObj)
    {
        if (iObj == null) return;
        mChatName = string.Empty;

        // NUL characters in the stored name are skipped, so the chat receives only the visible
        // characters.
        char[] aChars = iObj.transform.parent.gameObject.GetComponent<MItem>().mFuntionName.ToCharArray();
        for (int i = 0; i < aChars.Length; i++)
        {
            if (aChars[i] == '\0') continue;
            mChatName += aChars[i];
        }

        // The chat manager is created on first use. After that the chat opens directly.
        if (TChatMgr.Self == null)
            MGameSys.DoStartCoroutine(BuildChatUI());
        else
        {
            OpenChatUI(mChatName);
        }
    }

    private IEnumerator BuildChatUI()
    {
        // TConnectManager is opened before the chat init coroutine and closed after it finishes.
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.DoStartCoroutine(TChatMgr.Init());
        TConnectManager.Self.Open(false, 1);
        OpenChatUI(mChatName);
    }

    private void OpenChatUI(string iName)
    {
        // The chat status is sent before the chat root and private chat UI are activated.
        GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Chat);
        MGameSys.Self.mChatRoot.SetActive(true);
        MGameSys.Self.SetInfoBox();
        TChatMgr.Self.mChatUI.gameObject.SetActive(true);
        TChatMgr.Self.mChatUI.OpenPrivateChatUI(iName);
    }

    private void SimulatePVPBtnEvent(GameObject iObj)
    {
        // PVP kind 2 is set before the request. RefreshList resets it to 0 once bIsPVPFight is
        // seen.
        GManData.mPVPKind = 2;

        MItem tmpItem = iObj.transform.parent.GetComponent<MItem>();
        // Both fighter names are stored on GMsgWar before the simulated fight request is sent.
        GMsgWar.mLeftName = GManData.mPlayer.Name;
        GMsgWar.mRightName = GManData.mFriendData[tmpItem.mIdx].Friend.Name;
        GMsgFriend.Send_SimulatePVP_Msg(GManData.mFriendData[tmpItem.mIdx].Friend.ManID);
    }

    private void SendGiftBtnEvent(GameObject iObj)
    {
        mSelectIndex = iObj.transform.parent.GetComponent<MItem>().mIdx;
        uint manID = GManData.mFriendData[mSelectIndex].Friend.ManID;
        // Flag bits are indexed by FindFriendIdx minus one, which is separate from the row index.
        int iIdx = GManData.FindFriendIdx(manID) - 1;
        if (GManData.mPlayer.GreetFlag == null) return;
        // If the greet bit is already set, nothing is sent.
        if (GMark.Is(GManData.mPlayer.GreetFlag, iIdx))
        {
            return;
        }
        else
            GMsgFriend.Send_SendRegard_Msg((byte)Action.Greet, manID);
    }
    private void AcceptGiftBtnEvent(GameObject iObj)
    {
        mSelectIndex = iObj.transform.parent.GetComponent<MItem>().mIdx;
        uint manID = GManData.mFriendData[mSelectIndex].Friend.ManID;

        int iIdx = GManData.FindFriendIdx(manID) - 1;

        if (GManData.mPlayer.GreetFlag == null) return;
        // Accepting needs the regard bit to be clear and the greet bit at iIdx + 50 to be set. For
        // FindFriendIdx 3 it checks RegardFlag bit 2 and GreetFlag bit 52.
        if (GMark.Is(GManData.mPlayer.RegardFlag, iIdx)) return;
        if (!GMark.Is(GManData.mPlayer.GreetFlag, iIdx + 50)) return;//無法取消
        GMsgFriend.Send_SendRegard_Msg((byte)Action.Accept, manID);
    }
    public void ChangeSendBtnState(uint iManID)
    {
        if (GManData.mPlayer.GreetFlag == null) return;
        int iIdx = GManData.FindFriendIdx(iManID) - 1;

        // There are two indices here: iIdx addresses the flag bits and aClientIndex addresses the
        // displayed row.
        int aClientIndex = GetClientFriendListIndex(iManID);

        // A FindFriendIdx result of 0 gives iIdx = -1. Like a missing row, it is only logged.
        if (aClientIndex == -1 || iIdx == -1)
        {
            Debug.Log("ChangeSendBtnState" + iManID + ":" + aClientIndex + "," + iIdx);
            return;
        }
        // A set greet bit greys the send button and changes its label. A clear bit restores white
        // and the send label.
        if(GMark.Is(GManData.mPlayer.GreetFlag, iIdx))
        {
            tmpFrame[aClientIndex].GetComponent<UISlicedSprite>("ChatBtn/Background").color = Color.gray;
            mChatBtnWord[aClientIndex].text = TUITextManager.Self.GetUIText(200567);
        }
        else
        {
            tmpFrame[aClientIndex].GetComponent<UISlicedSprite>("ChatBtn/Background").color = Color.white;
            mChatBtnWord[aClientIndex].text = TUITextManager.Self.GetUIText(200539);
        }
    }
    public void ChangeAcceptBtnState(uint iManID)
    {
        if (GManData.mPlayer.GreetFlag == null) return;
        if (GManData.mPlayer.RegardFlag==null) return;

        int iIdx = GManData.FindFriendIdx(iManID) - 1;
        int aClientIndex = GetClientFriendListIndex(iManID);

        if (aClientIndex == -1 || iIdx == -1)
        {
            Debug.Log("ChangeAcceptBtnState" + iManID + ":" + aClientIndex + "," + iIdx);
            return;
        }
        // There are three states. An accepted gift shows grey with a done label. A pending gift,
        // shown by bit iIdx + 50, shows white with the accept label. Otherwise the button shows
        // grey with the default label.
        if (GMark.Is(GManData.mPlayer.RegardFlag, iIdx))//沒得取消
        {
            tmpFrame[aClientIndex].GetComponent<UISlicedSprite>("SimulatePVPBtn/Background").color = Color.gray;
            mSimulatePVPBtnWord[aClientIndex].text = TUITextManager.Self.GetUIText(200569);
        }
        else if (GMark.Is(GManData.mPlayer.GreetFlag, iIdx + 50))
        {
            tmpFrame[aClientIndex].GetComponent<UISlicedSprite>("SimulatePVPBtn/Background").color = Color.white;
            mSimulatePVPBtnWord[aClientIndex].text = TUITextManager.Self.GetUIText(200540);
        }
        else
        {
            tmpFrame[aClientIndex].GetComponent<UISlicedSprite>("SimulatePVPBtn/Background").color = Color.gray;
            mSimulatePVPBtnWord[aClientIndex].text = TUITextManager.Self.GetUIText(200568);
        }
    }
    private int GetClientFriendListIndex(uint iManID)
    {
        // Linear search that returns the first row whose ManID matches, or -1.
        for (int i = 0; i < GManData.mFriendData.Count; ++i)
        {
            if (GManData.mFriendData[i].Friend.ManID == iManID)
                return i;
        }
        return -1;
    }
    #endregion FriendAction



    #endregion RightTopBtn
}

/// <summary>
/// Creates and tears down the single friend-list panel. Init loads the asset bundle once and builds
/// the UI in FriendListFinishData. Free releases the atlas and bundle and destroys the panel.
/// </summary>
public class TFriendListManager
{
    /// <summary>
    /// Set at the start of Init and cleared at the end of Free. Callers reach the panel through
    /// Self.mUI.
    /// </summary>
    public static TFriendListManager Self;

    public MFriendListUI mUI;

    public static IEnumerator Init()
    {
        yield return true;
        // A second Init while an instance exists does nothing.
        if (Self != null) yield break;
        Self = new TFriendListManager();

        // Self is assigned before the load, so Self.mUI is still null until FriendListFinishData
        // runs.
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.FriendList, Self.FriendListFinishData));
    }

    public static IEnumerator Free()
    {
        if (Self == null) yield break;
        yield return true;
        // The panel is detached and its atlas and bundle are freed before it is destroyed.
        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.FriendList);
        Self.mUI.Free();
        Self = null;
    }

	private IEnumerator FriendListFinishData(Object[] iBundle)
    {
        yield return true;

        // The panel is moved 1000 units aside while its atlas is attached, then hidden and moved
        // back.
        GameObject aMainObj = Extension.Build(iBundle, "FriendList", "FriendList");
        mUI = aMainObj.AddComponent<MFriendListUI>();
        mUI.transform.Translate(1000, 0, 0);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mUI.gameObject.SetActive(false);
        mUI.transform.Translate(-1000, 0, 0);
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject);
        mUI.LocalScale(Vector3.one);
        // The rest position is recorded after parenting to Anchor2D and rescaling, so it is in
        // anchor-local coordinates.
        mUI.mOrinPos = mUI.transform.localPosition;
        mUI.HidePos = new Vector3(724.29f, 0, 0);
        // Init runs last, after the panel is parented, scaled and positioned.
        mUI.Init();
    }
}
