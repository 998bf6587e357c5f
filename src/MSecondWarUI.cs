/*
 * Shows a scrollable list of up to 30 stage rows for one war category and turns a click on a row
 * into entering that stage. Awake prepares row 0 as a template, BulidUI finishes it and copies it
 * into the other rows, and Show stores the stage IDs, kind and title before running the SetWarList
 * coroutine. SetWarList filters the IDs against the player's progress and fills one row per
 * visible stage, walking from the last ID back to the first. Each filled row's MItem keeps the
 * index of its ID in mWarIDAy, and clicks come back through CheckPassStageIsOpen, which stores
 * that index in mIndex for StageIndex and GoWar. GoWar checks energy, use counts, VIP and
 * reputation by ID range before it hands over to the friend help screen; FreindHelpToSecondWar and
 * SecondWarToMainWar handle the two ways back.
 */
using UnityEngine;
using System.Collections;

public class MSecondWarUI : MBaseUI
{
    /// <summary>
    /// Scroll panel on the "Frame" child; BulidUI parents the row copies to it, and SetWarList
    /// resets its position after each fill.
    /// </summary>
    UIDraggablePanel mDraggablePanel = null;
    /// <summary>
    /// One entry per list row. Index 0 is the template row found under "Frame/Frame" and the rest
    /// are copies made in BulidUI; every other per-row array below uses the same row index.
    /// </summary>
    UIDragPanelContents[] mWarItemAy = null;
    TextMesh[] mWarTextAy = null;
    TextMesh[] mBattleAy = null;
    TextMesh[] mBattleNumAy = null;
    TextMesh[] mEnergyNumAy = null;
    TextMesh[] mEnergyWordAy = null;
    /// <summary>
    /// Per-row MItem whose mIdx is set by SetWarList to the row's index in mWarIDAy, not to its row
    /// position, so the click handler can map a row back to its stage ID.
    /// </summary>
    MItem[] mItemAy = null;
    GameObject[] mBossPicAy = null;
    /// <summary>
    /// Per-row marker sprite that SetWarList sets to the "New" or "Clear" sprite name, or hides.
    /// </summary>
    UISprite[] mNewClearAy = null;
    UIGrid mGrid = null;

    /// <summary>
    /// Stage IDs passed to Show. SetWarList walks them from the end, so a row's position and its
    /// index here differ.
    /// </summary>
    int[] mWarIDAy = null;
    /// <summary>
    /// Pulsing tween on each row's marker; it is enabled only while the marker shows "New".
    /// </summary>
    TweenScale[] mScaleNewAy = null;
    /// <summary>
    /// Chooses both the progress filter and the way rows are filled in SetWarList; kinds 0 to 4
    /// each have their own handling.
    /// </summary>
    int mWarKind;
    string mWarName;
    UISprite[] mBonusPicAy = null;
    /// <summary>
    /// Second bonus icon, shown only on Wednesdays and only for kinds 0 and 4.
    /// </summary>
    UISprite[] mBonusPic2Ay = null;
    TextMesh[] mBonusWordAy = null;

    /// <summary>
    /// Extra text line per row. Kind 2 uses it for the use count and kind 3 for the reputation
    /// requirement; the other kinds hide it.
    /// </summary>
    TextMesh[] mRequtionAy = null;
    /// <summary>
    /// VIP requirement line per row, shown only for kind 3 stages with a nonzero VLM.
    /// </summary>
    TextMesh[] mVipAy = null;

    /// <summary>
    /// Fixed size of the row pool. Every per-row array is allocated with this length, so SetWarList
    /// can fill at most 30 rows for one list.
    /// </summary>
    int mWarCount = 30;
    /// <summary>
    /// Index into mWarIDAy of the row the player last clicked. StageIndex and GoWar read it.
    /// </summary>
    int mIndex = 0;

