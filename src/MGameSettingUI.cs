/*
 * Builds and drives a settings panel with four on/off rows and a confirm button, reusing the
 * prefab's rows and cloning its BGM row into a fourth Team row. Init must run once before Show: it
 * converts each row's buttons from UIButtonColor to UIButton, sets their labels, and wires every
 * click to a handler on this object by method name. Show loads the current flags from
 * TGameSettingManager into each row and into the working record aTempSetting, and the row handlers
 * change only aTempSetting and the buttons. ComfirmChange pushes the working values into the
 * manager, saves them, returns to the collection menu and then reports the other-player flag.
 */
using UnityEngine;

//======================================================
//MGameSettingUI
//======================================================
public class MGameSettingUI : MBaseUI
{
    private TextMesh mText_Title;
    //----------------
    private TextMesh mText_OtherPlayer;
    /// <summary>
    /// Each On/Off pair works as a two-way switch: the SetBtn_* methods keep exactly one of the two
    /// buttons enabled.
    /// </summary>
    private UIButtonMessage mBtn_OtherPlayerOn;
    private UIButtonMessage mBtn_OtherPlayerOff;
    //----------------
    private TextMesh mText_PVP;
    private UIButtonMessage mBtn_PVPOn;
    private UIButtonMessage mBtn_PVPOff;
    //----------------
    private TextMesh mText_ShowMovie;
    private UIButtonMessage mBtn_ShowMovieOn;
    private UIButtonMessage mBtn_ShowMovieOff;
    //----------------
    private TextMesh mText_ShowTeamMember;
    private UIButtonMessage mBtn_ShowTeamMemberOn;
    private UIButtonMessage mBtn_ShowTeamMemberOff;
    //----------------
    private TextMesh mText_Comfirm;
    private UIButtonMessage mBtn_Comfirm;

    /// <summary>
    /// Working values edited by the click handlers; RefreshUI fills it on every Show and
    /// ComfirmChange reads it back. The plain back path, GameSettingToCollectionMenu alone, calls
    /// no manager setter.
    /// </summary>
    private sGameSetting aTempSetting;

