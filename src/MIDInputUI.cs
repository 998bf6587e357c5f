/*
 * Drives the account and password entry panel of the login flow. Init builds two input prefabs and
 * moves each prefab's own label out of view. It puts a TextMesh inside each input and wires the
 * check, local and login buttons to methods of this component by name. Update then copies each
 * input's text into its TextMesh every frame, adding a blinking cursor and masking the password.
 * LoginBtnEvent checks both strings before starting the sign-in coroutine; the other methods hide
 * this panel and give the title bar a target object and a method name for the next step.
 */
using UnityEngine;
using System;
using System.Xml.Serialization;

public class MIDInputUI : MBaseUI
{
    private TextMesh mWordAcount;
    private UIInput mInPutAcount;
    private TextMesh mWordPass;
    private UIInput mInPutPass;

    /// <summary>
    /// Blink clock kept between roughly -0.5 and 0.5 by Update; the cursor is drawn while it is
    /// non-negative.
    /// </summary>
    private float mCursorBlinkTime;
    private UIButtonMessage mCheckBtnEvent;
    private UIButtonMessage mLocalBtnEvent;
    private UIButtonMessage mLoginBtnEvent;
    private GameObject mCheckObj;
    /// <summary>
    /// Set true in Init; within this class it only decides whether the check mark under CheckBtn is
    /// active.
    /// </summary>
    private bool mIsRemeberScerct;
    private string mPath = "Player.xml";

    public void Init()
    {
        mIsRemeberScerct = true;

        {
            mInPutAcount = GBuild.GetBuildPrefab<UIInput>("Input/Input", "InputWordID");
            // The collider sets the clickable area of the input: 330 by 40 units, centred at x
            // 172.
            mInPutAcount.gameObject.GetComponent<BoxCollider>().center = new Vector3(172, 10, -10);
            mInPutAcount.gameObject.GetComponent<BoxCollider>().size = new Vector3(330, 40, 0);
            mWordAcount = this.GetComponent<TextMesh>("Word_ID");
            TDynamicTextManager.Self.AddFont(mWordAcount);

            // The TextMesh becomes a child of the input so it moves with it; Update writes the
            // visible text into it every frame.
            mInPutAcount.gameObject.AddChild(mWordAcount.gameObject);
            mWordAcount.anchor = TextAnchor.UpperLeft;
            mWordAcount.renderer.material.SetColor("_Color", Color.black);
            mWordAcount.transform.localPosition = new Vector3(11.24815f, 20.3888f, -9);

            this.AddChild(mInPutAcount.gameObject);
            // The input's own Label is pushed 10000 units away, leaving the TextMesh as the only
            // visible copy of what is typed.
            mInPutAcount.FindChild("Label").gameObject.LocalPostion(new Vector3(10000, 10000, 0));
            mInPutAcount.LocalPostion(new Vector3(-236.8797f, 116.3018f, -0.9242859f));
        }

        {
            // Same setup as the account field, placed about 100 units lower; Update masks this one
            // with asterisks.
            mInPutPass = GBuild.GetBuildPrefab<UIInput>("Input/Input", "InputWordPW");
            mInPutPass.gameObject.GetComponent<BoxCollider>().center = new Vector3(172, 10, -10);
            mInPutPass.gameObject.GetComponent<BoxCollider>().size = new Vector3(330, 40, 0);
            mWordPass = this.GetComponent<TextMesh>("Word_PW");
            TDynamicTextManager.Self.AddFont(mWordPass);

            mInPutPass.gameObject.AddChild(mWordPass.gameObject);
            mWordPass.anchor = TextAnchor.UpperLeft;
            mWordPass.renderer.material.SetColor("_Color", Color.black);
            mWordPass.transform.localPosition = new Vector3(11.24815f, 20.3888f, -9);

            this.AddChild(mInPutPass.gameObject);
            mInPutPass.FindChild("Label").gameObject.LocalPostion(new Vector3(10000, 10000, 0));
            mInPutPass.LocalPostion(new Vector3(-236.8797f, 15.94496f, -0.9242859f));
        }


        {
            TextMesh aWord = this.GetComponent<TextMesh>("Word_1");
            TDynamicTextManager.Self.AddFont(aWord);

            // Each caption is two UI text entries joined by a colon.
            aWord.text = TUITextManager.Self.GetUIText(200383) + ":" + TUITextManager.Self.GetUIText(200493);


            aWord = this.GetComponent<TextMesh>("Word_2");
            TDynamicTextManager.Self.AddFont(aWord);
            aWord.text = TUITextManager.Self.GetUIText(200384) + ":" + TUITextManager.Self.GetUIText(200493);

            aWord = this.GetComponent<TextMesh>("Word_Title");
            TDynamicTextManager.Self.AddFont(aWord);
            aWord.text = TUITextManager.Self.GetUIText(200386).ToHtmlColor("#000000");

            UILabel aCheckBtnLabel = this.GetComponent<UILabel>("CheckBtn/Word");
            aCheckBtnLabel.text = TUITextManager.Self.GetUIText(28);

            // UIButtonMessage calls the method named in functionName on target, so CheckBtnEvent,
            // LocalBtnEvent and LoginBtnEvent must keep these exact names even though they are
            // private.
            mCheckBtnEvent = this.AddComponent<UIButtonMessage>("CheckBtn");
            mCheckBtnEvent.target = gameObject;
            mCheckBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
            mCheckBtnEvent.functionName = "CheckBtnEvent";

            mCheckObj = this.FindChild("CheckBtn/Check").gameObject;
            mCheckObj.SetActive(mIsRemeberScerct);
            // The check mark is set from the flag first, then the whole CheckBtn is deactivated,
            // so the toggle gets no clicks while it stays inactive.
            this.FindChild("CheckBtn").gameObject.SetActive(false);

            mLocalBtnEvent = this.AddComponent<UIButtonMessage>("IDBtn");
            mLocalBtnEvent.target = gameObject;
            mLocalBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
            mLocalBtnEvent.functionName = "LocalBtnEvent";

            aWord = this.GetComponent<TextMesh>("IDBtn/Word");
            TDynamicTextManager.Self.AddFont(aWord);

            aWord.text = TUITextManager.Self.GetUIText(200376);
            // The IDBtn is wired to LocalBtnEvent but left inactive.
            mLocalBtnEvent.gameObject.SetActive(false);


            mLoginBtnEvent = this.AddComponent<UIButtonMessage>("LogginBtn");
            mLoginBtnEvent.target = gameObject;
            mLoginBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
            mLoginBtnEvent.functionName = "LoginBtnEvent";



            aWord = this.GetComponent<TextMesh>("LogginBtn/Word");
            TDynamicTextManager.Self.AddFont(aWord);
            aWord.text = TUITextManager.Self.GetUIText(200386);

            mLoginBtnEvent.gameObject.LocalPostion(new Vector3(-43.21106f, -115.8375f, 0));
            mLoginBtnEvent.GetComponent<UIButtonOffset>().enabled = false;

        }

    }

