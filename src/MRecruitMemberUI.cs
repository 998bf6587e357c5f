/// <summary>
/// Shows the guild's pending join applications as a list of rows, each with a name, level, time
/// since applying, a soldier portrait, and reject and accept buttons. Init wires one template row.
/// ToRecruitMember then calls BuildApplyObj to clone or destroy rows until there are mCount of
/// them, and SetContent fills those rows from GManData.GuildData, skipping empty slots. A button
/// click stores the applicant's slot plus one in mServerIndex and opens a confirm box whose
/// callback sends that value to the server. DeleteProcess lowers mCount by one and rebuilds the
/// list the same way.
/// </summary>
public class MRecruitMemberUI : MBaseUI
{
    private UIDraggablePanel mDragPanel;
    /// <summary>
    /// Parallel per-row arrays: index n in each belongs to the nth visible row, not to the
    /// applicant's slot in GuildData.
    /// </summary>
    private UnityEngine.TextMesh[] mNameAy;
    private UnityEngine.TextMesh[] mLevelAy;
    private UnityEngine.TextMesh[] mLastTimeAy;
    private UIFilledSprite[] mPropertyPicAy;

    /// <summary>
    /// Row entries; entry 0's Obj is the template every other row is cloned from, and Index holds
    /// the GuildData slot the row shows.
    /// </summary>
    private TMemberData[] mMemberAy;
    private UnityEngine.GameObject[] mSoldierAy;

    /// <summary>
    /// GuildData slot plus one of the last clicked row, kept until a confirm callback sends it; a
    /// later click overwrites it.
    /// </summary>
    private int mServerIndex;
    /// <summary>
    /// Row count shared by every instance; BuildApplyObj and SetContent size and fill the list from
    /// it, and DeleteProcess lowers it by one, never below zero.
    /// </summary>
    public static int mCount = 0;