    //----------------
    //Functions:
    //================
    public void Init()
    {
        // Fixed layout values for the prefab: Skill sits at y -314, the Team row built below goes
        // at y -394, and BackBtn lower at -506; the two frames are resized to these positions.
        this.LocalPostion(this.FindChild("Frame/Skill").gameObject, new Vector3(27.62056f, -314f, 156.3515f));
        this.LocalPostion(this.FindChild("Frame/BackBtn").gameObject, new Vector3(213.7886f, -506f, 156.3515f));
        this.LocalScale(this.GetComponent<UISlicedSprite>("Frame/InfoFrame").gameObject, new Vector3(502.1766f, 350.0f, 1.0f));
        this.LocalScale(this.GetComponent<UISlicedSprite>("Frame/WoodFrame").gameObject, new Vector3(556.2f, 535.0f, 1.0f));

        var lButtonOffsetSprite = this.GetComponent<UIButtonOffset>("Frame/BackBtn");
        // Turns off UIButtonOffset on the back button, so its position stays as set above.
        lButtonOffsetSprite.enabled = false;

        //team
        GameObject lTeamObj = GBuild.BuildGameObject(this.FindChild("Frame/BGM").gameObject);
        // The BGM clone becomes the Team row; its name and its parent matter because every
        // Frame/Team/... path below resolves through them. It is taken before BGM's buttons are
        // converted, so the copy comes from unconverted buttons, and the Team buttons'
        // UIButtonColor is read later.
        lTeamObj.transform.parent = this.FindChild("Frame");
        lTeamObj.name = "Team";
        this.LocalPostion(lTeamObj, new Vector3(27.62033f, -394.0f, 156.3517f));
        // Scale is reset to one after the new row is reparented under Frame.
        this.LocalScale(lTeamObj, Vector3.one);

        //----------------

        //Player ON & OFF button
        mBtn_OtherPlayerOn = this.AddComponent<UIButtonMessage>("Frame/BGM/OnBtn");
        // Every row button gets the same conversion: a UIButtonMessage for the click, then a
        // UIButton that takes tweenTarget, pressed colour and duration from the existing
        // UIButtonColor, with hover and default grey and disabled white. White therefore marks the
        // disabled button, which SetBtn_* uses for the option currently chosen.
        UIButton lUiButton = this.AddComponent<UIButton>(mBtn_OtherPlayerOn);

        UIButtonColor lButtonColor = mBtn_OtherPlayerOn.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        // The old UIButtonColor is removed once its values are copied, so the UIButton alone tints
        // the tween target.
        GameObject.Destroy(lButtonColor);

        // Same conversion as the On button of this row.
        mBtn_OtherPlayerOff = this.AddComponent<UIButtonMessage>("Frame/BGM/OffBtn");
        lUiButton = this.AddComponent<UIButton>(mBtn_OtherPlayerOff);

        lButtonColor = mBtn_OtherPlayerOff.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        GameObject.Destroy(lButtonColor);


        // The Sort row holds the PVP switch, so its buttons feed PVPOnEvent and PVPOffEvent.
        mBtn_PVPOn = this.AddComponent<UIButtonMessage>("Frame/Sort/OnBtn");
        lUiButton = this.AddComponent<UIButton>(mBtn_PVPOn);

        lButtonColor = mBtn_PVPOn.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        GameObject.Destroy(lButtonColor);

        mBtn_PVPOff = this.AddComponent<UIButtonMessage>("Frame/Sort/OffBtn");
        lUiButton = this.AddComponent<UIButton>(mBtn_PVPOff);

        lButtonColor = mBtn_PVPOff.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        GameObject.Destroy(lButtonColor);

        //----------------
        mBtn_ShowMovieOn = this.AddComponent<UIButtonMessage>("Frame/Skill/OnBtn");
        // The Skill row holds the movie switch.
        lUiButton = this.AddComponent<UIButton>(mBtn_ShowMovieOn);

        lButtonColor = mBtn_ShowMovieOn.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        GameObject.Destroy(lButtonColor);

        mBtn_ShowMovieOff = this.AddComponent<UIButtonMessage>("Frame/Skill/OffBtn");
        lUiButton = this.AddComponent<UIButton>(mBtn_ShowMovieOff);

        lButtonColor = mBtn_ShowMovieOff.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        GameObject.Destroy(lButtonColor);



        //----------------
        mBtn_ShowTeamMemberOn = this.AddComponent<UIButtonMessage>("Frame/Team/OnBtn");
        // The Team row, the clone made above, holds the team-member switch; its buttons are
        // converted on their own, in the same way as BGM's.
        lUiButton = this.AddComponent<UIButton>(mBtn_ShowTeamMemberOn);

        lButtonColor = mBtn_ShowTeamMemberOn.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        GameObject.Destroy(lButtonColor);

        mBtn_ShowTeamMemberOff = this.AddComponent<UIButtonMessage>("Frame/Team/OffBtn");
        lUiButton = this.AddComponent<UIButton>(mBtn_ShowTeamMemberOff);

        lButtonColor = mBtn_ShowTeamMemberOff.GetComponent<UIButtonColor>();
        lUiButton.tweenTarget = lButtonColor.tweenTarget;
        lUiButton.hover = Color.grey;
        lUiButton.pressed = lButtonColor.pressed;
        lUiButton.duration = lButtonColor.duration;
        lUiButton.disabledColor = Color.white;
        lUiButton.defaultColor = Color.grey;
        GameObject.Destroy(lButtonColor);
        //----------------

        mBtn_Comfirm = this.AddComponent<UIButtonMessage>("Frame/BackBtn");

        // Each row label is registered with TDynamicTextManager, given its text by id, and moved
        // to the same local offset, so all four rows line up.
        mText_OtherPlayer = this.GetComponent<TextMesh>("Frame/BGM/Word");
        TDynamicTextManager.Self.AddFont(mText_OtherPlayer);
        mText_OtherPlayer.text = TUITextManager.Self.GetUIText(200465);
        this.LocalPostion(mText_OtherPlayer.gameObject, new Vector3(-45f, 1f, -156.3764f));
        
        mText_PVP = this.GetComponent<TextMesh>("Frame/Sort/Word");
        TDynamicTextManager.Self.AddFont(mText_PVP);
        mText_PVP.text = TUITextManager.Self.GetUIText(200478);
        this.LocalPostion(mText_PVP.gameObject, new Vector3(-45f, 1f, -156.3764f));

        mText_ShowMovie = this.GetComponent<TextMesh>("Frame/Skill/Word");
        TDynamicTextManager.Self.AddFont(mText_ShowMovie);
        mText_ShowMovie.text = TUITextManager.Self.GetUIText(200490);
        this.LocalPostion(mText_ShowMovie.gameObject, new Vector3(-45f, 1f, -156.3764f));

        mText_ShowTeamMember = this.GetComponent<TextMesh>("Frame/Team/Word");
        TDynamicTextManager.Self.AddFont(mText_ShowTeamMember);
        mText_ShowTeamMember.text = TUITextManager.Self.GetUIText(200522);
        this.LocalPostion(mText_ShowTeamMember.gameObject, new Vector3(-45f, 1f, -156.3764f));


        mText_Comfirm = this.GetComponent<TextMesh>("Frame/BackBtn/Word");
        TDynamicTextManager.Self.AddFont(mText_Comfirm);
        mText_Comfirm.text = TUITextManager.Self.GetUIText(10247);

        mText_Title = this.GetComponent<TextMesh>("Frame/Word_Title");
        TDynamicTextManager.Self.AddFont(mText_Title);
        // The title text is wrapped in a black colour tag.
        mText_Title.text = TUITextManager.Self.GetUIText(10298).ToHtmlColor("#000000");

        // All eight switch buttons fire on click and send to this object; functionName is invoked
        // by name on the target, so each string must match a public method below exactly, and
        // renaming a handler needs the string changed too.
        mBtn_OtherPlayerOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_OtherPlayerOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_PVPOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_PVPOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_ShowMovieOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_ShowMovieOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_ShowTeamMemberOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_ShowTeamMemberOff.trigger = UIButtonMessage.Trigger.OnClick;

        //--------------------
        mBtn_OtherPlayerOn.target = this.gameObject;
        mBtn_OtherPlayerOff.target = this.gameObject;

        mBtn_PVPOn.target = this.gameObject;
        mBtn_PVPOff.target = this.gameObject;

        mBtn_ShowMovieOn.target = this.gameObject;
        mBtn_ShowMovieOff.target = this.gameObject;

        mBtn_ShowTeamMemberOn.target = this.gameObject;
        mBtn_ShowTeamMemberOff.target = this.gameObject;
        //----------------

        mBtn_OtherPlayerOn.functionName = "OtherPlayerOnEvent";
        mBtn_OtherPlayerOff.functionName = "OtherPlayerOffEvent";

        mBtn_PVPOn.functionName = "PVPOnEvent";
        mBtn_PVPOff.functionName = "PVPOffEvent";

        mBtn_ShowMovieOn.functionName = "ShowMovieOnEvent";
        mBtn_ShowMovieOff.functionName = "ShowMovieOffEvent";

        mBtn_ShowTeamMemberOn.functionName = "ShowTeamMemberOnEvent";
        mBtn_ShowTeamMemberOff.functionName = "ShowTeamMemberOffEvent";

        // The confirm button is the BackBtn object, whose label uses the same text id as the back
        // button set in ToGameSetting.
        mBtn_Comfirm.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_Comfirm.target = this.gameObject;
        mBtn_Comfirm.functionName = "ComfirmChange";


        //-------------
        //OtherPlayer "ON" "OFF"
        TextMesh lBgmONText = this.GetComponent<TextMesh>("Frame/BGM/OnBtn/Word");
        // Every On label uses text id 200425 and every Off label 200426, whatever the row.
        TDynamicTextManager.Self.AddFont(lBgmONText);
        lBgmONText.text = TUITextManager.Self.GetUIText(200425);

        TextMesh lBgmOFFText = this.GetComponent<TextMesh>("Frame/BGM/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(lBgmOFFText);
        lBgmOFFText.text = TUITextManager.Self.GetUIText(200426);

        //PVP "ON" "OFF"
        TextMesh lPVPONText = this.GetComponent<TextMesh>("Frame/Sort/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(lPVPONText);
        lPVPONText.text = TUITextManager.Self.GetUIText(200425);

        TextMesh lPVPOFFText = this.GetComponent<TextMesh>("Frame/Sort/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(lPVPOFFText);
        lPVPOFFText.text = TUITextManager.Self.GetUIText(200426);

        //Movie "ON" "OFF"
        TextMesh lMovieONText = this.GetComponent<TextMesh>("Frame/Skill/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(lMovieONText);
        lMovieONText.text = TUITextManager.Self.GetUIText(200425);

        TextMesh lMovieOFFText = this.GetComponent<TextMesh>("Frame/Skill/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(lMovieOFFText);
        lMovieOFFText.text = TUITextManager.Self.GetUIText(200426);

        //Team "ON" "OFF"
        TextMesh lTeammemberONText = this.GetComponent<TextMesh>("Frame/Team/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(lTeammemberONText);
        lTeammemberONText.text = TUITextManager.Self.GetUIText(200425);

        TextMesh lTeammemberOFFText = this.GetComponent<TextMesh>("Frame/Team/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(lTeammemberOFFText);
        lTeammemberOFFText.text = TUITextManager.Self.GetUIText(200426);
    }

    /// <summary>
    /// Destroys the whole panel object; TGameSettingManager.Free calls it last, after the atlas and
    /// the bundle are released.
    /// </summary>
    public void Free()
    {
        Object.Destroy(gameObject);
    }

    /// <summary>
    /// Activates first, then RefreshUI sets the switches from stored values, then the panel moves
    /// to mOrinPos and plays its entry animation; mOrinPos is set by TGameSettingManager when the
    /// panel is built.
    /// </summary>
    public override void Show()
    {
        gameObject.SetActive(true);
        RefreshUI();
        this.LocalPostion(mOrinPos);
        animation.Play();
    }

    /// <summary>
    /// Moves the panel to HidePos and deactivates it; unlike Show it reads and writes no settings.
    /// </summary>
    public override void UnShow()
    {
        this.LocalPostion(HidePos);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Entry point: registers this panel as the current UI, shows it, and points the main back
    /// button at GameSettingToCollectionMenu on this object by name.
    /// </summary>
    public void ToGameSetting()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();

        TMainUIManger.Self.BackBtn("GameSettingToCollectionMenu", this.gameObject, TUITextManager.Self.GetUIText(10247));
    }

    /// <summary>
    /// Leaving path shared by the back button and ComfirmChange: the collection menu is activated
    /// before this panel hides, then RetrunBack gets the menu object and its ToCollectionMenu
    /// method name.
    /// </summary>
    public void GameSettingToCollectionMenu()
    {
        TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TCollectionMenuMgr.Self.mUI.gameObject, "ToCollectionMenu");
    }

    //private ----------------

    private void RefreshUI()
    {
        // Paints each switch from the manager's stored flags, then takes aTempSetting from
        // GetSettings, so the working values start equal to what the buttons show.
        SetBtn_OtherPlayer(TGameSettingManager.Self.isOtherPlayer());
        SetBtn_ViewPVP(TGameSettingManager.Self.isViewPVP());
        SetBtn_ShowMovie(TGameSettingManager.Self.isShowMovie());
        SetBtn_ShowTeamMember(TGameSettingManager.Self.isShowTeamMember());

        aTempSetting = TGameSettingManager.Self.GetSettings();
    }
    /// <summary>
    /// The current choice is shown by disabling its button: for true, On is disabled and white
    /// while Off is enabled and grey, so only the opposite choice can be clicked; false is the
    /// mirror. UpdateColor is called with each button's new enabled state so its tint matches.
    /// </summary>
    private void SetBtn_OtherPlayer(bool iBool)
    {
        if (iBool)
        {
            UIButton lBtnON = mBtn_OtherPlayerOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = false;
            lBtnON.UpdateColor(false, true);

            UIButton lBtnOff = mBtn_OtherPlayerOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = true;
            lBtnOff.UpdateColor(true, true);
        }
        else
        {
            UIButton lBtnON = mBtn_OtherPlayerOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = true;
            lBtnON.UpdateColor(true, true);

            UIButton lBtnOff = mBtn_OtherPlayerOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = false;
            lBtnOff.UpdateColor(false, true);
        }
    }
    /// <summary>
    /// Same switch logic as SetBtn_OtherPlayer, for the Sort row's PVP buttons.
    /// </summary>
    private void SetBtn_ViewPVP(bool iBool)
    {
        if (iBool)
        {
            UIButton lBtnON = mBtn_PVPOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = false;
            lBtnON.UpdateColor(false, true);

            UIButton lBtnOff = mBtn_PVPOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = true;
            lBtnOff.UpdateColor(true, true);
        }
        else
        {
            UIButton lBtnON = mBtn_PVPOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = true;
            lBtnON.UpdateColor(true, true);

            UIButton lBtnOff = mBtn_PVPOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = false;
            lBtnOff.UpdateColor(false, true);
        }
    }
    /// <summary>
    /// Same switch logic as SetBtn_OtherPlayer, for the Skill row's movie buttons.
    /// </summary>
    private void SetBtn_ShowMovie(bool iBool)
    {
        if (iBool)
        {
            UIButton lBtnON = mBtn_ShowMovieOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = false;
            lBtnON.UpdateColor(false, true);

            UIButton lBtnOff = mBtn_ShowMovieOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = true;
            lBtnOff.UpdateColor(true, true);
        }
        else
        {
            UIButton lBtnON = mBtn_ShowMovieOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = true;
            lBtnON.UpdateColor(true, true);

            UIButton lBtnOff = mBtn_ShowMovieOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = false;
            lBtnOff.UpdateColor(false, true);
        }
    }
    /// <summary>
    /// Same switch logic as SetBtn_OtherPlayer, for the Team row's buttons.
    /// </summary>
    private void SetBtn_ShowTeamMember(bool iBool)
    {
        if (iBool)
        {
            UIButton lBtnON = mBtn_ShowTeamMemberOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = false;
            lBtnON.UpdateColor(false, true);

            UIButton lBtnOff = mBtn_ShowTeamMemberOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = true;
            lBtnOff.UpdateColor(true, true);
        }
        else
        {
            UIButton lBtnON = mBtn_ShowTeamMemberOn.GetComponent<UIButton>();
            lBtnON.disabledColor = Color.white;
            lBtnON.defaultColor = Color.grey;
            lBtnON.isEnabled = true;
            lBtnON.UpdateColor(true, true);

            UIButton lBtnOff = mBtn_ShowTeamMemberOff.GetComponent<UIButton>();
            lBtnOff.disabledColor = Color.white;
            lBtnOff.defaultColor = Color.grey;
            lBtnOff.isEnabled = false;
            lBtnOff.UpdateColor(false, true);
        }
    }

    //public ----------------

    public void OtherPlayerOnEvent()
    {
        // Click handlers change only aTempSetting and the two buttons of their row; nothing
        // reaches TGameSettingManager until ComfirmChange.
        aTempSetting.bViewOtherPlayer = true;
        SetBtn_OtherPlayer(true);
    }
    public void OtherPlayerOffEvent()
    {
        aTempSetting.bViewOtherPlayer = false;
        SetBtn_OtherPlayer(false);
    }

    public void PVPOnEvent()
    {
        // Sets the bViewPVPFight working flag, shown on the Sort row.
        aTempSetting.bViewPVPFight = true;
        SetBtn_ViewPVP(true);
    }
    public void PVPOffEvent()
    {
        aTempSetting.bViewPVPFight = false;
        SetBtn_ViewPVP(false);
    }

    public void ShowMovieOnEvent()
    {
        // Sets the bShowMovie working flag, shown on the Skill row.
        aTempSetting.bShowMovie = true;
        SetBtn_ShowMovie(true);
    }
    public void ShowMovieOffEvent()
    {
        aTempSetting.bShowMovie = false;
        SetBtn_ShowMovie(false);
    }

    public void ShowTeamMemberOnEvent()
    {
        // Sets the bShowTeamMember working flag, shown on the cloned Team row.
        aTempSetting.bShowTeamMember = true;
        SetBtn_ShowTeamMember(true);
    }
    public void ShowTeamMemberOffEvent()
    {
        aTempSetting.bShowTeamMember = false;
        SetBtn_ShowTeamMember(false);
    }

    /// <summary>
    /// Copies all four working flags into the manager through its setters, saves them to
    /// GameSet.xml, returns to the collection menu, and sends the other-player setting last.
    /// </summary>
    public void ComfirmChange()
    {
        TGameSettingManager.Self.SetOtherPlayer(aTempSetting.bViewOtherPlayer);
        TGameSettingManager.Self.SetViewPVP(aTempSetting.bViewPVPFight);
        TGameSettingManager.Self.SetShowMovie(aTempSetting.bShowMovie);
        TGameSettingManager.Self.SetShowTeamMember(aTempSetting.bShowTeamMember);

        TGameSettingManager.Self.SaveSetting();
        GameSettingToCollectionMenu();

        // This must follow SetOtherPlayer, because it reads the manager's stored bViewOtherPlayer
        // rather than aTempSetting.
        TGameSettingManager.Self.SendOtherPlayerMsg();
    }
}
