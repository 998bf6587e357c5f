/*
 * Shows a reset confirmation panel in which the player must type RESET before the OK button does
 * anything. Init builds the input field on Word_Name and wires the OK and Cancel buttons; Update
 * redraws the typed text with a blinking cursor each frame and swaps the OK sprite while the text
 * equals RESET. ToReset fills the summary text and opens the panel, and SendResetBtnEvent either
 * shows a message box or sends the exit-lobby and reset messages, depending on the player's level.
 */
using UnityEngine;

public class MResetUI : MBaseUI {
    //文字input用
    private UIInput inputTargetID;//显示ID的task

    private UIInput mInput;
    private TextMesh mInputText;
    private float mCursorBlinkTime;

    //----------
    //functions:
    //----------
    public void Init()   // call this functions by outside
    {
        //--------------------------------
        //ID显示>
        var lCollider = AddComponent<BoxCollider>("Word_Name");
        // The collider makes Word_Name clickable for input; its box is shifted along +x to cover
        // the text area.
        lCollider.center = new Vector3(190, 0, 0);
        lCollider.size = new Vector3(420, 50, 1);

        inputTargetID = AddComponent<UIInput>("Word_Name");
        inputTargetID.selected = true;
        // At most 5 characters, the length of RESET.
        inputTargetID.maxChars = 5;
        inputTargetID.validator = MyValidate;

        GameObject lObj2 = new GameObject("InputLabel");
        lObj2.transform.parent = FindChild("Word_Name");
        UILabel lLabel = lObj2.AddComponent<UILabel>();
        LocalPostion(lObj2, new Vector3(-245.6862f, 0f, 36.88261f));
        LocalScale(lObj2, new Vector3(50, 50, 1));
        lLabel.lineWidth = 500;
        lLabel.maxLineCount = 1;
        lLabel.pivot = UIWidget.Pivot.Left;
        // This label is placed at 10000,10000, far from view; the text the player sees comes from
        // the TextMesh that Update writes.
        lLabel.LocalPostion(new Vector3(10000, 10000, 0));

        mInput = FindChild("Word_Name").GetComponent<UIInput>();
        mInputText = GetComponent<TextMesh>("Word_Name");
        TDynamicTextManager.Self.AddFont(mInputText);
        mCursorBlinkTime = 0;

        //--------------------------------- 結束調整
        UIButtonMessage lButtonMsg = AddComponent<UIButtonMessage>("OkBtn");
        lButtonMsg.trigger = UIButtonMessage.Trigger.OnClick;
        lButtonMsg.target = gameObject;
        lButtonMsg.functionName = "SendResetBtnEvent";

        UIButtonMessage lButtonMsg2 = AddComponent<UIButtonMessage>("CancelBtn");
        lButtonMsg2.trigger = UIButtonMessage.Trigger.OnClick;
        lButtonMsg2.target = gameObject;
        lButtonMsg2.functionName = "CancelBtnEvent";


        TextMesh lTitleTexts = GetComponent<TextMesh>("Word_Title");
        lTitleTexts.text = TUITextManager.Self.GetUIText(200175).ToHtmlColor("#000000");
        TDynamicTextManager.Self.AddFont(lTitleTexts);

        lTitleTexts = GetComponent<TextMesh>("CancelBtn/Word");
        lTitleTexts.text = TUITextManager.Self.GetUIText(10);
        TDynamicTextManager.Self.AddFont(lTitleTexts);

        lTitleTexts = GetComponent<TextMesh>("OkBtn/Word");
        lTitleTexts.text = TUITextManager.Self.GetUIText(200014);
        TDynamicTextManager.Self.AddFont(lTitleTexts);

        // The OK button starts with the InfoFrameBtn4 sprite; Update swaps to InfoFrameBtn only
        // while the field reads RESET.
        GetComponent<UISlicedSprite>("OkBtn/Background").spriteName = "InfoFrameBtn4";

    }
    //Update: 更新輸入框文字與游標
    void Update()
    {
        if (mInput == null)
        {
            return;
        }
        if (mInputText == null)
        {
            return;
        }

        string after = mInput.text;
        mInput.text = after;

        // Blink timer: it grows by frame time and drops by 1 once past 0.5, so it swings between
        // about -0.5 and 0.5, and the cursor shows while it is at or above 0. E.g. 0.52 becomes
        // -0.48 and stays hidden until it climbs back to 0.
        mCursorBlinkTime = mCursorBlinkTime + Time.deltaTime;
        if (mCursorBlinkTime > 0.5f)
        {
            mCursorBlinkTime--;
        }
        if (mInput.selected == true && mCursorBlinkTime >= 0)
        {
            after = after + "|";
        }

        mInputText.text = after.ToHtmlColor("#000000");

        if (mInput.text == "RESET")
        {
            GetComponent<UISlicedSprite>("OkBtn/Background").spriteName = "InfoFrameBtn";
        }
        else
        {
            GetComponent<UISlicedSprite>("OkBtn/Background").spriteName = "InfoFrameBtn4";
        }
    }

    public void Free()
    {
        Destroy(gameObject);
    }
    public void ToReset()
    {
        SetResetVal();

        TMainUIManger.Self.mUI.mNowUI = this;
        Show();

        TMainUIManger.Self.BackBtn("ResetToCollectionMenu", this.gameObject, TUITextManager.Self.GetUIText(200175));
    }
    public void ResetToCollectionMenu()
    {
        TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);

        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TCollectionMenuMgr.Self.mUI.gameObject, "ToCollectionMenu");
    }
    //--
    public void SendResetBtnEvent()
    {
        // Continues only when the text is exactly RESET, case included.
        if (inputTargetID.text != "RESET")
            return;


        // At level 40 and above the panel closes and a message box opens whose callback, ToReset,
        // reopens it; below 40 the exit-lobby message is sent before the reset message.
        if (GManData.mPlayer.LV >= 40)
        {       
            UnShow();
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200524), TUITextManager.Self.GetUIText(100009), ToReset);
        }
        else
        {
            UnShow();

            GMsgCommon.Send_ExitLobby_Msg();
            GMsgCommon.Send_Reset_Msg();
        }

    }
    //--
    public void CancelBtnEvent()
    {
        // Cancel only hides this panel and opens the collection menu, sending no message.
        UnShow();
        TCollectionMenuMgr.Self.mUI.ToCollectionMenu();
    }
    //----------
    //---
    public void SetResetVal()
    {
        //重置后可获得砖石
        uint lAddDiamond = 0;
        // lAddDiamond is the smaller of Diamond and AddDia: Diamond 120 with AddDia 80 gives 80,
        // Diamond 50 gives 50. The format string gets AddDia, BuyBoxNum, BuyEBoxNum and this value
        // as arguments 0 to 3.
        if (GManData.mPlayer.KeepData.Diamond > GManData.mPlayer.KeepData.AddDia)
            lAddDiamond = GManData.mPlayer.KeepData.AddDia;
        else
            lAddDiamond = GManData.mPlayer.KeepData.Diamond;

        TextMesh lText = GetComponent<TextMesh>("Word");
        lText.text = string.Format(TUITextManager.Self.GetUIText(200319), GManData.mPlayer.KeepData.AddDia, GManData.mPlayer.KeepData.BuyBoxNum, GManData.mPlayer.KeepData.BuyEBoxNum,lAddDiamond);
        TDynamicTextManager.Self.AddFont(lText);
    }
    //--
    public char MyValidate(string text, char ch)//检查输入
    {
        // Returning ch unchanged accepts every character as typed.
        return ch;
    }

}