    void Update()
    {
        // Does nothing until Init has built the inputs.
        if (mInPutAcount == null) return;
        mCursorBlinkTime += Time.deltaTime;

        // Subtracting 1.0 once the clock passes 0.5 gives a one-second cycle: from 0 it climbs to
        // just over 0.5, drops to about -0.5, then climbs back to 0 half a second later, so the
        // cursor is on about half a second and off about half a second.
        if (mCursorBlinkTime > 0.5f)
            mCursorBlinkTime -= 1.0f;

        if (mInPutAcount.selected)
        {


            // The text goes through LimitStrLength(50) every frame, selected or not, before it is
            // shown.
            mInPutAcount.text = mInPutAcount.text.LimitStrLength(50);

            if (mCursorBlinkTime >= 0.0f)
            {
                // The appended bar is the blinking cursor; the color tag is rich text that keeps
                // the text black.
                mWordAcount.text = "<color=#000000ff>" + mInPutAcount.text + "|" + "</color>";
            }
            else
            {
                mWordAcount.text = "<color=#000000ff>" + mInPutAcount.text + "</color>";
            }

        }
        else
        {

            mInPutAcount.text = mInPutAcount.text.LimitStrLength(50);
            mWordAcount.text = "<color=#000000ff>" + mInPutAcount.text + "</color>";

        }

        // While the password input is selected, every character but the last is masked, so typing
        // "abc" shows "**c".
        if (mInPutPass.selected)
        {
            mInPutPass.text = mInPutPass.text.LimitStrLength(50);

            string aStr = string.Empty;
            for (int i = 0; i < mInPutPass.text.Length - 1; i++)
            {
                aStr += "*";
            }

            // For an empty password Length - 1 is -1: the loop above runs zero times and this
            // guard skips the indexer, so only the cursor, or nothing, is shown.
            if (mInPutPass.text.Length - 1 >= 0)
                aStr += mInPutPass.text[mInPutPass.text.Length - 1];
            if (mCursorBlinkTime >= 0.0f)
            {
                mWordPass.text = "<color=#000000ff>" + aStr + "|" + "</color>";
            }
            else
            {
                mWordPass.text = "<color=#000000ff>" + aStr + "</color>";
            }
        }
        else
        {
            // Once the field is not selected, every character is masked: "abc" shows "***".
            mInPutPass.text = mInPutPass.text.LimitStrLength(50);

            string aStr = string.Empty;
            for (int i = 0; i < mInPutPass.text.Length; i++)
            {
                aStr += "*";
            }

            mWordPass.text = "<color=#000000ff>" + aStr + "</color>";
        }

    }

