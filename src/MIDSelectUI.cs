/*
 * Builds and runs the account choice panel of the login flow. Init is a coroutine: it wires the
 * local and other account frames to handlers by name and fills captions from the stored account
 * data. It then waits for a soldier picture, clones the local frame once for each saved account
 * and adds a clear button. Click handlers either sign in directly through GIDMgr or hide this
 * panel and give the title bar a target and a method name such as ToBind or ToSeverSelect. Those
 * methods set TLoginManager's current UI, show the next panel and point the back button at the way
 * back.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;



public class MIDSelectUI : MBaseUI
{
    private GameObject mLocalSoldierObj;
    private GameObject mOtherSoldierObj;
    private UIButtonMessage mLocalAcountBtn;
    private UIButtonMessage mOtherAcountBtn;
    /// <summary>
    /// Label of the local account button; Init sets it from whether a local account exists, and
    /// SetFirstLogin overwrites it.
    /// </summary>
    private TextMesh mLocalAcountWord;
    /// <summary>
    /// Created at the end of Init, so SetFirstLogin must not run before Init finishes.
    /// </summary>
    private UIButtonMessage mClearBtn;

    #region member function

    /// <summary>
    /// 创建UI
    /// </summary>
    public IEnumerator Init()
    {
        mLocalAcountBtn = this.AddComponent<UIButtonMessage>("MainFrame");
        mLocalAcountBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mLocalAcountBtn.target = gameObject;
        mLocalAcountBtn.functionName = "LocalAcountBtnEvent";

        // The added collider makes a 600 by 110 area, offset 300 to the right, the clickable part
        // of the local account frame.
        BoxCollider aBox = mLocalAcountBtn.AddComponent<BoxCollider>();
        aBox.size = new Vector3(600, 110, 0);
        aBox.center = new Vector3(300, 0, -20);

        mOtherAcountBtn = this.AddComponent<UIButtonMessage>("Frame/Frame");
        mOtherAcountBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mOtherAcountBtn.target = gameObject;
        mOtherAcountBtn.functionName = "OtherAcountBtnEvent";

        mLocalAcountWord = this.GetComponent<TextMesh>("MainFrame/Btn/Word");
        TDynamicTextManager.Self.AddFont(mLocalAcountWord);
        mLocalAcountWord.text = TUITextManager.Self.GetUIText(200477);

        TextMesh aLocalWord = this.GetComponent<TextMesh>("MainFrame/Word_1");
        TDynamicTextManager.Self.AddFont(aLocalWord);
        aLocalWord.text = TUITextManager.Self.GetUIText(200376).ToHtmlColor("#FFFF99");

        TextMesh aLocalContentWord = this.GetComponent<TextMesh>("MainFrame/Word_2");
        TDynamicTextManager.Self.AddFont(aLocalContentWord);

        aLocalContentWord.text = TUITextManager.Self.GetUIText(200377).ToHtmlColor("#66FFff");

        TextMesh aOtherAcountWord = this.GetComponent<TextMesh>("Frame/Frame/Btn/Word");
        TDynamicTextManager.Self.AddFont(aOtherAcountWord);
        aOtherAcountWord.text = TUITextManager.Self.GetUIText(200382);

        TextMesh aOtherWord = this.GetComponent<TextMesh>("Frame/Frame/Word_1");
        TDynamicTextManager.Self.AddFont(aOtherWord);

        aOtherWord.text = TUITextManager.Self.GetUIText(200380).ToHtmlColor("#FFFF99");

        TextMesh aOtherContentWord = this.GetComponent<TextMesh>("Frame/Frame/Word_2");
        TDynamicTextManager.Self.AddFont(aOtherContentWord);
        aOtherContentWord.text = TUITextManager.Self.GetUIText(200381).ToHtmlColor("#66FF00");

        TIDSetData aData = GIDMgr.GetData();

        // With no local account the default captions stay; otherwise the account name replaces the
        // first caption and the button switches to text 29.
        if (aData.LocalAcount == null || aData.LocalAcount == string.Empty)
        {
        }
        else
        {
            aLocalWord.text = aData.LocalAcount.ToHtmlColor("#FFFF99");

            mLocalAcountWord.text = TUITextManager.Self.GetUIText(29);
        }


        GameObject aObj = new GameObject("Soldier");

        mLocalAcountBtn.AddChild(aObj);
        aObj.LocalScale(new Vector3(0.9f, 0.9f, 1));
        aObj.LocalPostion(new Vector3(69.84891f, -16.50348f, 0f));

        // Init pauses here until the soldier picture for the new object is set.
        yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(aObj, 1));

        int aCount = 0;

        // Only non-empty entries get a row; aCount counts rows, not indices, so empty entries
        // leave no gap.
        for (int i = 0; i < aData.AccountAy.Length; i++)
        {
            if (aData.AccountAy[i] == string.Empty || aData.AccountAy[i] == null) continue;

            // Each row is built from the local account frame, which by now has the Soldier child
            // added above.
            MItem aItem = (GBuild.BuildGameObject(mLocalAcountBtn.gameObject)).AddComponent<MItem>();


            UnityEngine.Object.Destroy(aItem.GetComponent<UIPanel>("Soldier/SoldierFrame_1"));

            this.AddChild(aItem.gameObject);



            aItem.LocalScale(Vector3.one);

            // Rows step down 119 units: for AccountAy ["a", "", "b"], "a" sits at y 69.99 with
            // mIdx 0 and "b" at y -49.01 with mIdx 2.
            aItem.LocalPostion(new Vector3(-307.4299f, 69.99158f - aCount * 119, 0));

            aItem.GetComponent<TextMesh>("Word_1").text = aData.AccountAy[i];
            aItem.GetComponent<TextMesh>("Word_2").text = string.Empty;

            aCount ++;



            // mIdx keeps the array index, which SignUpEvent passes to GIDMgr.AlreadySignUp.
            aItem.mIdx = i;
            UIButtonMessage aBtn = aItem.GetComponent<UIButtonMessage>();
            aBtn.functionName = "SignUpEvent";
        }

        // The Soldier picture is hidden only after the loop, once the rows have been built.
        if (aData.LocalAcount == null || aData.LocalAcount == string.Empty)
        {
            aObj.SetActive(false);
        }

        // The clear button is built from the frame's Btn child and rewired to ClearBtnEvent, with
        // its scale and offset effects off.
        mClearBtn = (GBuild.BuildGameObject(mLocalAcountBtn.FindChild("Btn").gameObject)).AddComponent<UIButtonMessage>();
        this.AddChild(mClearBtn.gameObject);


        mClearBtn.LocalScale(new Vector3(0.8f, 0.7f, 1));
        mClearBtn.LocalPostion(new Vector3(228.804f, 431.5333f, 6.103516e-05f));

        TextMesh aText = mClearBtn.GetComponent<TextMesh>("Word");
        TDynamicTextManager.Self.AddFont(aText);
        aText.text = TUITextManager.Self.GetUIText(200502);

        mClearBtn.functionName = "ClearBtnEvent";
        mClearBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mClearBtn.target = gameObject;

        mClearBtn.GetComponent<UIButtonScale>().enabled = false;
        mClearBtn.GetComponent<UIButtonOffset>().enabled = false;

        // The local frame is placed last, at y 188.66, about 119 above the first row, and the
        // Frame panel is moved up.
        mLocalAcountBtn.LocalPostion(new Vector3(-307.4299f, 188.6609f, 0));
		this.GetComponent<UIPanel>("Frame").LocalPostion( new Vector3( -2.762399f, 315.415f, 0 ) );
    }

    /// <summary>
    /// Depends on Init having finished, because mClearBtn is created at its end.
    /// </summary>
    public void SetFirstLogin()
    {
        mClearBtn.gameObject.SetActive(false);
        mLocalAcountWord.text = TUITextManager.Self.GetUIText(26);
    }

    public void Free()
    {
        UnityEngine.Object.Destroy(gameObject);

    }

    private void LocalAcountBtnEvent()
    {
        // With no local account, opens binding in kind 0 through ToBind; otherwise signs in with
        // the local account at once.
        TIDSetData aData = GIDMgr.GetData();

        if (aData.LocalAcount == null || aData.LocalAcount == string.Empty)
        {
            TIDBindMgr.Self.mUI.SetKind(0);

            TLoginManager.Self.mUI.ReturnTitle(gameObject, "ToBind");
            UnShow();

        }
        else
        {
            GIDMgr.AlreadyLocalSign();

        }
    }

    private void OtherAcountBtnEvent()
    {

        // Kind 1 is used here, where LocalAcountBtnEvent uses 0; both reach the bind panel through
        // ToBind.
        TIDBindMgr.Self.mUI.SetKind(1);

        TLoginManager.Self.mUI.ReturnTitle(gameObject, "ToBind");
        UnShow();
    }

    private void ToBind()
    {
        // This sets the current UI to the bind panel, which is the one shown.
        TLoginManager.Self.mUI.mNowUI = TIDBindMgr.Self.mUI;

        // Then the back button is set to call ToIDSelect on the bind UI object.
        TIDBindMgr.Self.mUI.Show();

        TLoginManager.Self.mUI.ShowTitle("       " + TUITextManager.Self.GetUIText(27));
        TLoginManager.Self.mUI.SetBackBtn(TIDBindMgr.Self.mUI.gameObject, "ToIDSelect");
    }

    private void ToIDInput()
    {
        TLoginManager.Self.mUI.mNowUI = TIDInputManager.Self.mUI;

        TIDInputManager.Self.mUI.Show();

        TLoginManager.Self.mUI.ShowTitle("       " + TUITextManager.Self.GetUIText(27));
        // The back button calls IDInputToIDSelect on the input panel, which hides it and passes
        // BindLoginBtnEvent to the title bar.
        TLoginManager.Self.mUI.SetBackBtn(TIDInputManager.Self.mUI.gameObject, "IDInputToIDSelect");
    }

    private void ToIDSet()
    {
        TLoginManager.Self.mUI.mNowUI = TIDSetManager.Self.mUI;

        TIDSetManager.Self.mUI.Show();
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(26));
        TLoginManager.Self.mUI.SetBackBtn(TIDSetManager.Self.mUI.gameObject, "IDSetToIDSelect");
    }

    /// <summary>
    /// Reached from a cloned account row; the row's MItem holds the AccountAy index set in Init.
    /// </summary>
    private void SignUpEvent(GameObject iObj)
    {
        int aIdx = iObj.GetComponent<MItem>().mIdx;
        GIDMgr.AlreadySignUp(aIdx);

    }


    /// <summary>
    /// ReturnTitle gets this object and ToSeverSelect, and the panel is hidden; ToSeverSelect then
    /// makes the server UI current.
    /// </summary>
    public void SuccessToLogin()
    {
        TLoginManager.Self.mUI.ReturnTitle(gameObject, "ToSeverSelect");
        UnShow();
    }

    private void ToSeverSelect()
    {
        TLoginManager.Self.mUI.mNowUI = TServerManager.Self.mUI;

        TServerManager.Self.mUI.Show();
        TLoginManager.Self.mUI.SetBackBtn(TServerManager.Self.mUI.gameObject, "SeverSelectToIDSelect");
    }

    private void SeverSelectToIDSelect()
    {
        // Makes this panel current again and sends the back button to BackLogin on the login UI
        // object.
        TLoginManager.Self.mUI.mNowUI = this;

        Show();
        TLoginManager.Self.mUI.SetBackBtn(TLoginManager.Self.mUI.gameObject, "BackLogin");
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(25));
    }

  
  

    private void ClearBtnEvent()
    {
        // Opens a box with the clear texts and ClearEvent as the callback; the accounts are reset
        // in ClearEvent, not here.
        MInfoBox.Self.ShowBox(TUITextManager.Self.GetUIText(200503), TUITextManager.Self.GetUIText(200502), TUITextManager.Self.GetUIText(6), ClearEvent);
    }

    public void ClearEvent()
    {
        // Resets the stored accounts through GIDMgr, then shows text 200504.
        GIDMgr.ResetAocunt();

        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200504));
    }

    #endregion
}