    /// <summary>
    /// Allocates the per-row arrays and prepares row 0 only. The other rows don't exist until
    /// BulidUI copies row 0, so nothing here may touch an index above 0.
    /// </summary>
    void Awake()
    {
        mGrid = this.GetComponent<UIGrid>("Frame");
        mDraggablePanel = this.GetComponent<UIDraggablePanel>("Frame");
        mWarItemAy = new UIDragPanelContents[mWarCount];
        mWarTextAy = new TextMesh[mWarCount];
        mItemAy = new MItem[mWarCount];
        mNewClearAy = new UISprite[mWarCount];
        mScaleNewAy = new TweenScale[mWarCount];
        mBattleAy = new TextMesh[mWarCount];
        mBattleNumAy = new TextMesh[mWarCount];
        mEnergyNumAy = new TextMesh[mWarCount];
        mEnergyWordAy = new TextMesh[mWarCount];
        mBonusPicAy = new UISprite[mWarCount];
        mBonusPic2Ay = new UISprite[mWarCount];
        mBonusWordAy = new TextMesh[mWarCount];

        // The bonus icon and text in row 0's Sticker child. The Sticker gets a fixed local
        // position, and the text gets a default "x2" that SetWarList later overwrites.
        mBonusPicAy[0] = this.GetComponent<UISprite>("Frame/Frame/Sticker/ThingPic");
        mBonusWordAy[0] = this.GetComponent<TextMesh>("Frame/Frame/Sticker/Word");
        mBonusWordAy[0].gameObject.transform.parent.localPosition = new Vector3(45.83009f,-6.526062f,-5.927226f);
        TDynamicTextManager.Self.AddFont(mBonusWordAy[0]);
        mBonusWordAy[0].fontSize = 30;
        mBonusWordAy[0].text = "x2";
        mWarItemAy[0] = this.GetComponent<UIDragPanelContents>("Frame/Frame");
        
        // Fixed 650 by 130 collider on row 0, which is the area that receives clicks and drags.
        mWarItemAy[0].GetComponent<BoxCollider>().size = new Vector3(650, 130, 1);
        mBattleAy[0] = this.GetComponent<TextMesh>("Frame/Frame/Word_Battle");
        TDynamicTextManager.Self.AddFont(mBattleAy[0]);
        // Captions are colored here. SetWarList rebuilds the same caption and appends the stage's
        // value on every fill.
        mBattleAy[0].text = (TUITextManager.Self.GetUIText(10169) + ":").ToHtmlColor("#66ffff");

        mBattleNumAy[0] = this.GetComponent<TextMesh>("Frame/Frame/Word_Battle_Num");
        // The separate number meshes are hidden and stay hidden; the values are appended to the
        // caption text instead.
        mBattleNumAy[0].gameObject.SetActive(false);
        TDynamicTextManager.Self.AddFont(mBattleNumAy[0]);
        mEnergyNumAy[0] = this.GetComponent<TextMesh>("Frame/Frame/Word_BC_Num");
        TDynamicTextManager.Self.AddFont(mEnergyNumAy[0]);
        mEnergyNumAy[0].gameObject.SetActive(false);
        mEnergyWordAy[0] = this.GetComponent<TextMesh>("Frame/Frame/Word_BC");
        TDynamicTextManager.Self.AddFont(mEnergyWordAy[0]);
        mEnergyWordAy[0].text = (TUITextManager.Self.GetUIText(10008) + ":").ToHtmlColor("#66ff00");

        mBossPicAy = new GameObject[mWarCount];
        // Boss picture holder, created empty on row 0. BulidUI finds it on each copy by the name
        // "BossPic", and SetWarList fills it through TSoldierPicManager.
        mBossPicAy[0] = new GameObject("BossPic");
        mWarItemAy[0].AddChild(mBossPicAy[0]);
        mBossPicAy[0].LocalScale(new Vector3(0.9f, 0.9f, 1));
        mBossPicAy[0].LocalPostion(new Vector3(-230.1817f, -7.721527f, 1));

        mRequtionAy = new TextMesh[mWarCount];
        // The requirement line is built from the battle label's GameObject through
        // BuildGameObject, then attached to row 0 and renamed "Reqution", which is the name
        // BulidUI uses to find it on each copy.
        mRequtionAy[0] = mBattleAy[0].gameObject.BuildGameObject().GetComponent<TextMesh>();
        mWarItemAy[0].AddChild(mRequtionAy[0].gameObject);
        mRequtionAy[0].gameObject.LocalScale(Vector3.one);
        mRequtionAy[0].gameObject.LocalPostion(new Vector3(148.6322f, -16.66352f, 7.67854f));
        mRequtionAy[0].name = "Reqution";

        mVipAy = new TextMesh[mWarCount];
        // The VIP line is built the same way and named "Vip".
        mVipAy[0] = mBattleAy[0].gameObject.BuildGameObject().GetComponent<TextMesh>();
        mWarItemAy[0].AddChild(mVipAy[0].gameObject);
        mVipAy[0].gameObject.LocalScale(Vector3.one);
        mVipAy[0].gameObject.LocalPostion(new Vector3(185.6536f, 25.32644f, 7.67854f));
        mVipAy[0].name = "Vip";
    }

