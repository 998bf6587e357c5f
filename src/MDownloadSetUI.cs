/*
 * Builds and runs a settings panel where the player switches five downloadable content packs on or
 * off, then confirms or backs out. Init runs once to lay out the panel, clone two extra rows,
 * convert every on/off button to a UIButton and route each click by name to a public handler on
 * this object. Show calls RefreshUI, which sets the buttons from TDownloadSettingManager and keeps
 * the returned settings object in aTempSetting. The handlers edit only aTempSetting and repaint
 * their row. ComfirmChange copies its fields back through the manager's setters, saves, and
 * returns to the collection menu.
 */
using UnityEngine;

public class MDownloadSetUI : MBaseUI {

    private TextMesh mText_Title;

    private TextMesh mText_SoldierPack;

    /// <summary>
    /// Each pack has an On and an Off button; after any SetBtn_ call exactly one of the pair is
    /// enabled, and the enabled one is the choice that would change the state.
    /// </summary>
    private UIButtonMessage mBtn_SoldierPackOn;

    private UIButtonMessage mBtn_SoldierPackOff;

    private TextMesh mText_ActionPack;

    private UIButtonMessage mBtn_ActionPackOn;

    private UIButtonMessage mBtn_ActionPackOff;

    private TextMesh mText_ScenePack;

    private UIButtonMessage mBtn_ScenePackOn;

    private UIButtonMessage mBtn_ScenePackOff;

    private TextMesh mText_SoundPack;

    private UIButtonMessage mBtn_SoundPackOn;

    private UIButtonMessage mBtn_SoundPackOff;

    private TextMesh mText_VedioPack;

    private UIButtonMessage mBtn_VedioPackOn;

    private UIButtonMessage mBtn_VedioPackOff;

    private TextMesh mText_Comfirm;

    private UIButtonMessage mBtn_Comfirm;

    /// <summary>
    /// Settings object returned by TDownloadSettingManager.GetSettings on each Show; every click
    /// handler reads FinalIsOpen from it and writes its pack flag into it, and ComfirmChange reads
    /// it back, so it must be set by RefreshUI before any handler runs.
    /// </summary>
    private TUpdataVer aTempSetting;

