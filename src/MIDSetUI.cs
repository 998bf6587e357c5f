/*
 * Runs an account setup form with three text inputs: account, password and password confirmation.
 * Init builds each input from a prefab, hides the input's own label, parents a TextMesh to it, and
 * wires the set and check buttons to methods of this component by name. Update redraws those
 * TextMeshes every frame with a blinking cursor and masked passwords. OkBtnEvent checks the
 * entries before starting the send coroutine. The other public methods move between this screen
 * and other login screens by showing or hiding it and passing callback names to the login UI.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

//身份帳號
public class MIDSetUI : MBaseUI
{
    TextMesh mWordAcount;
    UIInput mInPutAcount;

    TextMesh mWordPass;
    UIInput mInPutPass;

    TextMesh mWordPassCheck;
    UIInput mInPutPassCheck;

    /// <summary>
    /// Blink phase in seconds, kept between about -0.5 and 0.5 by Update; zero or above means the
    /// cursor is drawn.
    /// </summary>
    float mCursorBlinkTime = 0;
    string mPath = "Account.xml";

    UIButtonMessage mOkBtnEvent;
    UIButtonMessage mCheckBtnEvent;
    GameObject mCheckObj;
    /// <summary>
    /// Starts true in Init and flips on each CheckBtnEvent, controlling whether the check mark is
    /// visible.
    /// </summary>
    bool mIsRemeberScerct;
    public void Init()
    {

        mIsRemeberScerct = true;

        //UI
        mInPutAcount = GBuild.GetBuildPrefab<UIInput>("Input/Input", "InputWordID");
        // Collider center and size set the clickable area of the input; all three inputs get the
        // same values.
        mInPutAcount.gameObject.GetComponent<BoxCollider>().center = new Vector3(172, 10, -10);
        mInPutAcount.gameObject.GetComponent<BoxCollider>().size = new Vector3(330, 40, 0);
        mWordAcount = this.GetComponent<TextMesh>("Word_ID");
        TDynamicTextManager.Self.AddFont(mWordAcount);
        // The TextMesh is parented under the input so it moves with it, then placed at the same
        // local offset for each field.
        mInPutAcount.gameObject.AddChild(mWordAcount.gameObject);
        mWordAcount.anchor = TextAnchor.UpperLeft;
        mWordAcount.renderer.material.SetColor("_Color", Color.black);

        mWordAcount.transform.localPosition = new Vector3(11.24815f, 20.3888f, -9);

        this.AddChild(mInPutAcount.gameObject);
        // The input's own Label is pushed far off screen so that only the TextMesh drawn by Update
        // is visible.
        mInPutAcount.FindChild("Label").gameObject.LocalPostion(new Vector3(10000, 10000, 0));
        // The three inputs share x and z and are spaced about 100 units apart in y: account, then
        // password, then confirmation.
        mInPutAcount.LocalPostion(new Vector3(-236.8797f, 116.3018f, -.9242859f));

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
        mInPutPass.LocalPostion(new Vector3(-236.8797f, 15.94496f, -.9242859f));

        mInPutPassCheck = GBuild.GetBuildPrefab<UIInput>("Input/Input", "InputWordPW2");
        mInPutPassCheck.gameObject.GetComponent<BoxCollider>().center = new Vector3(172, 10, -10);
        mInPutPassCheck.gameObject.GetComponent<BoxCollider>().size = new Vector3(330, 40, 0);
        mWordPassCheck = this.GetComponent<TextMesh>("Word_PW2");
        TDynamicTextManager.Self.AddFont(mWordPassCheck);
        mInPutPassCheck.gameObject.AddChild(mWordPassCheck.gameObject);
        mWordPassCheck.anchor = TextAnchor.UpperLeft;
        mWordPassCheck.renderer.material.SetColor("_Color", Color.black);

        mWordPassCheck.transform.localPosition = new Vector3(11.24815f, 20.3888f, -9);

        this.AddChild(mInPutPassCheck.gameObject);
        mInPutPassCheck.FindChild("Label").gameObject.LocalPostion(new Vector3(10000, 10000, 0));
        mInPutPassCheck.LocalPostion(new Vector3(-236.8797f, -84.41132f, -.9242859f));

        mOkBtnEvent = this.AddComponent<UIButtonMessage>("SetBtn");
        mOkBtnEvent.target = this.gameObject;
        // UIButtonMessage calls the method whose name is in functionName on the target object, so
        // renaming OkBtnEvent or CheckBtnEvent breaks the button unless this string is changed
        // too.
        mOkBtnEvent.functionName = "OkBtnEvent";
        mOkBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;

        UILabel checkWord = this.GetComponent<UILabel>("CheckBtn/Word");
        checkWord.text = TUITextManager.Self.GetUIText(28);

        mCheckBtnEvent = this.AddComponent<UIButtonMessage>("CheckBtn");
        mCheckBtnEvent.target = this.gameObject;
        mCheckBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mCheckBtnEvent.functionName = "CheckBtnEvent";

        mCheckObj = this.FindChild("CheckBtn/Check").gameObject;

        mCheckObj.SetActive(mIsRemeberScerct);
        // The check button is wired above and then switched off, so it stays hidden after Init.
        this.FindChild("CheckBtn").gameObject.SetActive(false);
        TextMesh aWord = this.GetComponent<TextMesh>("Word_1");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200383) + ":" +TUITextManager.Self.GetUIText(200491);

        aWord = this.GetComponent<TextMesh>("Word_2");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200384) + ":" + TUITextManager.Self.GetUIText(200492);

        aWord = this.GetComponent<TextMesh>("Word_3");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200385) + ":";

        aWord = this.GetComponent<TextMesh>("Word_Title");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200386).ToHtmlColor("#000000");

        aWord = this.GetComponent<TextMesh>("SetBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(26);
    }

    void Update()
    {
        // mInPutAcount is the first field Init assigns, so a null value means Init has not run yet
        // and the inputs must not be touched.
        if (mInPutAcount == null)
        {
            return;
        }
        mCursorBlinkTime += Time.deltaTime;

        // Subtracting a full second when the timer passes 0.5 moves it to about -0.5. The cursor
        // is then hidden for the half second the timer needs to climb back to 0, and shown for the
        // next half second.
        if (mCursorBlinkTime > 0.5f)
        {
            mCursorBlinkTime -= 1f;
        }

        if (mInPutAcount.selected)
        {
            // The text is passed through LimitStrLength on every frame, whether or not the field
            // is selected, before it is displayed.
            mInPutAcount.text = mInPutAcount.text.LimitStrLength(50);
            if (mCursorBlinkTime >= 0)
            {
                mWordAcount.text = "<color=#000000ff>" + mInPutAcount.text + "|</color>";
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

        if (mInPutPass.selected)
        {
            mInPutPass.text = mInPutPass.text.LimitStrLength(50);
            string aStr = string.Empty;
            // While the field is being edited, every character except the last becomes '*', so
            // "abc123" shows as "*****3".
            for (int i = 0; i < mInPutPass.text.Length - 1; i++)
            {
                aStr += "*";
            }
            // For empty text the loop above runs zero times and this guard skips indexing, so the
            // display is just the cursor.
            if (mInPutPass.text.Length - 1 >= 0)
                aStr += mInPutPass.text[mInPutPass.text.Length - 1];
            if (mCursorBlinkTime >= 0)
            {
                mWordPass.text = "<color=#000000ff>" + aStr + "|</color>";
            }
            else
            {
                mWordPass.text = "<color=#000000ff>" + aStr + "</color>";
            }
        }
        else
        {
            mInPutPass.text = mInPutPass.text.LimitStrLength(50);
            string aStr = string.Empty;
            // When the field is not selected, every character is masked, so "abc123" shows as
            // "******".
            for (int i = 0; i < mInPutPass.text.Length; i++)
            {
                aStr += "*";
            }
            mWordPass.text = "<color=#000000ff>" + aStr + "</color>";
        }

        if (mInPutPassCheck.selected)
        {
            mInPutPassCheck.text = mInPutPassCheck.text.LimitStrLength(50);
            string aStr = string.Empty;
            for (int i = 0; i < mInPutPassCheck.text.Length - 1; i++)
            {
                aStr += "*";
            }
            if (mInPutPassCheck.text.Length - 1 >= 0)
                aStr += mInPutPassCheck.text[mInPutPassCheck.text.Length - 1];
            if (mCursorBlinkTime >= 0)
            {
                mWordPassCheck.text = "<color=#000000ff>" + aStr + "|</color>";
            }
            else
            {
                mWordPassCheck.text = "<color=#000000ff>" + aStr + "</color>";
            }
        }
        else
        {
            mInPutPassCheck.text = mInPutPassCheck.text.LimitStrLength(50);
            string aStr = string.Empty;
            for (int i = 0; i < mInPutPassCheck.text.Length; i++)
            {
                aStr += "*";
            }
            mWordPassCheck.text = "<color=#000000ff>" + aStr + "</color>";
        }
    }

    private void CheckBtnEvent()
    {
        // Toggles the flag and mirrors it on the check mark object; nothing else in the component
        // reads the flag.
        mIsRemeberScerct = !mIsRemeberScerct;
        mCheckObj.SetActive(mIsRemeberScerct);
    }

    public void Free()
    {
        GameObject.Destroy(gameObject);
    }
    void IDSetToIDSelect()
    {
        UnShow();
        // Hides this screen and gives the login UI its own object together with a callback name.
        TLoginManager.Self.mUI.ReturnTitle(TLoginManager.Self.mUI.gameObject, "BindLoginBtnEvent");
    }

    void OkBtnEvent()
    {
        // Checks run in a fixed order and stop at the first failure. An account error clears all
        // three fields; a password length or mismatch error clears only the two password fields.
        if (mInPutAcount.text.Length < 6)
        {
            mInPutAcount.text = string.Empty;
            mInPutPass.text = string.Empty;
            mInPutPassCheck.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200496));
            return;
        }
        if (mInPutAcount.text.Length > 50)
        {
            mInPutAcount.text = string.Empty;
            mInPutPass.text = string.Empty;
            mInPutPassCheck.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200497));
            return;
        }
        // Password rule: 6 to 50 characters, the same bounds used for the account.
        if (mInPutPass.text.Length < 6)
        {
            mInPutPass.text = string.Empty;
            mInPutPassCheck.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200496));
            return;
        }
        if (mInPutPass.text.Length > 50)
        {
            mInPutPass.text = string.Empty;
            mInPutPassCheck.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200497));
            return;
        }
        // The two passwords are compared after ToLower, so "Abc123" and "abc123" count as a match.
        if (mInPutPass.text.ToLower() != mInPutPassCheck.text.ToLower())
        {
            mInPutPass.text = string.Empty;
            mInPutPassCheck.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200499));
            return;
        }
        // The password's apostrophe and space check runs before the account's, so a password error
        // is reported first when both fail.
        if (mInPutPass.text.Contains("\'") || mInPutPass.text.Contains(" "))
        {
            mInPutPass.text = string.Empty;
            mInPutPassCheck.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200498));
            return;
        }
        if (mInPutAcount.text.Contains("\'") || mInPutAcount.text.Contains(" "))
        {
            mInPutAcount.text = string.Empty;
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200498));
            return;
        }
        // Only reached when every check above passes; the account and password are passed as
        // entered, without the ToLower used in the comparison.
        StartCoroutine(GIDMgr.GetSendBlindAcount(mInPutAcount.text, mInPutPass.text, "SN"));
    }

    public void IDSetToSeverList()
    {
        UnShow();
        TServerManager.Self.mUI.gameObject.SetActive(true);
        TLoginManager.Self.mUI.ReturnTitle(TServerManager.Self.mUI.gameObject, "IDSetToSeverSelect");
    }

    public void SeverListToIDSet()
    {
        Show();
        // Registers this object and the name of this class's IDSetToIDSelect method as the back
        // button handler.
        TLoginManager.Self.mUI.SetBackBtn(gameObject, "IDSetToIDSelect");
        TLoginManager.Self.mUI.ShowTitle(TUITextManager.Self.GetUIText(26));
    }

    void IDSetToIDBind()
    {
        UnShow();
        // The bind UI is activated after ReturnTitle receives its object.
        TLoginManager.Self.mUI.ReturnTitle(TIDBindMgr.Self.mUI.gameObject, "IDSetToIDBind");
        TIDBindMgr.Self.mUI.gameObject.SetActive(true);
    }
}