    /// <summary>
    /// Finishes row 0 and copies it into rows 1 to 29, so it must run after Awake and before Show.
    /// The lookups on each copy ("Sticker/Pic2", "BossPic", "Reqution", "Vip", the MItem, the
    /// marker's TweenScale) only succeed because those parts are added to row 0 first, so anything
    /// new on the template must be added above the loop. It ends by hiding the panel.
    /// </summary>
    public void BulidUI()
    {
        // The second bonus icon is made from the first and added under the same Sticker parent,
        // with its own scale and position.
        mBonusPic2Ay[0] = mBonusPicAy[0].gameObject.BuildGameObject().GetComponent<UISprite>();
        mBonusPic2Ay[0].name = "Pic2";
        mBonusPicAy[0].gameObject.transform.parent.AddChild(mBonusPic2Ay[0].gameObject);
        mBonusPic2Ay[0].LocalScale(new Vector3(80, 80, 1));
        mBonusPic2Ay[0].LocalPostion(new Vector3(80.25917f, 3.618843f, -7.000125f));
        mItemAy[0] = mWarItemAy[0].AddComponent<MItem>();
        mNewClearAy[0] = mWarItemAy[0].GetComponent<UISprite>("New");
        SetNewScale();
        // Each click on a row sends CheckPassStageIsOpen to this object along with the clicked
        // row's GameObject.
        UIButtonMessage aButtonMessage = mWarItemAy[0].AddComponent<UIButtonMessage>();
        aButtonMessage.target = this.gameObject;
        aButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
        aButtonMessage.functionName = "CheckPassStageIsOpen";
        mWarTextAy[0] = mWarItemAy[0].GetComponent<TextMesh>("Word_WarName");
        // The stage name uses a smaller character size when the language is EN or KR.
        if (CSystem.cLanguage == "EN" ||CSystem.cLanguage == "KR")
        {
            mWarTextAy[0].characterSize = 6;
        }
        TDynamicTextManager.Self.AddFont(mWarTextAy[0]);
        // For each copy: parent it to the scroll panel, reset its scale and position so the grid
        // can place it, and name it after row 0 plus an eight-digit index (row 3 gets the template
        // name followed by 00000003). Then cache its parts by child path.
        for (int i = 1; i < mWarItemAy.Length; i++)
        {
            mWarItemAy[i] = mWarItemAy[0].gameObject.BuildGameObject().GetComponent<UIDragPanelContents>();
            mDraggablePanel.AddChild(mWarItemAy[i].gameObject);
            mWarItemAy[i].transform.localScale = UnityEngine.Vector3.one;
            mWarItemAy[i].transform.localPosition = UnityEngine.Vector3.zero;
            mWarItemAy[i].name = mWarItemAy[0].gameObject.name + string.Format("{0:00000000}", (i));
            mWarTextAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Word_WarName");
            mBattleAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Word_Battle");
            mBattleNumAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Word_Battle_Num");
            mEnergyNumAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Word_BC_Num");
            mEnergyWordAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Word_BC");
            mItemAy[i] = mWarItemAy[i].GetComponent<MItem>();
            mNewClearAy[i] = mWarItemAy[i].GetComponent<UISprite>("New");
            mScaleNewAy[i] = mNewClearAy[i].GetComponent<TweenScale>();
            mBossPicAy[i] = mWarItemAy[i].FindChild("BossPic").gameObject;
            mBonusPicAy[i] = mWarItemAy[i].GetComponent<UISprite>("Sticker/ThingPic");
            mBonusPic2Ay[i] = mWarItemAy[i].GetComponent<UISprite>("Sticker/Pic2");
            mBonusWordAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Sticker/Word");
            mRequtionAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Reqution");
            mVipAy[i] = mWarItemAy[i].GetComponent<TextMesh>("Vip");
        }

        // Lays out all rows once, then hides the whole panel until Show runs.
        mGrid.Reposition();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// DataLookIndex of the clicked stage's war record. A nonzero value makes a click go to the
    /// server first instead of straight into GoWar.
    /// </summary>
    public int StageIndex
    {
        get
        {
            return TFileWar.Self.FindWar(mWarIDAy[mIndex]).DataLookIndex;
        }
    }

    /// <summary>
    /// Click handler wired up in BulidUI. It takes mIdx from the clicked row, which is the position
    /// in mWarIDAy set by SetWarList, and stores it in mIndex. It then either sends GMsgPVP's
    /// request with the stage ID or calls GoWar at once.
    /// </summary>
    void CheckPassStageIsOpen(GameObject iObj)
    {
        mIndex = iObj.GetComponent<MItem>().mIdx;

        if (StageIndex != 0)
        {
            GMsgPVP.Send_GetPassStageTeamData_Msg(mWarIDAy[mIndex]);
        }
        else
        {
            GoWar();
        }
    }

    /// <summary>
    /// Checks the stage at mIndex and, if every check passes, records it as the current war and
    /// moves to the friend help screen. A failed check shows a message box and returns before the
    /// current war is set. The branch is picked by stage ID range: below 20000, 20000 to 29999,
    /// 30000 to 39999, or above 40000.
    /// </summary>
    public void GoWar()
    {
        // Nothing happens when GMsgWar.CheckEleChange rejects the stage ID.
        if (!GMsgWar.CheckEleChange(mWarIDAy[mIndex]))
        {
            return;
        }
        if (mWarIDAy[mIndex] < 20000)
        {
            // Only energy is checked here, comparing the war record's ENG with the player's
            // current Energy. On failure the message box is given STABtnEvent as its callback.
            if (TFileWar.Self.FindWar(mWarIDAy[mIndex]).ENG > GManData.mPlayer.Energy)
            {
                Debug.Log("能量不足");
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200100), string.Empty, TMainUIManger.Self.mUI.STABtnEvent);

                return;
            }
            TFriendHelpManager.Self.mUI.SetFriendHelp();
        }
        else if(mWarIDAy[mIndex] >= 20000 && mWarIDAy[mIndex] < 30000)
        {
            TFileWarDataC aWarData = TFileWar.Self.FindWar(mWarIDAy[mIndex]);
            // Limited-use stages keep a play count in BPSAy at slot UseIDX - 1, so UseIDX is
            // expected to start at 1.
            TFileMissonBonusTimeC aMissonBonusTimeData = TFileMBonusTime.Self.mData.FindData(mWarIDAy[mIndex]);
            // The slot is shared between stages. If it last counted another stage, it is switched
            // to this one and its count starts over at 0, and this happens even when a later check
            // refuses the stage.
            if (mWarIDAy[mIndex] != GManData.mPlayer.BPSAy[aMissonBonusTimeData.UseIDX - 1].WID)
            {
                GManData.mPlayer.BPSAy[aMissonBonusTimeData.UseIDX - 1].WID = mWarIDAy[mIndex];
                GManData.mPlayer.BPSAy[aMissonBonusTimeData.UseIDX - 1].Count = 0;
            }

            // Refused once the count reaches MUseNum. With MUseNum 3, counts 0, 1 and 2 may play
            // and a count of 3 is refused.
            if (aMissonBonusTimeData.MUseNum <= GManData.mPlayer.BPSAy[aMissonBonusTimeData.UseIDX - 1].Count)
            {
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200018), string.Empty);