    /// <summary>
    /// Must run before the other members: it creates the one-element arrays and wires row 0 from
    /// the Frame/Frame child, and BuildApplyObj clones that row, so whatever is set up here is
    /// inherited by every clone.
    /// </summary>
    public void Init()
    {
        mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
        this.mMemberAy = new TMemberData[1];
        this.mNameAy = new UnityEngine.TextMesh[1];
        this.mLevelAy = new UnityEngine.TextMesh[1];
        this.mLastTimeAy = new UnityEngine.TextMesh[1];
        this.mPropertyPicAy = new UIFilledSprite[1];
        this.mSoldierAy = new UnityEngine.GameObject[1];

        this.mMemberAy[0].Obj = this.FindChild("Frame/Frame").gameObject;
        this.mMemberAy[0].Index = 0;
        // These MItem indices start at 0 and are overwritten for each row by SetContent.
        this.mMemberAy[0].Obj.AddComponent<MItem>("ChatBtn").mIdx = 0;
        this.mMemberAy[0].Obj.AddComponent<MItem>("MemberBtn").mIdx = 0;

        this.mNameAy[0] = this.mMemberAy[0].Obj.GetComponent<UnityEngine.TextMesh>("Word_PlayerName");
        this.mLevelAy[0] = this.mMemberAy[0].Obj.GetComponent<UnityEngine.TextMesh>("Word_LV");
        // The position label is hidden on the template, so clones inherit it hidden.
        this.mMemberAy[0].Obj.GetComponent<UnityEngine.TextMesh>("Word_Position").gameObject.SetActive(false);
        this.mLastTimeAy[0] = this.mMemberAy[0].Obj.GetComponent<UnityEngine.TextMesh>("Word_Rank");
        TDynamicTextManager.Self.AddFont(this.mNameAy[0]);
        TDynamicTextManager.Self.AddFont(this.mLevelAy[0]);
        TDynamicTextManager.Self.AddFont(this.mLastTimeAy[0]);

        this.mPropertyPicAy[0] = this.mMemberAy[0].Obj.GetComponent<UIFilledSprite>("Mark");
        // UIButtonMessage calls the named method on target, passing the clicked button. This is
        // how the private RejectEvent and RecruitEvent are reached, so renaming either one breaks
        // its button.
        UIButtonMessage tButtonMessage = null;
        tButtonMessage = this.mMemberAy[0].Obj.AddComponent<UIButtonMessage>("ChatBtn");
        tButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
        tButtonMessage.target = this.gameObject;
        tButtonMessage.functionName = "RejectEvent";
        tButtonMessage = this.mMemberAy[0].Obj.AddComponent<UIButtonMessage>("MemberBtn");
        tButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
        tButtonMessage.target = this.gameObject;
        tButtonMessage.functionName = "RecruitEvent";

        // The portrait holder is created only on the template; clones look up their copy by the
        // name Soldier in BuildApplyObj.
        this.mSoldierAy[0] = new UnityEngine.GameObject("Soldier");
        this.mSoldierAy[0].transform.parent = this.mMemberAy[0].Obj.transform;
        this.mSoldierAy[0].LocalScale(UnityEngine.Vector3.one);
        this.mSoldierAy[0].LocalPostion(new UnityEngine.Vector3(-230f, -21f, 0f));
        UnityEngine.TextMesh tText = null;

        tText = this.mMemberAy[0].Obj.GetComponent<UnityEngine.TextMesh>("Word_Other");
        tText.gameObject.SetActive(false);
        tText = this.mMemberAy[0].Obj.GetComponent<UnityEngine.TextMesh>("ChatBtn/Word");
        TDynamicTextManager.Self.AddFont(tText);
        tText.text = TUITextManager.Self.GetUIText(200845);
        tText = this.mMemberAy[0].Obj.GetComponent<UnityEngine.TextMesh>("MemberBtn/Word");
        TDynamicTextManager.Self.AddFont(tText);
        tText.text = TUITextManager.Self.GetUIText(200846);
    }
    public void Free()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    /// <summary>
    /// Order matters here. Rows are built before the object is activated, and SetContent is awaited
    /// so the rows are filled before Show. Only then is this made the current UI and the back
    /// button bound.
    /// </summary>
    public System.Collections.IEnumerator ToRecruitMember()
    {
        this.BuildApplyObj();
        this.gameObject.SetActive(true);
        yield return this.StartCoroutine(this.SetContent());

        TMainUIManger.Self.mUI.mNowUI = this;
        this.Show();

        // The back button refers to RecruitMemberToGuildManage by a name string, so that method
        // must keep its name.
        TMainUIManger.Self.BackBtn("RecruitMemberToGuildManage", this.gameObject, TUITextManager.Self.GetUIText(200840));

    }
    /// <summary>
    /// Returns to the guild manage screen: hides this list, reactivates that screen's object, then
    /// hands it to RetrunBack together with the method name ToGuildManage.
    /// </summary>
    private void RecruitMemberToGuildManage()
    {
        this.UnShow();
        TGuildManageManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TGuildManageManager.Self.mUI.gameObject, "ToGuildManage");
    }

    /// <summary>
    /// Makes the number of row objects equal mCount, keeping rows that already exist and cloning
    /// only the missing ones.
    /// </summary>
    private void BuildApplyObj()
    {
        // With no applicants every row is hidden but kept, including the template, so later calls
        // can still clone from it.
        if (MRecruitMemberUI.mCount == 0)
        {
            for (int i = 0; i < this.mMemberAy.Length; i++)
            {
                this.mMemberAy[i].Obj.SetActive(false);
            }
            return;
        }
        // The arrays only grow here. For example, 2 rows and mCount 5 grows all six arrays to 5,
        // leaving slots 2 to 4 with a null Obj for the loop below.
        if (this.mMemberAy.Length < MRecruitMemberUI.mCount)
        {
            this.Resize();
        }
        // Starts at 1 because row 0 is the template; only slots whose Obj is null get a clone, so
        // rows already built keep their objects.
        for (int i = 1; i < MRecruitMemberUI.mCount; i++)
        {
            if (this.mMemberAy[i].Obj == null)
            {
                this.mMemberAy[i].Obj = GBuild.BuildGameObject(this.mMemberAy[0].Obj);
                this.mMemberAy[i].Obj.transform.parent = this.mDragPanel.transform;
                this.mMemberAy[i].Obj.LocalScale(UnityEngine.Vector3.one);
                // Rows stack downward 165 units apart, so row 3 sits at y = -495.
                this.mMemberAy[i].Obj.LocalPostion(new UnityEngine.Vector3(0f,
                           -165f * i, 0f));

                this.mNameAy[i] = this.mMemberAy[i].Obj.GetComponent<UnityEngine.TextMesh>("Word_PlayerName");
                this.mLevelAy[i] = this.mMemberAy[i].Obj.GetComponent<UnityEngine.TextMesh>("Word_LV");
                this.mLastTimeAy[i] = this.mMemberAy[i].Obj.GetComponent<UnityEngine.TextMesh>("Word_Rank");
                TDynamicTextManager.Self.AddFont(this.mNameAy[i]);
                TDynamicTextManager.Self.AddFont(this.mLevelAy[i]);
                TDynamicTextManager.Self.AddFont(this.mLastTimeAy[i]);

                // The clone gets its button captions and font registrations again, as Init does
                // for the template.
                UnityEngine.TextMesh mWord3 = this.mMemberAy[i].Obj.GetComponent<UnityEngine.TextMesh>("ChatBtn/Word");
                TDynamicTextManager.Self.AddFont(mWord3);
                mWord3.text = TUITextManager.Self.GetUIText(200845);
                UnityEngine.TextMesh mWord4 = this.mMemberAy[i].Obj.GetComponent<UnityEngine.TextMesh>("MemberBtn/Word");
                TDynamicTextManager.Self.AddFont(mWord4);
                mWord4.text = TUITextManager.Self.GetUIText(200846);

                this.mPropertyPicAy[i] = this.mMemberAy[i].Obj.GetComponent<UIFilledSprite>("Mark");

                // The clone already carries the template's Soldier child, so it is looked up
                // rather than created.
                this.mSoldierAy[i] = this.mMemberAy[i].Obj.FindChild("Soldier").gameObject;
            }
        }
        bool resizeF = false;
        // Rows past mCount are destroyed. For example, 5 rows and mCount 3 destroys rows 3 and 4
        // and cuts mMemberAy to 3. Because mCount is at least 1 here, row 0 is never destroyed.
        for (int i = MRecruitMemberUI.mCount; i < this.mMemberAy.Length; i++)
        {
            UnityEngine.Object.Destroy(this.mMemberAy[i].Obj);
            resizeF = true;
        }
        // Only mMemberAy shrinks; the other arrays keep their length, and their entries are
        // reassigned whenever a row is cloned again.
        if (resizeF)
            System.Array.Resize<TMemberData>(ref this.mMemberAy, MRecruitMemberUI.mCount);
    }
    /// <summary>
    /// Grows all six per-row arrays to mCount together, so a row index stays valid in each of them.
    /// </summary>
    private void Resize()
    {
        System.Array.Resize<TMemberData>(ref this.mMemberAy, MRecruitMemberUI.mCount);
        System.Array.Resize<UnityEngine.TextMesh>(ref this.mNameAy, MRecruitMemberUI.mCount);
        System.Array.Resize<UnityEngine.TextMesh>(ref this.mLevelAy, MRecruitMemberUI.mCount);
        System.Array.Resize<UnityEngine.TextMesh>(ref this.mLastTimeAy, MRecruitMemberUI.mCount);
        System.Array.Resize<UIFilledSprite>(ref this.mPropertyPicAy, MRecruitMemberUI.mCount);
        System.Array.Resize<UnityEngine.GameObject>(ref this.mSoldierAy, MRecruitMemberUI.mCount);
    }

    /// <summary>
    /// Walks GuildData's applicant slots in order and fills visible rows one after another, so row
    /// n shows the nth non-zero ApplyManID. For example, IDs [0, 7, 0, 9] fill row 0 from slot 1
    /// and row 1 from slot 3.
    /// </summary>
    private System.Collections.IEnumerator SetContent()
    {
        int aCount = 0;
        for (int i = 0; i < GManData.GuildData.ApplyManID.Length; i++)
        {
            // Stops once mCount rows are filled, even if later slots still hold applicants.
            if (aCount >= MRecruitMemberUI.mCount)
                yield break;
            if (GManData.GuildData.ApplyManID[i] != 0)
            {
                this.mNameAy[aCount].text = GManData.GuildData.ApplyName[i];
                this.mLevelAy[aCount].text = TUITextManager.Self.GetUIText(200162) + ":" + GManData.GuildData.ApplyLevel[i].ToString();
                // Elapsed time is server time minus the apply time. For example, 2 h 40 m gives
                // Days 0 and Hours 2, so the hours text shows 2, while 0 h 25 m shows 25 in the
                // minutes text.
                System.TimeSpan tTime = GManData.mSeverTime.DotNETDateTime.Subtract(GManData.GuildData.ApplyDateTime[i].DotNETDateTime);
                // Days, Hours and Minutes are components, not totals. Days are shown from one day
                // up: 1 day 6 h shows as 1 day.
                if (tTime.Days >= 1)
                    this.mLastTimeAy[aCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + tTime.Days.ToString() + TUITextManager.Self.GetUIText(10070)).ToHtmlColor("#66ffff");
                else if (tTime.Hours < 1)
                    this.mLastTimeAy[aCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + tTime.Minutes.ToString() + TUITextManager.Self.GetUIText(200269)).ToHtmlColor("#66ffff");
                else
                    this.mLastTimeAy[aCount].text = (TUITextManager.Self.GetUIText(200268) + ":" + tTime.Hours.ToString() + TUITextManager.Self.GetUIText(200030)).ToHtmlColor("#66ffff");
                // Waits for the portrait to finish before moving to the next row, and is skipped
                // when no TSoldierPicManager exists. The last argument is the sum of the three
                // bonuses.
                if (TSoldierPicManager.Self != null)
                    yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(this.mSoldierAy[aCount],
                         GManData.GuildData.ApplyMData[i].ID, true, true, GManData.GuildData.ApplyMData[i].LV,
                         GManData.GuildData.ApplyMData[i].EDataAy[0].ID, GManData.GuildData.ApplyMData[i].Equip2.ID, GManData.GuildData.ApplyMData[i].FWP, GManData.GuildData.ApplyMData[i].EMK,
                         GManData.GuildData.ApplyMData[i].Mark, GManData.GuildData.ApplyMData[i].Mark2,
                         GManData.GuildData.ApplyMData[i].HpBonus + GManData.GuildData.ApplyMData[i].AtkBonus + GManData.GuildData.ApplyMData[i].RhpBonus));

                // mIdx keeps the GuildData slot for the server message, and mID keeps the visible
                // row for reading the name; the two differ once empty slots are skipped.
                this.mMemberAy[aCount].Obj.GetComponent<MItem>("ChatBtn").mIdx = i;
                this.mMemberAy[aCount].Obj.GetComponent<MItem>("MemberBtn").mIdx = i;
                this.mMemberAy[aCount].Obj.GetComponent<MItem>("ChatBtn").mID = aCount;
                this.mMemberAy[aCount].Obj.GetComponent<MItem>("MemberBtn").mID = aCount;
                this.mMemberAy[aCount].Index = i;

                // The monster's EME value indexes CSystem.mMarkEMEAy to pick the row's mark
                // sprite.
                int tMarkEme = TFileMonster.Self.mMonster.FindData(GManData.GuildData.ApplyMData[i].ID).EME;
                this.mPropertyPicAy[aCount].spriteName = CSystem.mMarkEMEAy[tMarkEme];

                // Rows hidden while mCount was zero are shown again here as they are filled.
                this.mMemberAy[aCount].Obj.SetActive(true);
                aCount++;
            }
        }
    }
    /// <summary>
    /// Reject button handler: iObj is the clicked button, and its MItem gives both the slot and the
    /// row.
    /// </summary>
    private void RejectEvent(UnityEngine.GameObject iObj)
    {
        // Slot plus one is stored now and read later by SendRejectMsg; for example, slot 2 sends
        // 3.
        this.mServerIndex = iObj.GetComponent<MItem>().mIdx + 1;
        int mRellIdx = iObj.GetComponent<MItem>().mID;
        // The confirm text names the applicant from the row's name label, and SendRejectMsg is
        // passed to the box as its callback.
        MInfoBox.Self.ShowBox(new TInfoBoxData(
            eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001),
            TUITextManager.Self.GetUIText(100002), string.Empty,
            string.Format(TUITextManager.Self.GetUIText(200883), this.mNameAy[mRellIdx].text),
            new TOnEvent(this.SendRejectMsg), null));
    }
    private void SendRejectMsg()
    {
        // Sends the stored value as a byte; it only holds a slot after RejectEvent or RecruitEvent
        // has set it.
        GMsgGuild.Send_Guild_Msg((byte)GuildMsgTag.REJECT_APPLY, (byte)this.mServerIndex);
    }
    /// <summary>
    /// Runs DeleteProcess as a coroutine on this object, so the object must be active when this is
    /// called.
    /// </summary>
    public void DeleteApplyObj()
    {
        this.StartCoroutine(this.DeleteProcess());
    }
    private System.Collections.IEnumerator DeleteProcess()
    {
        // Lowers the shared count by one, stopping at zero, and then rebuilds and refills the rows
        // from GuildData.
        if (MRecruitMemberUI.mCount > 0)
            MRecruitMemberUI.mCount--;
        this.BuildApplyObj();
        yield return this.StartCoroutine(this.SetContent());
        // Runs after the rows are filled, so the panel is reset with the final row count.
        this.ResetPosition();
    }
    private void ResetPosition()
    {
        this.mDragPanel.ResetPosition();
        // Dragging is on only for 4 or more rows; for example, 3 rows leaves the panel fixed.
        if (MRecruitMemberUI.mCount < 4)
            this.mDragPanel.enabled = false;
        else
            this.mDragPanel.enabled = true;
    }

    /// <summary>
    /// Same flow as RejectEvent, but the confirm box uses a different text and calls back
    /// SendRecruitMsg.
    /// </summary>
    private void RecruitEvent(UnityEngine.GameObject iObj)
    {
        this.mServerIndex = iObj.GetComponent<MItem>().mIdx + 1;
        int mRellIdx = iObj.GetComponent<MItem>().mID;
        MInfoBox.Self.ShowBox(new TInfoBoxData(
            eBoxType.TwoBtn, TUITextManager.Self.GetUIText(100001),
            TUITextManager.Self.GetUIText(100002), string.Empty,
            string.Format(TUITextManager.Self.GetUIText(200884), this.mNameAy[mRellIdx].text),
            new TOnEvent(this.SendRecruitMsg), null));
    }
    private void SendRecruitMsg()
    {
        // Sends the same stored slot-plus-one value as the reject path, with the ACCEPT_APPLY tag.
        GMsgGuild.Send_Guild_Msg((byte)GuildMsgTag.ACCEPT_APPLY, (byte)this.mServerIndex);
    }
}