    /// <summary>
    /// Destroys the panel's GameObject; TIDInputManager.Free calls this last, after detaching it
    /// and releasing its bundles.
    /// </summary>
    public void Free()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    public override void Show()
    {
        base.Show();

    }

    /// <summary>
    /// Hides this panel and gives ReturnTitle the login UI object and the name BindLoginBtnEvent;
    /// MIDSelectUI passes ReturnTitle names of methods on the given object in the same way.
    /// </summary>
    private void IDInputToIDSelect()
    {
        UnShow();
        TLoginManager.Self.mUI.ReturnTitle(TLoginManager.Self.mUI.gameObject, "BindLoginBtnEvent");
    }


    public void RestAcount()
    {
        // Starts the reset coroutine with the current account text and the argument 2.
        StartCoroutine(GIDMgr.GetResetAcount(mInPutAcount.text, 2));
    }

    private void LocalBtnEvent()
    {
        GIDMgr.AlreadyLocalSign();
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure: account length, password length,
    /// password characters, then account characters. Example: account "abc" (3 characters) clears
    /// both fields and shows text 200496 before the password is looked at.
    /// </summary>
    private void LoginBtnEvent()
    {
        if (mInPutAcount.text.Length < 6)
        {
            mInPutAcount.text = string.Empty;
            mInPutPass.text = string.Empty;

            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200496));
            return;
        }

        if (mInPutAcount.text.Length > 50)
        {
            mInPutAcount.text = string.Empty;
            mInPutPass.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200497));
            return;
        }

        if (mInPutPass.text.Length < 6)
        {
            mInPutPass.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200496));
            return;
        }

        if (mInPutPass.text.Length > 50)
        {
            mInPutPass.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200497));
            return;
        }

        // A single quote or a space in either string is rejected with text 200498; the password is
        // tested before the account.
        if (mInPutPass.text.Contains("\'") || mInPutPass.text.Contains(" "))
        {
            mInPutPass.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200498));
            return;
        }

        if (mInPutAcount.text.Contains("\'") || mInPutAcount.text.Contains(" "))
        {
            mInPutAcount.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200498));
            return;
        }

        // Only input that passed every check above reaches the sign-in coroutine, with the fixed
        // tag "SN".
        StartCoroutine(GIDMgr.GetSignin(mInPutAcount.text, mInPutPass.text, "SN"));
    }


    /// <summary>
    /// The server UI is activated before ReturnTitle gets its object and this method's own name.
    /// </summary>
    public void IDInputToSeverSelect()
    {
        UnShow();
        TServerManager.Self.mUI.gameObject.SetActive(true);
        TLoginManager.Self.mUI.ReturnTitle(TServerManager.Self.mUI.gameObject, "IDInputToSeverSelect");
    }

    /// <summary>
    /// Shows this panel again and points the back button at IDInputToIDSelect on this object.
    /// </summary>
    private void SeverSelectToIDInput()
    {
        Show();
        TLoginManager.Self.mUI.SetBackBtn(gameObject, "IDInputToIDSelect");
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(27));
    }

    private void CheckBtnEvent()
    {
        // Flips the remember flag and mirrors it on the check mark.
        mIsRemeberScerct = !mIsRemeberScerct;
        mCheckObj.SetActive(mIsRemeberScerct);
    }

    private void IDInputToIDBind()
    {
        // ReturnTitle gets the bind UI object before that object is activated; IDInputToIDSet
        // below keeps the same order, with the name SeverListToIDSet.
        UnShow();
        TLoginManager.Self.mUI.ReturnTitle(TIDBindMgr.Self.mUI.gameObject, "IDInputToIDBind");

        TIDBindMgr.Self.mUI.gameObject.SetActive(true);
    }

    public void IDInputToIDSet()
    {
        UnShow();
        TLoginManager.Self.mUI.ReturnTitle(TIDSetManager.Self.mUI.gameObject, "SeverListToIDSet");

        TIDSetManager.Self.mUI.gameObject.SetActive(true);
    }
}