                return;
            }
            if (aWarData.ENG > GManData.mPlayer.Energy)
            {
                Debug.Log("能量不足");
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200100), string.Empty, TMainUIManger.Self.mUI.STABtnEvent);
                return;
            }
            TFriendHelpManager.Self.mUI.SetFriendHelp();
        }
        else if (mWarIDAy[mIndex] >= 30000 && mWarIDAy[mIndex] < 40000)
        {
            // Stages in this range use the TFileYYWar table. VIP level, then reputation, then
            // energy must reach VLM, RLMS and ENG, checked in that order, and the help screen is
            // set up with the record's HMT and NMN.
            TFileYYWarDataC aData = TFileYYWar.Self.mWar.FindData(mWarIDAy[mIndex]);

            if (GManData.mPlayer.KeepData.VIP < aData.VLM)
            {
                Debug.Log("VIP不足");
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200185), string.Empty);

                return;
            }

            if (GManData.mPlayer.Reputation < aData.RLMS)
            {
                Debug.Log("名聲不足");
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200187), string.Empty);

                return;
            }
            if (aData.ENG > GManData.mPlayer.Energy)
            {
                Debug.Log("能量不足");
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200100), string.Empty, TMainUIManger.Self.mUI.STABtnEvent);
                return;
            }
            TFriendHelpManager.Self.mUI.SetYYHelp(aData.HMT, aData.NMN);
        }
        else if (mWarIDAy[mIndex] > 40000)
        {
            if (TFileWar.Self.FindWar(mWarIDAy[mIndex]).ENG > GManData.mPlayer.Energy)
            {
                Debug.Log("能量不足");
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200100), string.Empty, TMainUIManger.Self.mUI.STABtnEvent);
                return;
            }
            TFriendHelpManager.Self.mUI.SetFriendHelp();
        }

        // All checks passed. The chosen ID is published in TFileWar.sNowWarID and the lobby state
        // switches to War before the screens change.
        TFileWar.sNowWarID = mWarIDAy[mIndex];
        TMainUIManger.sLobbyState = eLobby.War;

        // The main camera switches to perspective, but only when one exists.
        if (Camera.mainCamera != null)
        {
            Camera.mainCamera.orthographic = false;
        }

        TFriendHelpManager.Self.mUI.gameObject.SetActive(true);

        // While GMark.Is reports mark 1 unset for the player, the new user guide moves to
        // Lobby_WaitToBattleStep_3.
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_3;
        }
        // Hides this panel and hands over to the friend help panel under the name
        // "SecondWarToFriendHelp".
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TFriendHelpManager.Self.mUI.gameObject, "SecondWarToFriendHelp");
    }

    /// <summary>
    /// Way back from the friend help screen. It makes this panel the current UI again and calls the
    /// base Show rather than SetWarList, so the rows keep their last contents; the back button is
    /// restored with the stored title.
    /// </summary>
    public void FreindHelpToSecondWar()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        TMainUIManger.Self.BackBtn("SecondWarToMainWar",TSecondWarManager.Self.mUI.gameObject,mWarName);
    }

    /// <summary>
    /// Back button target, registered under this name by SetWarList and FreindHelpToSecondWar. It
    /// clears the back button and slides this panel to x 724.29, naming ToMainWar as the method for
    /// the end of the move.
    /// </summary>
    public void SecondWarToMainWar()
    {
        TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
        this.Move(this.gameObject, "ToMainWar", new UnityEngine.Vector3(724.29f, 0, 0));
    }

    /// <summary>
    /// Entry point for a new list. It stores the IDs, kind and title, then runs SetWarList through
    /// MGameSys.DoStartCoroutine; the coroutine itself reactivates this object, which BulidUI left
    /// inactive.
    /// </summary>
    public void Show(int[] iDataIDAy, string iWarName, int iWarKind)
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        mWarIDAy = iDataIDAy;
        mWarKind = iWarKind;

        mWarName = iWarName;

        MGameSys.DoStartCoroutine(SetWarList());
    }

    /// <summary>
    /// Fills rows from 0 upward using mWarIDAy, walking the IDs from last to first and skipping
    /// those the player may not see, then lays out the grid and sets up the back button. aCount is
    /// the next free row and grows only for stages that are shown, so the list has no gaps. Each
    /// boss picture coroutine is awaited, so rows are filled one at a time.
    /// </summary>
    public IEnumerator SetWarList()
    {
        int aCount = 0;
        int aLevel = 0;
        int aEliteLevel = 0;

        //reset
        this.gameObject.SetActive(true);
        // Hides every row under the grid, then reactivates only the grid object itself. Rows left
        // over from an earlier list stay hidden unless this fill reuses them.
        mGrid.SetActiveRecursively(false);
        mGrid.gameObject.active = true;
        // The progress value each kind is filtered against: NFID for kind 0, reputation cast to
        // int for kind 3, and both NFID and SFID for kind 4.
        if (mWarKind == 0)
        {
            aLevel = GManData.mPlayer.NFID;
        }
        else if (mWarKind == 3)
        {
            aLevel = (int)GManData.mPlayer.Reputation;
        }
        else if (mWarKind == 4)
        {
            aLevel = GManData.mPlayer.NFID;
            aEliteLevel = GManData.mPlayer.SFID;

            // An SFID of 0 is treated as 45101, so stage 45101 is the one marked New.
            if (aEliteLevel == 0)
            {
                aEliteLevel = 45101;
            }
        }

        string aString = string.Empty;
        string aEnergyStr = string.Empty;
        // Reverse walk. With IDs {101, 102, 103} and NFID 102 for kind 0, 103 is skipped, 102
        // fills row 0 as New and 101 fills row 1 as Clear.
        for (int i = mWarIDAy.Length - 1; i >= 0; i--)
        {
            if (mWarKind == 0)
            {
                if (mWarIDAy[i] > aLevel)
                {
                    continue;
                }
                else 
                    if (mWarIDAy[i] == aLevel)
                    {
                        mNewClearAy[aCount].gameObject.SetActive(true);
                        mNewClearAy[aCount].spriteName = "New";
                        mScaleNewAy[aCount].enabled = true;
                    }
                else
                {
                    mNewClearAy[aCount].gameObject.SetActive(true);
                    mNewClearAy[aCount].spriteName = "Clear";
                    mScaleNewAy[aCount].enabled = false;
                }
            }
            else if (mWarKind == 3)
            {
                // Kind 3 hides stages whose RLM is above the player's reputation, and it never
                // shows the marker.
                if (TFileYYWar.Self.mWar.FindData(mWarIDAy[i]).RLM > aLevel)
                {
                    continue;
                }
                else 
                {
                    mNewClearAy[aCount].gameObject.SetActive(false);
                }               
            }
           else if (mWarKind == 4)
            {

                // Kind 4 shows IDs up to SFID and below NFID + 45000. With SFID 45105 and NFID 110
                // the cap is 45110, so 45106 and above are skipped, 45105 is New and 45104 down to
                // 45101 are Clear; the second test only removes stages once SFID reaches NFID +
                // 45000.
                if (mWarIDAy[i] > aEliteLevel)
                {
                    continue;
                }
                else
                {
                    TFileWarDataC aTmpData = TFileWar.Self.FindWar(mWarIDAy[i]);

                    if (mWarIDAy[i] >= aLevel + 45000)
                    {
                        continue;
                    }
                    else if (mWarIDAy[i] == aEliteLevel)
                    {
                        mNewClearAy[aCount].gameObject.SetActive(true);
                        mNewClearAy[aCount].spriteName = "New";
                        mScaleNewAy[aCount].enabled = true;
                    }
                    else
                    {
                        mNewClearAy[aCount].gameObject.SetActive(true);
                        mNewClearAy[aCount].spriteName = "Clear";
                        mScaleNewAy[aCount].enabled = false;
                    }

                    
                }
            }
            else if (!GMark.Is(GManData.mPlayer.GameMark, 1))
            {
                // Reached only while GMark.Is reports mark 1 unset. Kind 1 is then filtered
                // against NFID in the same way as kind 0, and kind 2 passes with no filter. Once
                // the mark is set, the branch below hides the marker and kinds 1 and 2 are not
                // filtered by progress.
                if (mWarKind == 1)
                {
                    aLevel = GManData.mPlayer.NFID;
                    if (mWarIDAy[i] > aLevel)
                    {
                        continue;
                    }
                    else if (mWarIDAy[i] == aLevel)
                    {
                        mNewClearAy[aCount].gameObject.SetActive(true);
                        mNewClearAy[aCount].spriteName = "New";
                        mScaleNewAy[aCount].enabled = true;
                    }
                    else
                    {
                        mNewClearAy[aCount].gameObject.SetActive(true);
                        mNewClearAy[aCount].spriteName = "Clear";
                        mScaleNewAy[aCount].enabled = false;
                    }
                }
            }
            else
            {
                mNewClearAy[aCount].gameObject.SetActive(false);
            }
            // The row is activated before it is filled. A "continue" in the kind 2 time checks
            // below hides this row again, and it is reused by the next stage.
            mWarItemAy[aCount].SetActiveRecursively(true);
            // Kind 1 rows show 0 for both the battle and the energy value, and they hide the
            // requirement, VIP and bonus parts.
            if (mWarKind == 1)
            {
                TFileWarDataC aData = TFileWar.Self.FindWar(mWarIDAy[i]);
                aString = 0.ToString().ToHtmlColor("#66ffff");
                aEnergyStr = 0.ToString().ToHtmlColor("#66ff00");
                mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.SWNID).ToHtmlColor("#ffff99");
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mBossPicAy[aCount], aData.Boss, aData.EID, aData.EID));
                mRequtionAy[aCount].gameObject.SetActive(false);
                mVipAy[aCount].gameObject.SetActive(false);
                mBonusPicAy[aCount].gameObject.SetActive(false);
                mBonusPic2Ay[aCount].gameObject.SetActive(false);
                mBonusWordAy[aCount].gameObject.SetActive(false);
            }
            else if (mWarKind == 2)
            {
                TFileWarDataC aData = TFileWar.Self.FindWar(mWarIDAy[i]);
                TFileMissonBonusTimeC aBonusTime = TFileMBonusTime.Self.mData.FindData(mWarIDAy[i]);
                // A nonzero WKD means a daily hour window that includes both ends, compared by
                // Hour. With WStartH 12 and WEndH 14 the stage shows from 12:00 to 14:59 server
                // time. Otherwise the window is a single span built from the start and end year,
                // month, day and hour fields.
                if (aBonusTime.WKD != 0)
                {
                    int aHour = GManData.mSeverTime.DotNETDateTime.Hour;
                    if (aBonusTime.WStartH > aHour || aBonusTime.WEndH < aHour)
                    {
                        mWarItemAy[aCount].SetActiveRecursively(false);
                        continue;
                    }
                }
                else
                {
                    TDateTime aStartTime = new TDateTime(new System.DateTime(aBonusTime.StartYear,
                        aBonusTime.StartMonth, aBonusTime.StartDay, aBonusTime.StartHour, 0, 0));
                    TDateTime aEndTime = new TDateTime(new System.DateTime(aBonusTime.EndYear,
                        aBonusTime.EndMonth, aBonusTime.EndDay, aBonusTime.EndHour, 0, 0));
                    // Both ends of the span count as inside it. The remaining time is only written
                    // to the log.
                    if (GManData.mSeverTime.DotNETDateTime >= aStartTime.DotNETDateTime &&
                    GManData.mSeverTime.DotNETDateTime <= aEndTime.DotNETDateTime)
                    {
                        System.TimeSpan aNowShowTime = aEndTime.DotNETDateTime - GManData.mSeverTime.DotNETDateTime;

                        Debug.Log("剩餘多少時間:" + aNowShowTime.Days + "天" + aNowShowTime.Hours + "時");

                        if (aNowShowTime.Hours <= 0 && aNowShowTime.Days <= 0)
                        {
                            Debug.Log("剩餘多少時間:1時");
                        }
                    }
                    else
                    {
                        mWarItemAy[aCount].SetActiveRecursively(false);
                        continue;
                    }
                }
                aEnergyStr = aData.ENG.ToString().ToHtmlColor("#66ff00");
                mBonusPicAy[aCount].gameObject.SetActive(false);
                mBonusPic2Ay[aCount].gameObject.SetActive(false);
                mBonusWordAy[aCount].gameObject.SetActive(false);
                aString = aData.WAN.ToString().ToHtmlColor("#66ffff");
                mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.SWNID).ToHtmlColor("#ffff99");
                mNewClearAy[aCount].gameObject.SetActive(false);
                // Same shared-slot rule as GoWar: the slot is switched to this stage and its count
                // reset when it held another stage, so building the list can change player data.
                if (GManData.mPlayer.BPSAy[aBonusTime.UseIDX - 1].WID != aData.ID)
                {
                    GManData.mPlayer.BPSAy[aBonusTime.UseIDX - 1].Count = 0;
                    GManData.mPlayer.BPSAy[aBonusTime.UseIDX - 1].WID = aData.ID;
                }
                // The requirement line shows the count as used/allowed, for example 2/5, or text
                // 200316 once the limit is reached.
                if (GManData.mPlayer.BPSAy[aBonusTime.UseIDX - 1].Count >= aBonusTime.MUseNum)
                {
                    mRequtionAy[aCount].text = (TUITextManager.Self.GetUIText(200154) + ": " + TUITextManager.Self.GetUIText(200316)).ToHtmlColor("#FFFFFF");
                }
                else
                {
                    mRequtionAy[aCount].text = (TUITextManager.Self.GetUIText(200154) + ": " + GManData.mPlayer.BPSAy[aBonusTime.UseIDX - 1].Count + "/" + aBonusTime.MUseNum).ToHtmlColor("#FFFFFF");
                }
                mVipAy[aCount].gameObject.SetActive(false);
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mBossPicAy[aCount], aData.Boss, aData.EID, aData.EID));
            }
            else if (mWarKind == 0)
            {
                TFileWarDataC aData = TFileWar.Self.FindWar(mWarIDAy[i]);
                aEnergyStr = aData.ENG.ToString().ToHtmlColor("#66ff00");
                // Kinds 0 and 4 pick a bonus icon and multiplier by server weekday: x2 on Monday,
                // Tuesday and Thursday and x1.5 on the other days. The second icon appears only on
                // Wednesday.
                System.DayOfWeek aDay = GManData.mSeverTime.DotNETDateTime.DayOfWeek;
                switch (aDay)
                {
                    case System.DayOfWeek.Monday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0017";
                        mBonusWordAy[aCount].text = "x2";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Tuesday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0019";
                        mBonusWordAy[aCount].text = "x2";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Wednesday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0019";
                        mBonusPic2Ay[aCount].spriteName = "ThingPic_0018";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(true);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Thursday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0018";
                        mBonusWordAy[aCount].text = "x2";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Friday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0017";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Saturday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0026";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Sunday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0026";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                }
                aString = aData.WAN.ToString().ToHtmlColor("#66ffff");
                mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.SWNID).ToHtmlColor("#ffff99");
                mRequtionAy[aCount].gameObject.SetActive(false);
                mVipAy[aCount].gameObject.SetActive(false);
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mBossPicAy[aCount], aData.Boss, aData.EID, aData.EID));
            }
            else if (mWarKind == 3)
            {
                // Kind 3 reads its values from the TFileYYWar record rather than TFileWar, and the
                // name comes from SNAID instead of SWNID.
                TFileYYWarDataC aYYData = TFileYYWar.Self.mWar.FindData(mWarIDAy[i]);
                aEnergyStr = aYYData.ENG.ToString().ToHtmlColor("#66ff00");
                mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aYYData.SNAID).ToHtmlColor("#ffff99");
                aString = aYYData.WAN.ToString().ToHtmlColor("#66ffff");
                mBonusPicAy[aCount].gameObject.SetActive(false);
                mBonusPic2Ay[aCount].gameObject.SetActive(false);
                mBonusWordAy[aCount].gameObject.SetActive(false);
                mNewClearAy[aCount].gameObject.SetActive(false);
                // The requirement line shows RLMS formatted by GetMoneyStr; the VIP line is shown
                // in red, and only when VLM is nonzero.
                mRequtionAy[aCount].text = (TUITextManager.Self.GetUIText(200157) + ":" + aYYData.RLMS.GetMoneyStr()).ToHtmlColor("#FFFFFF");
                if (aYYData.VLM != 0)
                {
                    mVipAy[aCount].text = (TUITextManager.Self.GetUIText(200179) + aYYData.VLM).ToHtmlColor("#FF0000");
                }
                else
                {
                    mVipAy[aCount].gameObject.SetActive(false);
                }
                // Kind 3 takes the boss picture from the MID of the fifth HMT entry, so HMT must
                // hold at least five entries.
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mBossPicAy[aCount], aYYData.HMT[4].MID));
            }
            else if (mWarKind == 4)
            {
                TFileWarDataC aData = TFileWar.Self.FindWar(mWarIDAy[i]);
                aEnergyStr = aData.ENG.ToString().ToHtmlColor("#66ff00");
                System.DayOfWeek aDay = GManData.mSeverTime.DotNETDateTime.DayOfWeek;
                switch (aDay)
                {
                    case System.DayOfWeek.Monday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0017";
                        mBonusWordAy[aCount].text = "x2";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Tuesday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0019";
                        mBonusWordAy[aCount].text = "x2";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Wednesday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0019";
                        mBonusPic2Ay[aCount].spriteName = "ThingPic_0018";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(true);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Thursday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0018";
                        mBonusWordAy[aCount].text = "x2";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Friday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0017";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Saturday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0026";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                    case System.DayOfWeek.Sunday:
                        mBonusPicAy[aCount].spriteName = "ThingPic_0026";
                        mBonusWordAy[aCount].text = "x1.5";
                        mBonusPicAy[aCount].gameObject.SetActive(true);
                        mBonusPic2Ay[aCount].gameObject.SetActive(false);
                        mBonusWordAy[aCount].gameObject.SetActive(true);
                        break;
                }
                aString = aData.WAN.ToString().ToHtmlColor("#66ffff");
                mWarTextAy[aCount].text = TUITextManager.Self.GetUIText(aData.SWNID).ToHtmlColor("#ffff99");
                mRequtionAy[aCount].gameObject.SetActive(false);
                mVipAy[aCount].gameObject.SetActive(false);
                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mBossPicAy[aCount], aData.Boss, aData.EID, aData.EID));
            }

            // Shared by every kind: the value strings set above are appended to the colored
            // captions, and MItem.mIdx gets the ID's index so the click handler can find it.
            mEnergyWordAy[aCount].text = (TUITextManager.Self.GetUIText(10008) + ":").ToHtmlColor("#66ff00") + aEnergyStr;
            mEnergyNumAy[aCount].gameObject.SetActive(false);
            mBattleAy[aCount].text = (TUITextManager.Self.GetUIText(10169) + ":").ToHtmlColor("#66ffff") + aString;
            mBattleNumAy[aCount].gameObject.SetActive(false);
            mItemAy[aCount].mIdx = i;

            aCount++;
        }

        mGrid.Reposition();
        mDraggablePanel.ResetPosition();
        // Dragging is turned off on every row when fewer than 5 rows are filled, and turned on
        // when 5 or more are.
        if (aCount < 5)
        {
            for (int i = 0; i < mWarItemAy.Length; i++)
            {
                mWarItemAy[i].enabled = false;
            }
        }
        else
        {
            for (int i = 0; i < mWarItemAy.Length; i++)
            {
                mWarItemAy[i].enabled = true;
            }
        }
        // Kind 3 adds the player's reputation to the back button. Values above 1000 are cut to
        // whole thousands, so 25400 becomes "25K" while 1000 stays "1000". The right button's
        // background is hidden, and its "New" sprite shows ThingPic_0021 from the atlas of row 0's
        // marker.
        if (mWarKind == 3)
        {
            string ReputationStr;
            if (aLevel > 1000)
            {
                ReputationStr = (aLevel/1000).ToString() + "K";
            }
            else
            {
                ReputationStr = aLevel.ToString();
            }
            TMainUIManger.Self.BackBtn("SecondWarToMainWar", TSecondWarManager.Self.mUI.gameObject,mWarName,string.Empty, TSecondWarManager.Self.mUI.gameObject, ReputationStr,0);
            var pic = TMainUIManger.Self.mUI.mRightBtn.GetComponent<UISprite>("New");
            TMainUIManger.Self.mUI.mRightBtn.GetComponent<UISprite>("Background").gameObject.SetActive(false);
            pic.gameObject.SetActive(true);
            pic.atlas = mNewClearAy[0].atlas;
            pic.spriteName = "ThingPic_0021";
            pic.LocalScale(new Vector3(50f,50f,1));
            pic.LocalPostion(new Vector3(-70.00002f,-1.637848f,-35.84752f));
        }
        else
        {
            TMainUIManger.Self.BackBtn("SecondWarToMainWar", TSecondWarManager.Self.mUI.gameObject,mWarName);
        }

        // Shows the panel with ShowFinish named as the method to call when it finishes.
        Show(this.gameObject, "ShowFinish");
    }

    /// <summary>
    /// Destroys the whole panel, all rows included.
    /// </summary>
    public void FreeUI()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Adds the marker tween to row 0 only; the copies find theirs in BulidUI, so this must run
    /// before the copy loop. It ping-pongs between 70 by 35 and 80 by 45 over 0.5 seconds and
    /// starts disabled.
    /// </summary>
    void SetNewScale()
    {
        mScaleNewAy[0] = mNewClearAy[0].AddComponent<TweenScale>();
        mScaleNewAy[0].from = new Vector3(70f, 35f, 1f);
        mScaleNewAy[0].to = new Vector3(80f, 45f, 1f);
        mScaleNewAy[0].style = UITweener.Style.PingPong;
        mScaleNewAy[0].duration = 0.5f;
        mScaleNewAy[0].enabled = false;
    }
    /// <summary>
    /// Ends the slide started in SecondWarToMainWar: hides this panel and makes the main war list
    /// visible.
    /// </summary>
    void ToMainWar()
    {
        this.gameObject.SetActive(false);
        TMainWarUIManager.Self.Visible(true);
    }
    
    /// <summary>
    /// New user guide hook that acts only while mark 1 is unset. If bShowWhenSecondWarUI is already
    /// true, the guide moves to Lobby_WaitToBattleStep_4; otherwise this call only sets the flag,
    /// so a later ShowFinish advances the step.
    /// </summary>
    void ShowFinish()
    {
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            if (MNewUserGuide.Self.bShowWhenSecondWarUI)
            {
                MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_4;
            }
            else
            {
                MNewUserGuide.Self.bShowWhenSecondWarUI = true;
            }
        }
    }
}