    /// <summary>
    /// Expects the prefab built by TDownloadSettingManager.SettingFinishData, whose child paths
    /// under "Frame" are looked up here by name; a renamed node makes the matching lookup fail.
    /// Calling it twice would clone the rows again and add a second UIButtonMessage and UIButton to
    /// each button.
    /// </summary>
    public void Init()
    {
        // Moves the Skill row and the back button and resizes both frames so the panel has room
        // for the two rows added below.
        this.FindChild("Frame/Skill").gameObject.LocalPostion(new Vector3(27.62056f, -314f, 156.3515f));
        this.FindChild("Frame/BackBtn").gameObject.LocalPostion(new Vector3(213.7886f, -565.7255f, 156.3515f));
        this.GetComponent<UISlicedSprite>("Frame/InfoFrame").gameObject.LocalScale(new Vector3(502.1766f, 420f, 1f));
        this.GetComponent<UISlicedSprite>("Frame/WoodFrame").gameObject.LocalScale(new Vector3(556.2f, 580f, 1f));
        this.GetComponent<UIButtonOffset>("Frame/BackBtn").enabled = false;

        //复制节点  
        GameObject aBuild = GBuild.BuildGameObject(this.FindChild("Frame/BGM").gameObject);
        aBuild.transform.parent = this.FindChild("Frame");
        aBuild.name = "SoundPack";
        aBuild.LocalPostion(new Vector3(27.62033f, -394f, 156.3517f));
        aBuild.LocalScale(Vector3.one);

        aBuild = GBuild.BuildGameObject(this.FindChild("Frame/BGM").gameObject);
        aBuild.transform.parent = this.FindChild("Frame");
        aBuild.name = "VedioPack";
        aBuild.LocalPostion(new Vector3(27.62033f, -474f, 156.3517f));
        aBuild.LocalScale(Vector3.one);

        // The five rows map to pack names by node path: BGM is the soldier pack, Sort the action
        // pack, Skill the scene pack, and the two copies the sound and video packs. Each of the
        // ten buttons goes through the same steps: add a UIButtonMessage, add a UIButton, copy the
        // tween target, pressed color and duration from the existing UIButtonColor, then set hover
        // and default to grey and disabled to white.
        mBtn_SoldierPackOn = this.AddComponent<UIButtonMessage>("Frame/BGM/OnBtn");
        UIButtonColor aButtonColor;
        UIButton aButton = mBtn_SoldierPackOn.AddComponent<UIButton>();
        aButtonColor = mBtn_SoldierPackOn.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        // Removing the old UIButtonColor leaves the UIButton as the only component setting the
        // button's color; SetBtn_ methods later look the UIButton up with GetComponent, so that
        // component must exist on every On and Off button.
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_SoldierPackOff = this.AddComponent<UIButtonMessage>("Frame/BGM/OffBtn");
        aButton = mBtn_SoldierPackOff.AddComponent<UIButton>();
        aButtonColor = mBtn_SoldierPackOff.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_ActionPackOn = this.AddComponent<UIButtonMessage>("Frame/Sort/OnBtn");
        aButton = mBtn_ActionPackOn.AddComponent<UIButton>();
        aButtonColor = mBtn_ActionPackOn.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_ActionPackOff = this.AddComponent<UIButtonMessage>("Frame/Sort/OffBtn");
        aButton = mBtn_ActionPackOff.AddComponent<UIButton>();
        aButtonColor = mBtn_ActionPackOff.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_ScenePackOn = this.AddComponent<UIButtonMessage>("Frame/Skill/OnBtn");
        aButton = mBtn_ScenePackOn.AddComponent<UIButton>();
        aButtonColor = mBtn_ScenePackOn.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_ScenePackOff = this.AddComponent<UIButtonMessage>("Frame/Skill/OffBtn");
        aButton = mBtn_ScenePackOff.AddComponent<UIButton>();
        aButtonColor = mBtn_ScenePackOff.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_SoundPackOn = this.AddComponent<UIButtonMessage>("Frame/SoundPack/OnBtn");
        aButton = mBtn_SoundPackOn.AddComponent<UIButton>();
        aButtonColor = mBtn_SoundPackOn.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_SoundPackOff = this.AddComponent<UIButtonMessage>("Frame/SoundPack/OffBtn");
        aButton = mBtn_SoundPackOff.AddComponent<UIButton>();
        aButtonColor = mBtn_SoundPackOff.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_VedioPackOn = this.AddComponent<UIButtonMessage>("Frame/VedioPack/OnBtn");
        aButton = mBtn_VedioPackOn.AddComponent<UIButton>();
        aButtonColor = mBtn_VedioPackOn.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        mBtn_VedioPackOff = this.AddComponent<UIButtonMessage>("Frame/VedioPack/OffBtn");
        aButton = mBtn_VedioPackOff.AddComponent<UIButton>();
        aButtonColor = mBtn_VedioPackOff.GetComponent<UIButtonColor>();
        aButton.tweenTarget = aButtonColor.tweenTarget;
        aButton.hover = Color.grey;
        aButton.pressed = aButtonColor.pressed;
        aButton.duration = aButtonColor.duration;
        aButton.disabledColor = Color.white;
        aButton.defaultColor = Color.grey;
        UnityEngine.Object.Destroy(aButtonColor);

        // The confirm button only gets a UIButtonMessage and no UIButton, so the enable and color
        // logic in the SetBtn_ methods never touches it.
        mBtn_Comfirm = this.AddComponent<UIButtonMessage>("Frame/BackBtn");

        //文本
        mText_SoldierPack = this.GetComponent<TextMesh>("Frame/BGM/Word");
        TDynamicTextManager.Self.AddFont(mText_SoldierPack);
        mText_SoldierPack.text = TUITextManager.Self.GetUIText(200632);
        mText_SoldierPack.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));

        mText_ActionPack = this.GetComponent<TextMesh>("Frame/Sort/Word");
        TDynamicTextManager.Self.AddFont(mText_ActionPack);
        mText_ActionPack.text = TUITextManager.Self.GetUIText(200633);
        mText_ActionPack.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));

        mText_ScenePack = this.GetComponent<TextMesh>("Frame/Skill/Word");
        TDynamicTextManager.Self.AddFont(mText_ScenePack);
        mText_ScenePack.text = TUITextManager.Self.GetUIText(200634);
        mText_ScenePack.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));

        mText_SoundPack = this.GetComponent<TextMesh>("Frame/SoundPack/Word");
        TDynamicTextManager.Self.AddFont(mText_SoundPack);
        mText_SoundPack.text = TUITextManager.Self.GetUIText(200635);
        mText_SoundPack.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));

        mText_VedioPack = this.GetComponent<TextMesh>("Frame/VedioPack/Word");
        TDynamicTextManager.Self.AddFont(mText_VedioPack);
        mText_VedioPack.text = TUITextManager.Self.GetUIText(200636);
        mText_VedioPack.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));

        mText_Comfirm = this.GetComponent<TextMesh>("Frame/BackBtn/Word");
        TDynamicTextManager.Self.AddFont(mText_Comfirm);
        mText_Comfirm.text = TUITextManager.Self.GetUIText(10247);

        //主标题
        mText_Title = this.GetComponent<TextMesh>("Frame/Word_Title");
        TDynamicTextManager.Self.AddFont(mText_Title);
        // The title text is wrapped by ToHtmlColor with black before it is assigned, so the title
        // is set in that color, unlike the other labels.
        mText_Title.text = TUITextManager.Self.GetUIText(200639).ToHtmlColor("#000000");

        // All ten pack buttons fire on click and send to this panel's own GameObject.
        mBtn_SoldierPackOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_SoldierPackOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_ActionPackOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_ActionPackOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_ScenePackOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_ScenePackOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_SoundPackOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_SoundPackOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_VedioPackOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_VedioPackOff.trigger = UIButtonMessage.Trigger.OnClick;

        mBtn_SoldierPackOn.target = gameObject;
        mBtn_SoldierPackOff.target = gameObject;

        mBtn_ActionPackOn.target = gameObject;
        mBtn_ActionPackOff.target = gameObject;

        mBtn_ScenePackOn.target = gameObject;
        mBtn_ScenePackOff.target = gameObject;

        mBtn_SoundPackOn.target = gameObject;
        mBtn_SoundPackOff.target = gameObject;

        mBtn_VedioPackOn.target = gameObject;
        mBtn_VedioPackOff.target = gameObject;

        // UIButtonMessage calls these by string name on the target, so each string must match a
        // public method below exactly; renaming a handler without updating its string makes that
        // button do nothing, with no compile error.
        mBtn_SoldierPackOn.functionName = "SoldierOnEvent";
        mBtn_SoldierPackOff.functionName = "SoldierOffEvent";

        mBtn_ActionPackOn.functionName = "ActionOnEvent";
        mBtn_ActionPackOff.functionName = "ActionOffEvent";

        mBtn_ScenePackOn.functionName = "SceneOnEvent";
        mBtn_ScenePackOff.functionName = "SceneOffEvent";

        mBtn_SoundPackOn.functionName = "SoundOnEvent";
        mBtn_SoundPackOff.functionName = "SoundOffEvent";

        mBtn_VedioPackOn.functionName = "VedioOnEvent";
        mBtn_VedioPackOff.functionName = "VedioOffEvent";

        mBtn_Comfirm.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_Comfirm.target = gameObject;
        mBtn_Comfirm.functionName = "ComfirmChange";

        // Every row's On and Off captions reuse the same two text IDs, 200637 for On and 200638
        // for Off; only the row labels differ.
        TextMesh aWord = this.GetComponent<TextMesh>("Frame/BGM/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200637);
        aWord = this.GetComponent<TextMesh>("Frame/BGM/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200638);

        aWord = this.GetComponent<TextMesh>("Frame/Sort/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200637);
        aWord = this.GetComponent<TextMesh>("Frame/Sort/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200638);

        aWord = this.GetComponent<TextMesh>("Frame/Skill/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200637);
        aWord = this.GetComponent<TextMesh>("Frame/Skill/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200638);

        aWord = this.GetComponent<TextMesh>("Frame/SoundPack/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200637);
        aWord = this.GetComponent<TextMesh>("Frame/SoundPack/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200638);

        aWord = this.GetComponent<TextMesh>("Frame/VedioPack/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200637);
        aWord = this.GetComponent<TextMesh>("Frame/VedioPack/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aWord);
        aWord.text = TUITextManager.Self.GetUIText(200638);
    }

    /// <summary>
    /// Destroys the whole panel GameObject; TDownloadSettingManager.Free calls it last, after the
    /// atlas and bundle are released.
    /// </summary>
    public void Free()
    {
        UnityEngine.Object.Destroy(gameObject);
    }

    /// <summary>
    /// Activates the object before RefreshUI so the button components are live when their colors
    /// are set, then moves the panel from HidePos to mOrinPos and plays its animation.
    /// </summary>
    public override void Show()
    {
        gameObject.SetActive(true);
        RefreshUI();
        this.LocalPostion(mOrinPos);
        this.animation.Play();
    }

    /// <summary>
    /// Reverses Show: moves the panel back to HidePos, then deactivates it.
    /// </summary>
    public override void UnShow()
    {
        this.LocalPostion(HidePos);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Entry point from the collection menu: marks this as the current UI, shows it, and points the
    /// shared back button at DownloadSettingToCollectionMenu on this object, using text ID 10247,
    /// the same caption as the confirm button.
    /// </summary>
    public void ToDownloadSetting()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        TMainUIManger.Self.BackBtn("DownloadSettingToCollectionMenu", gameObject, TUITextManager.Self.GetUIText(10247));
        TMainUIManger.Self.mUI.mVersion.gameObject.SetActive(true);
    }

    /// <summary>
    /// Reactivates the collection menu before hiding this panel, then hands the back button and
    /// current UI over to it through RetrunBack with "ToCollectionMenu".
    /// </summary>
    public void DownloadSettingToCollectionMenu()
    {
        TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TCollectionMenuMgr.Self.mUI.gameObject, "ToCollectionMenu");
    }

    /// <summary>
    /// Discards any unconfirmed clicks by repainting every row from the manager's stored state,
    /// then takes the settings object as the new aTempSetting.
    /// </summary>
    private void RefreshUI()
    {
        SetBtn_SoldierPack(TDownloadSettingManager.Self.IsSoldierPackOn());
        SetBtn_ActionPack(TDownloadSettingManager.Self.IsActionPackOn());
        SetBtn_ScenePack(TDownloadSettingManager.Self.IsScenePackOn());
        SetBtn_SoundPack(TDownloadSettingManager.Self.IsSoundPackOn());
        SetBtn_VedioPack(TDownloadSettingManager.Self.IsVedioPackOn());
        aTempSetting = TDownloadSettingManager.Self.GetSettings();
    }

    /// <summary>
    /// Sets one row from a pack state. Example with iBool true: On gets isEnabled false and shows
    /// the white disabled color, Off gets isEnabled true and shows grey, so only Off can be
    /// clicked. Colors are reassigned each time so the look does not depend on what Init set. The
    /// four SetBtn_ methods that follow do the same for their own rows.
    /// </summary>
    private void SetBtn_SoldierPack(bool iBool)
    {
        UIButton aUibutton = mBtn_SoldierPackOn.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        // UpdateColor gets the same flag as isEnabled so the shown color matches the new enabled
        // state at once.
        aUibutton.isEnabled = !iBool;
        aUibutton.UpdateColor(!iBool, true);
        aUibutton = mBtn_SoldierPackOff.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = iBool;
        aUibutton.UpdateColor(iBool, true);
    }

    private void SetBtn_ActionPack(bool iBool)
    {
        UIButton aUibutton = mBtn_ActionPackOn.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = !iBool;
        aUibutton.UpdateColor(!iBool, true);
        aUibutton = mBtn_ActionPackOff.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = iBool;
        aUibutton.UpdateColor(iBool, true);
    }

    private void SetBtn_ScenePack(bool iBool)
    {
        UIButton aUibutton = mBtn_ScenePackOn.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = !iBool;
        aUibutton.UpdateColor(!iBool, true);
        aUibutton = mBtn_ScenePackOff.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = iBool;
        aUibutton.UpdateColor(iBool, true);
    }

    private void SetBtn_SoundPack(bool iBool)
    {
        UIButton aUibutton = mBtn_SoundPackOn.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = !iBool;
        aUibutton.UpdateColor(!iBool, true);
        aUibutton = mBtn_SoundPackOff.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = iBool;
        aUibutton.UpdateColor(iBool, true);
    }

    private void SetBtn_VedioPack(bool iBool)
    {
        UIButton aUibutton = mBtn_VedioPackOn.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = !iBool;
        aUibutton.UpdateColor(!iBool, true);
        aUibutton = mBtn_VedioPackOff.GetComponent<UIButton>();
        aUibutton.disabledColor = Color.white;
        aUibutton.defaultColor = Color.grey;
        aUibutton.isEnabled = iBool;
        aUibutton.UpdateColor(iBool, true);
    }

    /// <summary>
    /// Turns the soldier pack on in aTempSetting only; nothing is saved until ComfirmChange. The
    /// button then paints itself disabled, so a second click on it does nothing.
    /// </summary>
    public void SoldierOnEvent()
    {
        // When FinalIsOpen is set, this handler and every other pack handler return before
        // changing anything, so the panel shows the stored state and ignores pack clicks.
        if (aTempSetting.FinalIsOpen) return;

        // Which field holds the soldier pack depends on memory level: level 1 uses SodierIsOpen,
        // any other level uses BasicSodierIsOpen. This matches the branch in
        // TDownloadSettingManager.IsSoldierPackOn, so the row reads the same flag it writes.
        if (MGameSys.Self.mMemoryLevel == 1)
        {
            aTempSetting.SodierIsOpen = true;
        }
        else
        {
            aTempSetting.BasicSodierIsOpen = true;
        }
        SetBtn_SoldierPack(true);
    }

    public void SoldierOffEvent()
    {
        if (aTempSetting.FinalIsOpen) return;

        if (MGameSys.Self.mMemoryLevel == 1)
        {
            aTempSetting.SodierIsOpen = false;
        }
        else
        {
            aTempSetting.BasicSodierIsOpen = false;
        }
        SetBtn_SoldierPack(false);
    }

    /// <summary>
    /// The action, scene, sound and video handlers follow the same pattern with one field each:
    /// AnimIsOpen, RoomIsOpen, MusicIsOpen and VideoIsOpen.
    /// </summary>
    public void ActionOnEvent()
    {
        if (aTempSetting.FinalIsOpen) return;

        aTempSetting.AnimIsOpen = true;
        SetBtn_ActionPack(true);
    }

    public void ActionOffEvent()
    {
        if (aTempSetting.FinalIsOpen) return;

        aTempSetting.AnimIsOpen = false;
        SetBtn_ActionPack(false);
    }

    public void SceneOnEvent()
    {
        if (aTempSetting.FinalIsOpen) return;
        aTempSetting.RoomIsOpen = true;
        SetBtn_ScenePack(true);
    }

    public void SceneOffEvent()
    {
        if (aTempSetting.FinalIsOpen) return;
        aTempSetting.RoomIsOpen = false;
        SetBtn_ScenePack(false);
    }

    public void SoundOnEvent()
    {
        if (aTempSetting.FinalIsOpen) return;
        aTempSetting.MusicIsOpen = true;
        SetBtn_SoundPack(true);
    }

    public void SoundOffEvent()
    {
        if (aTempSetting.FinalIsOpen) return;
        aTempSetting.MusicIsOpen = false;
        SetBtn_SoundPack(false);
    }

    public void VedioOnEvent()
    {
        if (aTempSetting.FinalIsOpen) return;
        aTempSetting.VideoIsOpen = true;
        SetBtn_VedioPack(true);
    }

    public void VedioOffEvent()
    {
        if (aTempSetting.FinalIsOpen) return;
        aTempSetting.VideoIsOpen = false;
        SetBtn_VedioPack(false);
    }

    /// <summary>
    /// Commits the pending choices: copies every pack flag from aTempSetting into the manager,
    /// writes the XML file, returns to the collection menu, then shows the message for text ID
    /// 200657.
    /// </summary>
    public void ComfirmChange()
    {
        // Both soldier fields are written whatever the memory level, so a choice made under one
        // level leaves the other field at whatever aTempSetting held.
        TDownloadSettingManager.Self.SetSoldierPack(aTempSetting.SodierIsOpen);
        TDownloadSettingManager.Self.SetBasicSoldierPack(aTempSetting.BasicSodierIsOpen);
        TDownloadSettingManager.Self.SetActionPack(aTempSetting.AnimIsOpen);
        TDownloadSettingManager.Self.SetScenePack(aTempSetting.RoomIsOpen);
        TDownloadSettingManager.Self.SetSoundPack(aTempSetting.MusicIsOpen);
        TDownloadSettingManager.Self.SetVedioPack(aTempSetting.VideoIsOpen);
        // Without SaveSetting the setters change only the manager's in-memory settings and the
        // file keeps its old values.
        TDownloadSettingManager.Self.SaveSetting();
        DownloadSettingToCollectionMenu();

        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200657), string.Empty, null);
    }
}
