/*
 * Builds and runs the account-binding screen of the login flow. Init turns the prefab's frames
 * into clickable rows and stacks them. For some define kinds it instead leaves one login row built
 * from the Self frame. mKind, set through SetKind, chooses between binding a new account (0) and
 * signing in to an existing one (any other value); it changes the captions in Show and which
 * server call the handlers make. Handlers move to other login screens through TLoginManager's UI,
 * passing names of methods of this class such as ToIDSet. Free removes the Facebook and Daldario
 * subscriptions before destroying the object.
 */
using System.Collections;
using UnityEngine;
using Prime31;

public class MIDBindUI : MBaseUI
{
    /// <summary>
    /// 0 selects the register/bind path and any other value the sign-in path; it stays 0 until
    /// SetKind is called and is read by Show, SelfBindEvent, FBBind and LoginProcessDaldario.
    /// </summary>
    int mKind;
    TextMesh mSelfBtnWord;
    TextMesh mFBBtnWord;
    TextMesh mUCBtnWord;
    /// <summary>
    /// m91BtnWord and m168BtnWord, like mSCUCBtnWord and mPPBtnWord below, are assigned only in the
    /// matching define-kind branch of Init and stay null otherwise.
    /// </summary>
    TextMesh m91BtnWord;
    TextMesh m168BtnWord;

    TextMesh mSCUCBtnWord;
    TextMesh mPPBtnWord;

