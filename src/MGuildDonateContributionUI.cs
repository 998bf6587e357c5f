using UnityEngine;
using System;

public class MGuildDonateContributionUI : MBaseUI {

    private UIInput mInput;
    private TextMesh mInputText;
    private float mCursorBlinkTime = 0;

    private TextMesh mAllContributionText;
    
    /// <summary>
    /// 我的貢獻與貢獻資料
    /// </summary>
    TMemberType mMyData;

    /// <summary>
    /// UI初始化
    /// </summary>
    public void Init()
    {             
        //donate : 
        UIButtonMessage button0 = this.AddComponent<UIButtonMessage>("Btn");
        button0.trigger = UIButtonMessage.Trigger.OnClick;
        button0.target = gameObject;
        button0.functionName = "DonateEvent";
        this.GetComponent<TextMesh>("Word_Title").gameObject.SetActive(false);
        TextMesh vBtn = this.GetComponent<TextMesh>("Btn/Word");
        TDynamicTextManager.Self.AddFont(vBtn);
        vBtn.text = TUITextManager.Self.GetUIText(200820);


        //贡献
        mAllContributionText = this.GetComponent<TextMesh>("Word_Key");
        TDynamicTextManager.Self.AddFont(mAllContributionText);

        //donate : input
        mInput = GetComponent<UIInput>("InputInfo");
        mInput.enabled = true;
        // Nine digits at most, so the largest amount that can be typed, 999999999, still fits in
        // an int.
        mInput.maxChars = 9;
        mInput.validator = MyValidate;

        mInputText = mInput.GetComponent<TextMesh>("Word");
        mInputText.text = string.Empty;
        TDynamicTextManager.Self.AddFont(mInputText);
        mInputText.anchor = TextAnchor.MiddleLeft;

        // This UILabel becomes the input's label but sits at local (10000, 10000); the text the
        // player actually sees is written to mInputText by Update.
        UILabel vLabel = new GameObject("InputLabel").AddComponent<UILabel>();
        vLabel.transform.parent = mInput.transform;
        vLabel.LocalScale(new Vector3(50, 50, 1));
        vLabel.LocalPostion(new Vector3(10000, 10000, 0));

        mInput.label = vLabel;
        mCursorBlinkTime = 0;

        RefreshMyData();
    }

    // If the player is not found among the members, mMyData keeps its current value.
    private void RefreshMyData()
    {
        for (int i = 0; i < GManData.GuildData.Member.Length; i++)
        {
            if (GManData.GuildData.Member[i].mManID == GManData.mPlayer.ManID)
            {
                mMyData = GManData.GuildData.Member[i];
                break;
            }
        }
    }
    /// <summary>
    /// 释放
    /// </summary>
    public void Free()
    {        
        Destroy(this.gameObject);
    }

    void Update()
    {
        if (mInput == null || mInputText == null) return;
        string vKey = string.Empty;

        vKey = mInput.text.FilterIllegal();

        mCursorBlinkTime += Time.deltaTime;
        // The timer wraps from 0.5 back to -0.5, and the cursor shows only at or above zero, so it
        // is on for about half a second and off for about half a second.
        if (mCursorBlinkTime > 0.5f) mCursorBlinkTime = -0.5f;

        if (mInput.selected && (mCursorBlinkTime >= 0.0f)) vKey += "|";

        mInputText.text = vKey.ToHtmlColor("#000000");
    }
    #region Donate
    public void ToDonateContribution()
    {
        mInput.text = String.Empty;

        SetContribution();

        // The previous current UI is hidden before this panel takes its place in mNowUI. The back
        // button then calls BackToDonateList on this object by name.
        TMainUIManger.Self.mUI.mNowUI.UnShow();
        TMainUIManger.Self.mUI.mNowUI = this;

        this.Show();

        TMainUIManger.Self.BackBtn("BackToDonateList", this.gameObject, TUITextManager.Self.GetUIText(101231));
    }

    private void SetContribution()
    {
        mAllContributionText.text = TUITextManager.Self.GetUIText(101234);
    }

    void BackToDonateList()
    {
        if (TGuildDonateListManager.Self != null)
        {
            TGuildDonateListManager.Self.mUI.ToDonateList();
        }
    }

    void DonateEvent()
    {
        //抽貢獻
        //不准0收
        if (mInput.text == string.Empty) return;

        // An empty field returns without any message, while an amount that parses to zero shows
        // one.
        if (mInput.text.ToInt() == 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200889), TUITextManager.Self.GetUIText(200088));
            return;
        }

        if (GManData.mPlayer.LV < 15)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200894), TUITextManager.Self.GetUIText(200088));
            return;
        }
        
        //不足就告警
        RefreshMyData();
        // RefreshMyData runs just before this check, so the comparison uses the member entry as
        // the guild data holds it now. For example, 500 contribution with 600 typed shows the
        // shortage message and sends nothing.
        if (mMyData.mContribution < mInput.text.ToInt())
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(101235), TUITextManager.Self.GetUIText(200088));

            return;
        }

        GMsgGuild.Send_Guild_Msg((byte)21, 2, mInput.text.ToInt());
    }

    char MyValidate(string text, char ch)
    {
        // Only the characters 0 to 9 pass unchanged; any other character maps to (char)0, which
        // UIInput takes as rejecting it.
        if (ch >= '0' && ch <= '9')
        {
            return ch;
        }
        return (char)0;
    }
    #endregion
}
