/*
 * A single on-screen message box with OK, cancel and middle buttons, kept as a static instance.
 * Init creates its GameObject and loads the SystemFrame bundle, FinishData builds the frame, and
 * BuildUI finds the widgets and wires the click handlers, so every field must be set before
 * ShowBox is called. ShowBox fills in the texts and callbacks, picks a button layout and a size
 * from the box type, text length and language, then scales the box in. A button click goes through
 * UIButtonMessage by method name: the box starts closing and the stored callback runs, and
 * CloseInfoBox shrinks the box before CloseEvent hides it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MInfoBox : MonoBehaviour
{
    //===========================================
    //靜態變數
    //===========================================
    public static MInfoBox Self;

    /// <summary>
    /// Root of the built SystemFrame prefab; every widget below is found by a path under it.
    /// </summary>
    private GameObject mMainObj;
    private UISlicedSprite mBox;
    private UISlicedSprite mBlack;
    private TextMesh mTitle;//標題
    private TextMesh mContent;//內容

    private UIButtonMessage mOkBtn;
    private UIButtonMessage mCancelBtn;
    private UIButtonMessage mMiddleBtn;
    private TextMesh mOkText;
    private TextMesh mCancelText;
    private TextMesh mMiddleText;
    private UISprite mBackObj;
    
    /// <summary>
    /// Callbacks from the most recent ShowBox. Each show replaces all three, and a null one means
    /// the click only closes the box.
    /// </summary>
    private TOnEvent mOkEvent;
    private TOnEvent mCancelEvent;
    private TOnEvent mMiddleEvent;
    private List<TInfoBoxData> mBoxList;
    private UIEventListener mBoxEvent;

    /// <summary>
    /// A catch-all click area that closes the box without running any callback. It stays inactive
    /// until OpenCloseInfoBoxObj turns it on.
    /// </summary>
    private GameObject mCloseInfoBoxObj;
    //===========================================

    void Awake()
    {
        mBoxList = new List<TInfoBoxData>();
    }
    public static IEnumerator Init()
    {
        // A second call returns at once, so only one box is ever created.
        if (Self != null) yield break;

        //建立
        Self = new GameObject("InfoBox").AddComponent<MInfoBox>();
        yield return true;
        // FinishData is the callback that receives the loaded objects and builds the UI from them.
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.SystemFrame, Self.FinishData));
    }
    public static IEnumerator Free()
    {
        // Needs Init to have finished, because mMainObj is set only in FinishData. The frame is
        // detached and its atlas and bundle freed before the object is destroyed.
        Self.mMainObj.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mMainObj);
        GAssetDLoad.FreeBundle(CBundle.SystemFrame);
        Destroy(Self.gameObject);
        // Clearing Self lets the early exit in Init pass again.
        Self = null;
        yield return true;
    }
    IEnumerator FinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        // The frame is moved 1000 units along x while its atlases are plugged back in, and moved
        // back only after that coroutine ends, so it is out of place for the whole wait.
        mMainObj = iBundle.Build("SystemFrame", "SystemFrame");
        mMainObj.transform.Translate(1000, 0, 0);
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(mMainObj));
        mMainObj.transform.Translate(-1000, 0, 0);

        this.AddChild(mMainObj);
        // The box starts hidden under the 2D anchor; ShowBox is what activates it.
        gameObject.SetActive(false);
        MGameSys.Self.Anchor2D.AddChild(gameObject);
        gameObject.LocalScale(Vector3.one);
        mMainObj.LocalScale(Vector3.one);
        gameObject.LocalPostion(new Vector3(0, 0, -900.3605f));

        BuildUI();
    }
    void BuildUI()
    {
        // BlackFrame is made invisible with alpha 0 but gets a 30000 by 30000 collider, so it
        // takes presses from almost anywhere behind the box.
        mBackObj = mMainObj.GetComponent<UISprite>("BlackFrame");
        mBackObj.AddComponent<BoxCollider>().center = new Vector3(0.5f, -0.5f, 0);
        mBackObj.GetComponent<BoxCollider>().size = new Vector3(30000, 30000, 1);
        mBackObj.alpha = 0;
        mTitle = mMainObj.GetComponent<TextMesh>("Title_Word");
        // Each text mesh is registered with the dynamic text manager right after it is looked up.
        TDynamicTextManager.Self.AddFont(mTitle);
        mContent = mMainObj.GetComponent<TextMesh>("Main_Word");
        TDynamicTextManager.Self.AddFont(mContent);
        
        // Both buttons get a UIButtonMessage, and their UIButtonOffset is destroyed so pressing
        // them does not shift them.
        mOkBtn = mMainObj.AddComponent<UIButtonMessage>("Button_2");
        Destroy(mOkBtn.GetComponent<UIButtonOffset>());
        mCancelBtn = mMainObj.AddComponent<UIButtonMessage>("Button_1");
        Destroy(mCancelBtn.GetComponent<UIButtonOffset>());
        mOkText = mMainObj.GetComponent<TextMesh>("Button_2/Word");
        TDynamicTextManager.Self.AddFont(mOkText);
        mCancelText = mMainObj.GetComponent<TextMesh>("Button_1/Word");
        TDynamicTextManager.Self.AddFont(mCancelText);
        mBlack = mMainObj.GetComponent<UISlicedSprite>("InfoFrame_1_1");
        mBox = mMainObj.GetComponent<UISlicedSprite>("WoodFrame");

        // UIButtonMessage calls the named method on this GameObject, so renaming OkEvent,
        // CancelEvent or MiddleEvent breaks these clicks.
        mOkBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mOkBtn.target = gameObject;
        mOkBtn.functionName = "OkEvent";

        mCancelBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mCancelBtn.target = gameObject;
        mCancelBtn.functionName = "CancelEvent";

        // The middle button is a copy of the OK button, so it already has the message component
        // and the Word and Background children used below. It is built after the OK button is set
        // up, so it also copies that trigger and target.
        mMiddleBtn = GBuild.BuildGameObject(mOkBtn.gameObject).GetComponent<UIButtonMessage>();
        mMiddleBtn.transform.parent = mOkBtn.transform.parent;            
        mMiddleBtn.LocalScale(Vector3.one);
        mMiddleBtn.LocalPostion(new Vector3(0, -103.1943f, 38.42269f));
        mMiddleBtn.name = "Button_3";

        mMiddleBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mMiddleBtn.target = gameObject;
        mMiddleBtn.functionName = "MiddleEvent";
        mMiddleText = mMiddleBtn.GetComponent<TextMesh>("Word");
        TDynamicTextManager.Self.AddFont(mMiddleText);
        mMiddleText.text = string.Empty;
        mMiddleBtn.FindChild("Background").localScale = new Vector3(135f, 80f, 1f);

        var _oGM = mMainObj.transform.Find("BlackFrame").gameObject;
        mBoxEvent = _oGM.gameObject.AddComponent<UIEventListener>();
        // This press handler closes the box when the backdrop is released. NoBtn puts it back, and
        // the layouts with buttons clear it so that only a button click closes those boxes.
        mBoxEvent.onPress = OnPress;

        // For these language codes the inner and outer frames are enlarged and the title is moved,
        // once at build time.
        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
        {
            var _oTemp = mMainObj.FindChild("InfoFrame_1_1").gameObject;
            _oTemp.LocalScale(new Vector3(369, 200, 1));
            _oTemp.LocalPostion(new Vector3(-183.8989f, 153.0437f, 38.42267f));
            _oTemp = mMainObj.FindChild("WoodFrame").gameObject;
            _oTemp.LocalScale(new Vector3(428f, 380f, 1));
            _oTemp.LocalPostion(new Vector3(-210.8489f, 209.2854f, 38f));
            mTitle.gameObject.LocalPostion(new Vector3(5.513057f, 175.4617f, 68.98969f));
        }

        mCloseInfoBoxObj = new GameObject("CloseInfoBox");
        mCloseInfoBoxObj.transform.parent = mMainObj.transform;
        mCloseInfoBoxObj.LocalScale(Vector3.one);
        mCloseInfoBoxObj.LocalPostion(Vector3.zero);
        var _oBoxCollider = mCloseInfoBoxObj.AddComponent<BoxCollider>();
        // The 700 by 1000 collider sits centered on the frame, so a click anywhere on or near the
        // box closes it.
        _oBoxCollider.size = new Vector3(700f, 1000f, 1f);
        _oBoxCollider.center = new Vector3(0f, 0f, 0f);
        var _oEventListener = mCloseInfoBoxObj.AddComponent<UIEventListener>();
        _oEventListener.onClick = CloseInfoBoxEvent;
        mCloseInfoBoxObj.SetActive(false);
    }

    void CloseInfoBoxEvent(GameObject go)
    {
        // Hides itself first, so the next box ignores clicks until OpenCloseInfoBoxObj is called
        // again.
        mCloseInfoBoxObj.SetActive(false);
        CloseInfoBox();
    }

    public void OpenCloseInfoBoxObj()
    {
        mCloseInfoBoxObj.SetActive(true);
    }

    void OnPress(GameObject go, bool aPress)
    {
        // Acts only on release (aPress false), so one press and release closes the box once.
        if (aPress)
            return;
        CloseInfoBox(); 
    }

    void SetBox()
    {
        // Sets the depth by the current scene, and lifts the box by 100 on the boss maps; the
        // other axes are kept only in the Game scene.
        if (MMapChanSys.Self.mScene == EScene.Game)
            Self.gameObject.transform.localPosition = new Vector3(Self.gameObject.transform.localPosition.x, Self.gameObject.transform.localPosition.y, -434.6907f);
        else if (Equals(MLobbyMap.sNowMapState, eMap.Boss) || Equals(MLobbyMap.sNowMapState, eMap.GuildBoss))
            Self.gameObject.transform.localPosition = new Vector3(0f, 100f, -900.882f);
        else
            Self.gameObject.transform.localPosition = new Vector3(0, 0, -900.882f);
    }

    //===========================================
    //設定說明方塊的內容
    //===========================================
    public void ShowBox(TInfoBoxData iData)
    {
        // For Lines boxes, SetSizeByLines later overwrites this position.
        SetBox();
        mTitle.text = iData.TitleText.ToHtmlColor("#000000");

        // Wrap width for ToNewline depends on the language code: EN 40, KR 32, TAI 70, and 28 for
        // any other.
        if (CSystem.cLanguage == "EN")
        {
            mContent.text = iData.ContentText.ToNewline(40);
        }
        else if (CSystem.cLanguage == "KR")
        {
            mContent.text = iData.ContentText.ToNewline(32);
        }
        else if (CSystem.cLanguage == "TAI")
        {
            mContent.text = iData.ContentText.ToNewline(70);
        }
        else
        {
            mContent.text = iData.ContentText.ToNewline(28);
        }

        mOkText.text = iData.OkText;
        mCancelText.text = iData.CancelText;
        mMiddleText.text = iData.MiddleText;

        mOkEvent = iData.OkEvent;
        mCancelEvent = iData.CancelEvent;
        mMiddleEvent = iData.MiddleEvent;

        // The box is shown at 1% scale and tweened up to full size over 0.2 seconds.
        gameObject.SetActive(true);
        transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        TweenScale.Begin(gameObject, 0.2f, Vector3.one);

        // SetBlack must run after mContent.text is set, because it wraps that text in a color tag.
        SetBlack(iData.IsBlack);
        SetTitle(iData.IsTitle);

        //是否置中
        if (iData.IsTextMiddle)
        {
            mContent.anchor = TextAnchor.MiddleCenter;
            mContent.alignment = TextAlignment.Center;

            //set position        
            if ((iData.BoxType & eBoxType.Lines) == eBoxType.Lines)
            {
                mContent.transform.localPosition = new Vector3(5.513098f, 0.1103322f, 68.98965f);
            }
            else if (mContent.text.GetBig5Len() > 160)
            {
                mContent.transform.localPosition = new Vector3(5.513098f, -22.94081f, 68.98965f);
            }
            else
            {
                mContent.transform.localPosition = new Vector3(5.513098f, 0.1103322f, 68.98965f);
            }
        }
        else
        {
            mContent.anchor = TextAnchor.UpperLeft;
            mContent.alignment = TextAlignment.Left;

            mContent.transform.localPosition = new Vector3(-140.9328f, 67.42941f, 68.98965f);
        }

        // For these languages the content is raised by 75 units, whichever alignment branch ran.
        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
        {
            mContent.transform.localPosition = new Vector3(mContent.transform.localPosition.x, mContent.transform.localPosition.y + 75.00f, 68.98965f);
        }

        //set type
        eBoxType tBoxType;
        // When the Lines bits are set, 16 is taken off the type so the switch below sees only the
        // button layout.
        if ((iData.BoxType & eBoxType.Lines) == eBoxType.Lines)
        {
            tBoxType = iData.BoxType - 16;
        }
        else
        {
            tBoxType = iData.BoxType;
        }

        // There is no default case: an unmatched type leaves the buttons as the previous show left
        // them.
        switch (tBoxType)
        {
            case eBoxType.NoBtn:
                NoBtn();
                break;
            case eBoxType.OnlyBtn:
                OnlyBtn();
                break;
            case eBoxType.TwoBtn:
                TwoBtn();
                break;
            case eBoxType.ThreeBtn:
                ThreeBtn();
                break;
        }

        if ((iData.BoxType & eBoxType.Lines) == eBoxType.Lines)
        {
            SetSizeByLines(iData);
        }
        else
        {
            SetBoxSize();
        }
    }

    void SetSizeByLines(TInfoBoxData iData)
    {
        // _iBox stays 0 for any language other than TW, so the frames get their base heights.
        int _iBox = 0;
        if (CSystem.cLanguage == "TW")
        {
            string[] _sTextSplit = iData.ContentText.Split(new string[]{"\n"}, StringSplitOptions.None);
            _iBox = _sTextSplit.Length;


            // Row count is one per segment plus one for each further 28 units of GetBig5Len. For
            // lengths 10, 28 and 60 that is 3 + 0 + 0 + 2 = 5. An empty segment has length 0,
            // takes the first branch and subtracts one.
            for (int i = 0; i < _sTextSplit.Length; i++)
            {
                int _iBig5Len = _sTextSplit[i].GetBig5Len();
                if (_iBig5Len % 28 == 0)
                {
                    _iBox += (_iBig5Len / 28) - 1;
                }
                else
                {
                    _iBox += _iBig5Len / 28;
                }
            }
        }

        // Each row adds 22 units. With 5 rows the inner frame is 160 tall, the wood frame 315, the
        // buttons sit at y -124, the content moves down 22, and the box is raised by 55.
        mMainObj.FindChild("InfoFrame_1_1").gameObject.LocalScale(new Vector3(369f, 50 + (_iBox * 22), 1f));
        mMainObj.FindChild("WoodFrame").gameObject.LocalScale(new Vector3(427.5338f, 205 + (_iBox * 22), 1));
        mCancelBtn.LocalPostion(new Vector3(mCancelBtn.transform.localPosition.x, -14 - (_iBox * 22), 38.42269f));
        mOkBtn.LocalPostion(new Vector3(mOkBtn.transform.localPosition.x, -14 - (_iBox * 22), 38.42269f));
        mMiddleBtn.LocalPostion(new Vector3(mMiddleBtn.transform.localPosition.x, -14 - (_iBox * 22), 38.42269f));
        mContent.transform.localPosition = new Vector3(mContent.transform.localPosition.x, mContent.transform.localPosition.y - ((_iBox - 3) * 11), mContent.transform.localPosition.z);

        // This replaces the position set by SetBox, depth included, whatever the scene.
        Self.gameObject.transform.localPosition = new Vector3(0, _iBox * 11, -900.882f);
    }

    void SetBoxSize()
    {
        // Tall layout when the text is longer than 160 or the language is EN or KR. TAI reaches it
        // only by length, yet its buttons still use the higher y values below.
        if (mContent.text.GetBig5Len() > 160 || CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
        {
            mMainObj.FindChild("InfoFrame_1_1").gameObject.LocalScale(new Vector3(369, 200.0696f, 1));
            mMainObj.FindChild("WoodFrame").gameObject.LocalScale(new Vector3(427.5338f, 383.9999f, 1f));
            if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
            {
                mCancelBtn.LocalPostion(new Vector3(mCancelBtn.transform.localPosition.x, -103.1943f, 38.42269f));
                mOkBtn.LocalPostion(new Vector3(mOkBtn.transform.localPosition.x, -103.1943f, 38.42269f));
                mMiddleBtn.LocalPostion(new Vector3(mMiddleBtn.transform.localPosition.x, -103.1943f, 38.42269f));
            }
            else
            {
                mCancelBtn.LocalPostion(new Vector3(mCancelBtn.transform.localPosition.x, -178.1943f, 38.42269f));
                mOkBtn.LocalPostion(new Vector3(mOkBtn.transform.localPosition.x, -178.1943f, 38.42269f));
                mMiddleBtn.LocalPostion(new Vector3(mMiddleBtn.transform.localPosition.x, -178.1943f, 38.42269f));
            }
        }
        else
        {
            mMainObj.FindChild("InfoFrame_1_1").gameObject.LocalScale(new Vector3(369, 125.0696f, 1));
            mMainObj.FindChild("WoodFrame").gameObject.LocalScale(new Vector3(427.5338f, 307.9999f, 1f));
            if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "TAI" || CSystem.cLanguage == "KR")
            {
                mCancelBtn.LocalPostion(new Vector3(mCancelBtn.transform.localPosition.x, -28.1943f, 38.42269f));
                mOkBtn.LocalPostion(new Vector3(mOkBtn.transform.localPosition.x, -28.1943f, 38.42269f));
                mMiddleBtn.LocalPostion(new Vector3(mMiddleBtn.transform.localPosition.x, -28.1943f, 38.42269f));
            }
            else
            {
                mCancelBtn.LocalPostion(new Vector3(mCancelBtn.transform.localPosition.x, -103.1943f, 38.42269f));
                mOkBtn.LocalPostion(new Vector3(mOkBtn.transform.localPosition.x, -103.1943f, 38.42269f));
                mMiddleBtn.LocalPostion(new Vector3(mMiddleBtn.transform.localPosition.x, -103.1943f, 38.42269f));
            }
        }
    }

    //===========================================
    //設定說明方塊的按鈕訊息
    //===========================================
    public void ShowMessage(string iContent, string iTitle = "", TOnEvent iOkEvent = null)
    {
        // A one-button message whose button labels are looked up by id; the OK callback is
        // optional.
        TInfoBoxData tData = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(100001), TUITextManager.Self.GetUIText(100002), iTitle, iContent, iOkEvent, null, true, true, true, string.Empty, null);
        ShowBox(tData);
    }
    public void ShowBox(string iContent, string iTitle, string iOkText, TOnEvent iOkEvent)
    {
        // Despite the shorter signature this is a two-button box, with the given OK label and
        // callback and a cancel that only closes.
        TInfoBoxData tData = new TInfoBoxData(eBoxType.TwoBtn, iOkText, TUITextManager.Self.GetUIText(100002), iTitle, iContent, iOkEvent, null, true, true, true, string.Empty, null);
        ShowBox(tData);
    }
    public void ShowBox(string iContent, string iTitle)
    {
        // No buttons and no callbacks; NoBtn restores the backdrop press, so releasing a press
        // anywhere closes it.
        TInfoBoxData tData = new TInfoBoxData(eBoxType.NoBtn, string.Empty, string.Empty, iTitle, iContent, null, null, false, false, false, string.Empty, null);
        ShowBox(tData);
    }

    void NoBtn()
    {
        mBoxEvent.onPress = OnPress;
        mOkBtn.gameObject.SetActive(false);
        mCancelBtn.gameObject.SetActive(false);
        mMiddleBtn.gameObject.SetActive(false);
    }
    void OnlyBtn()
    {
        mBoxEvent.onPress = null;
        mOkBtn.gameObject.SetActive(true);
        mCancelBtn.gameObject.SetActive(false);
        mMiddleBtn.gameObject.SetActive(false);
        // The lone OK button is moved to the center slot and given the wider 150 background.
        mOkBtn.transform.localPosition = new Vector3(7.40661f, -103.1943f, 38.42269f);
        mOkBtn.FindChild("Background").localScale = new Vector3(150f, 80f, 1f);
    }
    void TwoBtn()
    {
        mBoxEvent.onPress = null;
        mOkBtn.gameObject.SetActive(true);
        mCancelBtn.gameObject.SetActive(true);
        mMiddleBtn.gameObject.SetActive(false);
        mCancelBtn.transform.localPosition = new Vector3(-91.22567f, -103.1943f, 38.42269f);
        mOkBtn.transform.localPosition = new Vector3(91.96891f, -103.1943f, 38.42269f);

        mOkBtn.FindChild("Background").localScale = new Vector3(150f, 80f, 1f);
        mCancelBtn.FindChild("Background").localScale = new Vector3(150f, 80f, 1f);
         
    }
    /// <summary>
    /// With three buttons, the side buttons move out to x ±125 and shrink to 135 wide to leave room
    /// for the middle one.
    /// </summary>
    void ThreeBtn()
    {
        mBoxEvent.onPress = null;
        mOkBtn.gameObject.SetActive(true);
        mCancelBtn.gameObject.SetActive(true);
        mMiddleBtn.gameObject.SetActive(true);
        mCancelBtn.transform.localPosition = new Vector3(-125, -103.1943f, 38.42269f);
        mOkBtn.transform.localPosition = new Vector3(125, -103.1943f, 38.42269f);

        mOkBtn.FindChild("Background").localScale = new Vector3(135f, 80f, 1f);
        mCancelBtn.FindChild("Background").localScale = new Vector3(135f, 80f, 1f);
    }

    /// <summary>
    /// The close tween starts before the callback runs, so the callback runs while the box is still
    /// active and shrinking.
    /// </summary>
    void OkEvent()
    {
        EventEnd();
        if (mOkEvent != null)
        {
            mOkEvent();
        }
    }
    void CancelEvent()
    {
        EventEnd();
        if (mCancelEvent != null)
        {
            mCancelEvent();
        }
    }

    void MiddleEvent()
    {
        EventEnd();
        if (mMiddleEvent != null)
        {
            mMiddleEvent();
        }
    }
    void EventEnd()
    {
        CloseInfoBox();
    }

    public void CloseInfoBox()
    {
        // Does nothing when the box is already hidden, so repeated clicks do not restart the close
        // tween.
        if (!gameObject.activeSelf) return;
        TweenScale.Begin(gameObject, 0.2f, new Vector3(0.01f, 0.01f, 1f));
        // TweenScale.Begin leaves the tween component on this object, and it is told to call
        // CloseEvent by name when the shrink ends.
        TweenScale _oTweenScale = GetComponent<TweenScale>();
        _oTweenScale.callWhenFinished = "CloseEvent";
        _oTweenScale.eventReceiver = gameObject;
    }

    public void CloseEvent()
    {
        // Called by the tween when it finishes; it only hides the box and does not touch texts or
        // callbacks.
        gameObject.SetActive(false);
    }

    void SetTitle(bool iVisible)
    {
        mTitle.gameObject.SetActive(iVisible);
    }

    /// <summary>
    /// White text is used when the dark panel is shown and black text when it is hidden.
    /// </summary>
    void SetBlack(bool iVisible)
    {
        mBlack.gameObject.SetActive(iVisible);
        if (iVisible)
        {
            mContent.text = mContent.text.ToHtmlColor("#FFFFFF");
        }
        else
        {
            mContent.text = mContent.text.ToHtmlColor("#000000");
        }
    }
}