    /// <summary>
    /// Must run once, after the prefab exists, because every lookup is by child path (Frame_0 to
    /// Frame_3, Btn/Word, Word_1, Word_2); Show writes to mSelfBtnWord, mFBBtnWord and mUCBtnWord,
    /// so Init has to come first.
    /// </summary>
    public void Init()
    {
        //Self
        UIButtonMessage aUIButtonMessage = this.AddComponent<UIButtonMessage>("Frame_1");
        mSelfBtnWord = aUIButtonMessage.GetComponent<TextMesh>("Btn/Word");
        // Each text mesh is registered with TDynamicTextManager before its text is assigned; every
        // label below follows the same order.
        TDynamicTextManager.Self.AddFont(mSelfBtnWord);
        TextMesh aTextMesh = aUIButtonMessage.GetComponent<TextMesh>("Word_1");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200471).ToHtmlColor("#FFFF99");
        aTextMesh = aUIButtonMessage.GetComponent<TextMesh>("Word_2");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200472).ToHtmlColor("#66FFff");


        // The collider spans x from -25 to 625 (centre 300, width 650) and y from -60 to 60 in the
        // frame's local space, covering the whole row rather than only the button.
        BoxCollider aBoxCollider = aUIButtonMessage.AddComponent<BoxCollider>();
        aBoxCollider.size = new Vector3(650, 120, (float)0);
        aBoxCollider.center = new Vector3(300, (float)0, -50);
        // On click UIButtonMessage sends functionName to target, this object, so each handler name
        // set here must match a method of this class.
        aUIButtonMessage.target = gameObject;
        aUIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
        aUIButtonMessage.functionName = "SelfBindEvent";
        //FB
        UIButtonMessage bUIButtonMessage = this.AddComponent<UIButtonMessage>("Frame_2");
        mFBBtnWord = bUIButtonMessage.GetComponent<TextMesh>("Btn/Word");
        TDynamicTextManager.Self.AddFont(mFBBtnWord);
        aTextMesh = bUIButtonMessage.GetComponent<TextMesh>("Word_1");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200473).ToHtmlColor("#FFFF99");
        aTextMesh = bUIButtonMessage.GetComponent<TextMesh>("Word_2");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200474).ToHtmlColor("#66FFff");
        aBoxCollider = bUIButtonMessage.AddComponent<BoxCollider>();
        aBoxCollider.size = new Vector3(650, 120, (float)0);
        aBoxCollider.center = new Vector3(300, (float)0, -50);
        bUIButtonMessage.target = gameObject;
        bUIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
        bUIButtonMessage.functionName = "FBBindEvent";
        //FBLonginBTN
        UIButtonMessage cUIButtonMessage = this.AddComponent<UIButtonMessage>("Frame_0");
        // The fast-login row uses text 200531 both for its button word and for its first line.
        TextMesh aFBLoginWord = cUIButtonMessage.GetComponent<TextMesh>("Btn/Word");
        TDynamicTextManager.Self.AddFont(aFBLoginWord);
        aFBLoginWord.text = TUITextManager.Self.GetUIText(200531);
        aTextMesh = cUIButtonMessage.GetComponent<TextMesh>("Word_1");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200531).ToHtmlColor("#FFFF99");
        aTextMesh = cUIButtonMessage.GetComponent<TextMesh>("Word_2");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200532).ToHtmlColor("#66FFff");
        aBoxCollider = cUIButtonMessage.AddComponent<BoxCollider>();
        aBoxCollider.size = new Vector3(650, 120, (float)0);
        aBoxCollider.center = new Vector3(300, (float)0, -50);
        cUIButtonMessage.target = gameObject;
        cUIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
        cUIButtonMessage.functionName = "FastLogin";
        // Counts the rows already stacked: each visible row goes 121 units below the previous one,
        // starting at y 317.5339. With FB shown, FB lands at 317.5339 and Self at 196.5339; with
        // sCloseFB set, FB is hidden and Self takes 317.5339.
        int aOffsetCount = 0;

        // The fast-login row starts hidden.
        cUIButtonMessage.gameObject.SetActive(false);
        TIDSetData aIDData = GIDMgr.GetData();
        if (aIDData.NowAcount == null || aIDData.NowAcount == string.Empty)
            cUIButtonMessage.gameObject.SetActive(false);

        if (!DefineCenter.sCloseFB)
        {
            //FB
            bUIButtonMessage.LocalPostion(new Vector3(-307.4299f,317.5339f-121*aOffsetCount,-0.00008583068f));
            aOffsetCount++;
        }
        else
        {
            bUIButtonMessage.gameObject.SetActive(false);
        }

        //Self
        aUIButtonMessage.LocalPostion(new Vector3(-307.4299f, 317.5339f - 121 * aOffsetCount, -0.00008583068f));
        aOffsetCount++;

        //UC
        UIButtonMessage dUIButtonMessage = this.AddComponent<UIButtonMessage>("Frame_3");
        mUCBtnWord = dUIButtonMessage.GetComponent<TextMesh>("Btn/Word");
        TDynamicTextManager.Self.AddFont(mUCBtnWord);
        aTextMesh = dUIButtonMessage.GetComponent<TextMesh>("Word_1");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200475).ToHtmlColor("#FFFF99");
        aTextMesh = dUIButtonMessage.GetComponent<TextMesh>("Word_2");
        TDynamicTextManager.Self.AddFont(aTextMesh);
        aTextMesh.text = TUITextManager.Self.GetUIText(200476).ToHtmlColor("#66FFff");

        dUIButtonMessage.gameObject.SetActive(false);


        // These subscriptions are removed in Free; calling Init a second time without Free would
        // attach the handlers twice.
        this.AddComponent<FacebookFun>();
        FacebookManager.sessionOpenedEvent += FBLoginSucessEvent;
        FacebookManager.loginFailedEvent += FBLoginFailEvent;

        //ONLY 168號特殊處理
        if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWDaldario)
        {
            // Each define-kind branch builds a new row from the Self frame's GameObject, names it
            // Frame_4 and puts it in the top slot. GetComponent, not AddComponent, is used on it,
            // relying on the UIButtonMessage and BoxCollider added to Frame_1 above. Its Btn child
            // is hidden and all four original frames are turned off, so this row is the only one
            // left.
            GameObject E168Obj = GBuild.BuildGameObject(aUIButtonMessage.gameObject);
            E168Obj.name = "Frame_4";
            E168Obj.transform.parent = bUIButtonMessage.transform.parent;
            E168Obj.LocalScale(bUIButtonMessage.transform.localScale);
            E168Obj.LocalPostion(new Vector3(-307.4299f, 317.5339f, -0.00008583068f));

            UIButtonMessage f168UIButtonMessage = E168Obj.GetComponent<UIButtonMessage>();
            m168BtnWord = f168UIButtonMessage.GetComponent<TextMesh>("Btn/Word");
            TDynamicTextManager.Self.AddFont(m168BtnWord);
            aTextMesh = f168UIButtonMessage.GetComponent<TextMesh>("Word_1");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            // GetUIText(0) is prepended to a fixed coloured word; the same pattern labels every
            // built row.
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "Daldario".ToHtmlColor("#FFFF99");
            aTextMesh = f168UIButtonMessage.GetComponent<TextMesh>("Word_2");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "Login".ToHtmlColor("#66FFff");
            aBoxCollider = f168UIButtonMessage.GetComponent<BoxCollider>();
            aBoxCollider.size = new Vector3(650, 120, (float)0);
            aBoxCollider.center = new Vector3(300, (float)0, -50);
            f168UIButtonMessage.target = gameObject;
            f168UIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
            f168UIButtonMessage.functionName = "DaldarioLoginEvent";
            f168UIButtonMessage.FindChild("Btn").gameObject.SetActive(false);

            aUIButtonMessage.gameObject.SetActive(false);
            bUIButtonMessage.gameObject.SetActive(false);
            cUIButtonMessage.gameObject.SetActive(false);
            dUIButtonMessage.gameObject.SetActive(false);
        }
        else if (DefineCenter.sDefineKind == eDefineKind.Puzzle_IOS_SC91 || DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_SC91)
        {
            // Same construction as the Puzzle_Android_TWDaldario branch, with m91BtnWord as
            // caption and clicks sent to SC91LoginEvent.
            GameObject E91Obj = GBuild.BuildGameObject(aUIButtonMessage.gameObject);
            E91Obj.name = "Frame_4";
            E91Obj.transform.parent = bUIButtonMessage.transform.parent;
            E91Obj.LocalScale(bUIButtonMessage.transform.localScale);
            E91Obj.LocalPostion(new Vector3(-307.4299f, 317.5339f, -0.00008583068f));

            UIButtonMessage f91UIButtonMessage = E91Obj.GetComponent<UIButtonMessage>();
            m91BtnWord = f91UIButtonMessage.GetComponent<TextMesh>("Btn/Word");
            TDynamicTextManager.Self.AddFont(m91BtnWord);
            aTextMesh = f91UIButtonMessage.GetComponent<TextMesh>("Word_1");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "91".ToHtmlColor("#FFFF99");
            aTextMesh = f91UIButtonMessage.GetComponent<TextMesh>("Word_2");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "Login".ToHtmlColor("#66FFff");

            aBoxCollider = f91UIButtonMessage.GetComponent<BoxCollider>();
            aBoxCollider.size = new Vector3(650, 120, 0f);
            aBoxCollider.center = new Vector3(300, 0f, -50);
            f91UIButtonMessage.target = gameObject;
            f91UIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
            f91UIButtonMessage.functionName = "SC91LoginEvent";
            f91UIButtonMessage.FindChild("Btn").gameObject.SetActive(false);

            aUIButtonMessage.gameObject.SetActive(false);
            bUIButtonMessage.gameObject.SetActive(false);
            cUIButtonMessage.gameObject.SetActive(false);
            dUIButtonMessage.gameObject.SetActive(false);

        }
        else if (DefineCenter.sDefineKind == eDefineKind.Puzzle_IOS_SCAppHelper)
        {
            // Same construction again, with mPPBtnWord as caption and clicks sent to
            // SCPPLoginEvent.
            GameObject PPObj = GBuild.BuildGameObject(aUIButtonMessage.gameObject);
            PPObj.name = "Frame_4";
            PPObj.transform.parent = bUIButtonMessage.transform.parent;
            PPObj.LocalScale(bUIButtonMessage.transform.localScale);
            PPObj.LocalPostion(new Vector3(-307.4299f, 317.5339f, -0.00008583068f));

            UIButtonMessage ppUIButtonMessage = PPObj.GetComponent<UIButtonMessage>();
            mPPBtnWord = ppUIButtonMessage.GetComponent<TextMesh>("Btn/Word");
            TDynamicTextManager.Self.AddFont(mPPBtnWord);
            aTextMesh = ppUIButtonMessage.GetComponent<TextMesh>("Word_1");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "PP".ToHtmlColor("#FFFF99");
            aTextMesh = ppUIButtonMessage.GetComponent<TextMesh>("Word_2");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "Login".ToHtmlColor("#66FFff");

            aBoxCollider = ppUIButtonMessage.GetComponent<BoxCollider>();
            aBoxCollider.size = new Vector3(650, 120, 0f);
            aBoxCollider.center = new Vector3(300, 0f, -50);
            ppUIButtonMessage.target = gameObject;
            ppUIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
            ppUIButtonMessage.functionName = "SCPPLoginEvent";
            ppUIButtonMessage.FindChild("Btn").gameObject.SetActive(false);

            aUIButtonMessage.gameObject.SetActive(false);
            bUIButtonMessage.gameObject.SetActive(false);
            cUIButtonMessage.gameObject.SetActive(false);
            dUIButtonMessage.gameObject.SetActive(false);

        }
        else if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_SCUC)
        {
            // Same construction again, with mSCUCBtnWord as caption and clicks sent to
            // SCUCLoginEvent.
            GameObject UCObj = GBuild.BuildGameObject(aUIButtonMessage.gameObject);
            UCObj.name = "Frame_4";
            UCObj.transform.parent = bUIButtonMessage.transform.parent;
            UCObj.LocalScale(bUIButtonMessage.transform.localScale);
            UCObj.LocalPostion(new Vector3(-307.4299f, 317.5339f, -0.00008583068f));

            UIButtonMessage ucUIButtonMessage = UCObj.GetComponent<UIButtonMessage>();
            mSCUCBtnWord = ucUIButtonMessage.GetComponent<TextMesh>("Btn/Word");
            TDynamicTextManager.Self.AddFont(mSCUCBtnWord);
            aTextMesh = ucUIButtonMessage.GetComponent<TextMesh>("Word_1");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "UC".ToHtmlColor("#FFFF99");
            aTextMesh = ucUIButtonMessage.GetComponent<TextMesh>("Word_2");
            TDynamicTextManager.Self.AddFont(aTextMesh);
            aTextMesh.text = TUITextManager.Self.GetUIText(0) + "Login".ToHtmlColor("#66FFff");

            aBoxCollider = ucUIButtonMessage.GetComponent<BoxCollider>();
            aBoxCollider.size = new Vector3(650, 120, 0f);
            aBoxCollider.center = new Vector3(300, 0f, -50);
            ucUIButtonMessage.target = gameObject;
            ucUIButtonMessage.trigger = UIButtonMessage.Trigger.OnClick;
            ucUIButtonMessage.functionName = "SCUCLoginEvent";
            ucUIButtonMessage.FindChild("Btn").gameObject.SetActive(false);

            aUIButtonMessage.gameObject.SetActive(false);
            bUIButtonMessage.gameObject.SetActive(false);
            cUIButtonMessage.gameObject.SetActive(false);
            dUIButtonMessage.gameObject.SetActive(false);

        }

        //韓國特殊處理
        if( CSystem.cLanguage == "KR")
        {
            //self
            aUIButtonMessage.LocalPostion(new Vector3(-307.4299f, 317.5339f, -0.00008583068f));

            // This runs after the define-kind branches and regardless of sCloseFB: for KR the Self
            // row is moved to the top slot and FB is hidden.
            bUIButtonMessage.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Call before Show, since Show and the bind handlers read mKind.
    /// </summary>
    public void SetKind(int iKind)
    {
        mKind = iKind;
    }

    /// <summary>
    /// Called from TIDBindMgr.Free; removes the three event handlers this class attached before
    /// destroying its GameObject.
    /// </summary>
    public void Free()
    {
        FacebookManager.sessionOpenedEvent -= FBLoginSucessEvent;
        FacebookManager.loginFailedEvent -= FBLoginFailEvent;
        MDaldarioConnector.OnLoginSuccess -= DaldarioLoginSuccess;

		GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Only the Self, FB and UC captions are updated; captions of the built Frame_4 row are left as
    /// Init set them. In kind 0 the title and captions all use text 26; otherwise the title uses 27
    /// and the captions 200477.
    /// </summary>
    public override void Show()
    {
        //TextChange
        if (mKind == 0)
        {
            TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(26));
            mSelfBtnWord.text = TUITextManager.Self.GetUIText(26);
            mFBBtnWord.text = TUITextManager.Self.GetUIText(26);
            mUCBtnWord.text = TUITextManager.Self.GetUIText(26);
        }
        else
        {
            TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(27));
            mSelfBtnWord.text = TUITextManager.Self.GetUIText(200477);
            mFBBtnWord.text = TUITextManager.Self.GetUIText(200477);
            mUCBtnWord.text = TUITextManager.Self.GetUIText(200477);
        }
        base.Show();
    }

    //Event
    //self
    public void SelfBindEvent()
    {

        // Clears the flag that FastLogin sets, since this path goes through ID set or ID input.
        GMsgLogin.sIsFastLogin = false;
        if (mKind == 0)//Regist
        {
            //韓國特殊處理
            if (CSystem.cLanguage == "KR")
            {
                //進入同意選項
                TIDBindMgr.Self.mIDPage.gameObject.SetActive(true);
                // Returns before UnShow, so this screen stays up under the ID page;
                // SelfBindEventForKR later does the ToIDSet step skipped here.
                return;
            }
            else
            {
                //設定密碼
                TLoginManager.Self.mUI.ReturnTitle(this.gameObject, "ToIDSet");
            }

        }
        else
        {
            //輸入密碼
            TLoginManager.Self.mUI.ReturnTitle(this.gameObject, "ToIDInput");
        }
        UnShow();
    }

    /// <summary>
    /// KR continuation of SelfBindEvent's register path: the ToIDSet handoff and UnShow that
    /// SelfBindEvent skips for KR.
    /// </summary>
    public void SelfBindEventForKR()
    {
        //設定密碼
        TLoginManager.Self.mUI.ReturnTitle(this.gameObject, "ToIDSet");
        UnShow();
    }

    /// <summary>
    /// Paired with IDSetToIDBind, which it names as the back action, so Back from the ID-set screen
    /// returns here.
    /// </summary>
    void ToIDSet()
    {
        TLoginManager.Self.mUI.mNowUI = TIDSetManager.Self.mUI;
        TIDSetManager.Self.mUI.Show();
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(26));
        TLoginManager.Self.mUI.SetBackBtn(TIDSetManager.Self.mUI.gameObject, "IDSetToIDBind");
    }

    void ToIDInput()
    {
        TLoginManager.Self.mUI.mNowUI = TIDInputManager.Self.mUI;
        TIDInputManager.Self.mUI.Show();
        // The nine leading spaces pad the title; IDInputToIDBind uses the same padded title.
        TLoginManager.Self.mUI.ShowTitle("         " + TUITextManager.Self.GetUIText(27));
        TLoginManager.Self.mUI.SetBackBtn(TIDInputManager.Self.mUI.gameObject, "IDInputToIDBind");
    }

    /// <summary>
    /// Back action that IDInputToIDBind and IDSetToIDBind install. For KR it first closes the agree
    /// and ID pages, which TIDBindMgr loads only for KR.
    /// </summary>
    void ToIDSelect()
    {
        //韓國隱藏
        if (CSystem.cLanguage == "KR")
        {
            //關閉同意選項
            TIDBindMgr.Self.mAgreePage.gameObject.SetActive(false);
            //關閉身份驗證
            TIDBindMgr.Self.mIDPage.gameObject.SetActive(false);
        }

        TLoginManager.Self.mUI.ReturnTitle(this.gameObject, "BackToIDSelect");
        UnShow();
    }

    void BackToIDSelect()
    {
        TLoginManager.Self.mUI.mNowUI = TIDSelectManager.Self.mUI;
        TIDSelectManager.Self.mUI.Show();
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(25));
        TLoginManager.Self.mUI.SetBackBtn(TLoginManager.Self.mUI.gameObject, "BackLogin");
    }

    /// <summary>
    /// Show already sets a title from mKind; the ShowTitle after it sets the title used when coming
    /// back from ID input.
    /// </summary>
    void IDInputToIDBind()
    {
        TLoginManager.Self.mUI.mNowUI = TIDBindMgr.Self.mUI;
        TIDBindMgr.Self.mUI.Show();
        TLoginManager.Self.mUI.ShowTitle("         " + TUITextManager.Self.GetUIText(27));
        TLoginManager.Self.mUI.SetBackBtn(TIDBindMgr.Self.mUI.gameObject, "ToIDSelect");
    }

    void IDSetToIDBind()
    {
        TLoginManager.Self.mUI.mNowUI = TIDBindMgr.Self.mUI;
        TIDBindMgr.Self.mUI.Show();
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(26));
        TLoginManager.Self.mUI.SetBackBtn(TIDBindMgr.Self.mUI.gameObject, "ToIDSelect");
    }

    //Event End
    public void IDBlindToSeverList()
    {
        UnShow();
        TServerManager.Self.mUI.gameObject.SetActive(true);
        TLoginManager.Self.mUI.ReturnTitle(TServerManager.Self.mUI.gameObject, "IDSetToSeverSelect");
    }

    public void ToIDBlind()
    {
        Show();
    }


    //FB
    public void FBBindEvent()
    {
        // Logs out before logging in; the outcome arrives through sessionOpenedEvent or
        // loginFailedEvent, subscribed in Init.
        GMsgLogin.sIsFastLogin = false;

        FacebookAndroid.logout();

        FacebookAndroid.login();
    }

    public void FBLoginSucessEvent()
    {
        string tAccessToken = string.Empty;
        tAccessToken = FacebookAndroid.getAccessToken();

        FacebookFun.Self.SetAccessToken(tAccessToken);
        // Started on MGameSys rather than on this component, so Unity does not stop the coroutine
        // if this screen's GameObject is deactivated or destroyed.
        MGameSys.Self.StartCoroutine(FBBind());
    }

    public void FBLoginFailEvent(P31Error error)
    {
        TConnectManager.Self.Close();

        // The "(0)" suffix marks a failed Facebook login, while FBBind uses "(1)" for a missing
        // user id.
        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200500) + "(0)", string.Empty, null);
    }

    public IEnumerator FBBind()
    {

        // Waits for GetSelfInfo to finish before mSelfData.Uid is read.
        yield return MGameSys.Self.StartCoroutine(FacebookFun.Self.GetSelfInfo());

        if (FacebookFun.Self.mSelfData.Uid == string.Empty || FacebookFun.Self.mSelfData.Uid == null)
        {
            TConnectManager.Self.Close();

            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200500) + "(1)", string.Empty, null);


            yield break;
        }

        // Kind 0 binds the Facebook uid and access token to an account; other kinds sign in with
        // them; both are tagged "FB".
        if (mKind == 0)
        {
            yield return MGameSys.Self.StartCoroutine(
            GIDMgr.GetSendBlindAcount(FacebookFun.Self.mSelfData.Uid, FacebookFun.Self.GetAccessToken, "FB")
            );
        }
        else
        {
            yield return MGameSys.Self.StartCoroutine(
            GIDMgr.GetSignin(FacebookFun.Self.mSelfData.Uid, FacebookFun.Self.GetAccessToken, "FB")
            );
        }

    }

    /// <summary>
    /// Skips ID set and ID input and goes straight to the server list; DaldarioLoginEvent also uses
    /// it in the Windows editor.
    /// </summary>
    public void FastLogin()
    {
        GMsgLogin.sIsFastLogin = true;
        IDBlindToSeverList();
    }

    void DaldarioLoginEvent()
    {
        // In the Windows editor the Daldario login is not called and fast login is used instead.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            FastLogin();
            return;
        }

        // Any earlier subscription is removed first, so repeated clicks do not leave the handler
        // attached more than once.
        MDaldarioConnector.OnLoginSuccess -= DaldarioLoginSuccess;
        MDaldarioConnector.OnLoginSuccess += DaldarioLoginSuccess;
        MDaldarioConnector.Login();
    }
    /// <summary>
    /// Unsubscribes itself first, so one login result starts exactly one bind or sign-in.
    /// </summary>
    void DaldarioLoginSuccess(string iMessage)
    {
        MDaldarioConnector.OnLoginSuccess -= DaldarioLoginSuccess;
        MGameSys.DoStartCoroutine(LoginProcessDaldario());
    }
    IEnumerator LoginProcessDaldario()
    {

        // memberId and GSecurity.Encrypt(memberId) take the place of the uid and token used in
        // FBBind, tagged "16"; kind 0 binds and other kinds sign in.
        if (mKind == 0)
        {
            yield return MGameSys.DoStartCoroutine(
            GIDMgr.GetSendBlindAcount(MDaldarioConnector.memberId, GSecurity.Encrypt(MDaldarioConnector.memberId), "16")
            );
        }
        else
        {
            yield return MGameSys.DoStartCoroutine(
            GIDMgr.GetSignin(MDaldarioConnector.memberId, GSecurity.Encrypt(MDaldarioConnector.memberId), "16")
            );
        }
    }
}
