/*
 * Builds and runs a battle settings panel with five on/off rows, each a pair of buttons that Init
 * finds by child path and wires to handler methods on this object by name. Show reads each flag
 * from TWarSettingManager to paint the rows and keeps the settings object that GetSettings returns
 * in aTempSetting. A click on any toggle updates aTempSetting, repaints its pair and sets the
 * matching PuzzleConst flag at once. ComfirmChange passes all five values to the manager, saves
 * them and returns to the collection menu. Init must run before Show, and in SLG mode two rows are
 * hidden and the other three are moved up.
 */
using UnityEngine;

/// <summary>
/// 战斗设置界面
/// </summary>
public class MWarSettingUI : MBaseUI
{
    //标题
    private TextMesh mText_Title;
    //三消模型
    private TextMesh mText_ThreeEliminatePlay;
    /// <summary>
    /// Each row's On and Off buttons form a pair. The SetBtn_* methods keep exactly one of the two
    /// enabled, so the disabled, white one marks the current value.
    /// </summary>
    private UIButtonMessage mBtn_ThreeEliminatePlayOn;
    private UIButtonMessage mBtn_ThreeEliminatePlayOff;
    //战斗NPC伙伴显示3D
    private TextMesh mText_Is3DFightNPC;
    private UIButtonMessage mBtn_Is3DFightNPCOn;
    /// <summary>
    /// This is the Off button of the 3D partner row. Its handler name in Init,
    /// "Is3DFightNPCffEvent", must match the method of that name exactly.
    /// </summary>
    private UIButtonMessage mBtn_Is3DFightNPCff;
    //技能特效
    private TextMesh mText_NPCSpecialEffect;
    private UIButtonMessage mBtn_NPCSpecialEffectOn;
    private UIButtonMessage mBtn_NPCSpecialEffectOff;
    //武器特效
    private TextMesh mText_WeaponSpecialEffect;
    private UIButtonMessage mBtn_WeaponSpecialEffectOn;
    private UIButtonMessage mBtn_WeaponSpecialEffectOff;
    //萌化图片
    private TextMesh mText_CutePicEff;
    private UIButtonMessage mBtn_CutePicEffOn;
    private UIButtonMessage mBtn_CutePicEffOff;
    //完成按钮
    private TextMesh mText_Comfirm;
    /// <summary>
    /// Wired to Frame/BackBtn, so pressing that button in this frame runs ComfirmChange and saves.
    /// </summary>
    private UIButtonMessage mBtn_Comfirm;
    //临时游戏设置
    private sWarSetting aTempSetting;

    /// <summary>
    /// Does no setup. All lookups and wiring happen in Init, which must be called before Show or
    /// any handler.
    /// </summary>
    public MWarSettingUI()
    {

    }

    /// <summary>
    /// Sets the layout, builds the Weapon and Cute rows, turns each toggle's colour component into
    /// a UIButton, wires clicks and fills in every label. It looks children up by path, so renaming
    /// an object in the prefab breaks the matching lookup.
    /// </summary>
    public void Init()
    {
        // In SLG mode the BGM and Sort rows are hidden further down, so the three rows that remain
        // move up by 158. For example, Skill sits at y -156 instead of -314, Weapon at -236
        // instead of -394, and Cute at -316 instead of -474. In both modes the rows stay 80 apart.
        if (DefineCenter.sSLGGame)
        {
            this.FindChild("Frame/Skill").gameObject.LocalPostion(new Vector3(27.62056f, -156.0f, 156.3515f));
        }
        else
        {
            this.FindChild("Frame/Skill").gameObject.LocalPostion(new Vector3(27.62056f, -314.0f, 156.3515f));
        }
        // The back button position and both frame scales are the same in both modes. Only the row
        // heights depend on the SLG flag.
        this.FindChild("Frame/BackBtn").gameObject.LocalPostion(new Vector3(213.7886f, -565.7255f, 156.3515f));
        this.GetComponent<UISlicedSprite>("Frame/InfoFrame").gameObject.LocalScale(new Vector3(502.1766f, 420.0f, 1.000000f));
        this.GetComponent<UISlicedSprite>("Frame/WoodFrame").gameObject.LocalScale(new Vector3(556.2f, 580.0f, 1.000000f));
        // The UIButtonOffset on the back button is disabled. The UIButtonMessage for confirm is
        // added to this same object later.
        this.GetComponent<UIButtonOffset>("Frame/BackBtn").enabled = false;
        // The Weapon row is built from the BGM row object. This happens before the BGM buttons are
        // reworked below, and the later Weapon and Cute setup expects each of their buttons to
        // still carry a UIButtonColor.
        GameObject aWeapon = GBuild.BuildGameObject(this.FindChild("Frame/BGM").gameObject);
        // The row is parented under Frame and named "Weapon" so that the paths
        // "Frame/Weapon/OnBtn", "Frame/Weapon/OffBtn" and "Frame/Weapon/Word" resolve later in
        // this method.
        aWeapon.transform.parent = this.FindChild("Frame");
        aWeapon.name = "Weapon";
        if (DefineCenter.sSLGGame)
        {
            aWeapon.LocalPostion(new Vector3(27.62033f, -236.0f, 156.3517f));
        }
        else
        {
            aWeapon.LocalPostion(new Vector3(27.62033f, -394.0f, 156.3517f));
        }
        aWeapon.LocalScale(Vector3.one);

        // The Cute row is built the same way and placed 80 below Weapon, at y -316 in SLG mode and
        // -474 otherwise. The paths under "Frame/Cute" depend on this name.
        GameObject aCute = GBuild.BuildGameObject(this.FindChild("Frame/BGM").gameObject);
        aCute.transform.parent = this.FindChild("Frame");
        aCute.name = "Cute";
        if (DefineCenter.sSLGGame)
        {
            aCute.LocalPostion(new Vector3(27.62033f, -316.0f, 156.3517f));
        }
        else
        {
            aCute.LocalPostion(new Vector3(27.62033f, -474.0f, 156.3517f));
        }
        aCute.LocalScale(Vector3.one);

        //三消模型开启按钮
        mBtn_ThreeEliminatePlayOn = this.AddComponent<UIButtonMessage>("Frame/BGM/OnBtn");
        // Each toggle button gets the same treatment. A UIButton is added, it takes the tween
        // target, pressed colour and duration from the existing UIButtonColor, and then the
        // UIButtonColor is destroyed. Hover and default are set to grey and disabled to white, and
        // the SetBtn_* methods set these same colours again.
        UIButton aUIButton_ThreeEliminatePlayOn = mBtn_ThreeEliminatePlayOn.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_ThreeEliminatePlayOn = mBtn_ThreeEliminatePlayOn.GetComponent<UIButtonColor>();
        // These values must be read before the Destroy call below, because the UIButtonColor is
        // the only source of the tween target and timing.
        aUIButton_ThreeEliminatePlayOn.tweenTarget = aUIButtonColor_ThreeEliminatePlayOn.tweenTarget;
        aUIButton_ThreeEliminatePlayOn.hover = Color.grey;
        aUIButton_ThreeEliminatePlayOn.pressed = aUIButtonColor_ThreeEliminatePlayOn.pressed;
        aUIButton_ThreeEliminatePlayOn.duration = aUIButtonColor_ThreeEliminatePlayOn.duration;
        aUIButton_ThreeEliminatePlayOn.disabledColor = Color.white;
        aUIButton_ThreeEliminatePlayOn.defaultColor = Color.grey;
        // The old colour component is removed so that only the added UIButton is left to tint this
        // button's tween target.
        GameObject.Destroy(aUIButtonColor_ThreeEliminatePlayOn);
        // In SLG mode the three-match row is hidden, both its buttons and, further down, its
        // label. Its handlers stay wired but cannot be clicked.
        if (DefineCenter.sSLGGame)
        {
            mBtn_ThreeEliminatePlayOn.gameObject.SetActive(false);
        }
        //三消模型关闭按钮
        mBtn_ThreeEliminatePlayOff = this.AddComponent<UIButtonMessage>("Frame/BGM/OffBtn");
        UIButton aUIButton_ThreeEliminatePlayOff = mBtn_ThreeEliminatePlayOff.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_ThreeEliminatePlayOff = mBtn_ThreeEliminatePlayOff.GetComponent<UIButtonColor>();
        aUIButton_ThreeEliminatePlayOff.tweenTarget = aUIButtonColor_ThreeEliminatePlayOff.tweenTarget;
        aUIButton_ThreeEliminatePlayOff.hover = Color.grey;
        aUIButton_ThreeEliminatePlayOff.pressed = aUIButtonColor_ThreeEliminatePlayOff.pressed;
        aUIButton_ThreeEliminatePlayOff.duration = aUIButtonColor_ThreeEliminatePlayOff.duration;
        aUIButton_ThreeEliminatePlayOff.disabledColor = Color.white;
        aUIButton_ThreeEliminatePlayOff.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_ThreeEliminatePlayOff);
        if (DefineCenter.sSLGGame)
        {
            mBtn_ThreeEliminatePlayOff.gameObject.SetActive(false);
        }

        //战斗NPC伙伴显示3D开启按钮
        mBtn_Is3DFightNPCOn = this.AddComponent<UIButtonMessage>("Frame/Sort/OnBtn");
        // The Sort row holds the 3D partner toggle. It is set up like the BGM row and is also
        // hidden in SLG mode.
        UIButton aUIButton_Is3DFightNPCOn = mBtn_Is3DFightNPCOn.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_Is3DFightNPCOn = mBtn_Is3DFightNPCOn.GetComponent<UIButtonColor>();
        aUIButton_Is3DFightNPCOn.tweenTarget = aUIButtonColor_Is3DFightNPCOn.tweenTarget;
        aUIButton_Is3DFightNPCOn.hover = Color.grey;
        aUIButton_Is3DFightNPCOn.pressed = aUIButtonColor_Is3DFightNPCOn.pressed;
        aUIButton_Is3DFightNPCOn.duration = aUIButtonColor_Is3DFightNPCOn.duration;
        aUIButton_Is3DFightNPCOn.disabledColor = Color.white;
        aUIButton_Is3DFightNPCOn.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_Is3DFightNPCOn);
        if (DefineCenter.sSLGGame)
        {
            mBtn_Is3DFightNPCOn.gameObject.SetActive(false);
        }
        //战斗NPC伙伴显示3D关闭按钮
        mBtn_Is3DFightNPCff = this.AddComponent<UIButtonMessage>("Frame/Sort/OffBtn");
        UIButton aUIButton_Is3DFightNPCff = mBtn_Is3DFightNPCff.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_Is3DFightNPCff = mBtn_Is3DFightNPCff.GetComponent<UIButtonColor>();
        aUIButton_Is3DFightNPCff.tweenTarget = aUIButtonColor_Is3DFightNPCff.tweenTarget;
        aUIButton_Is3DFightNPCff.hover = Color.grey;
        aUIButton_Is3DFightNPCff.pressed = aUIButtonColor_Is3DFightNPCff.pressed;
        aUIButton_Is3DFightNPCff.duration = aUIButtonColor_Is3DFightNPCff.duration;
        aUIButton_Is3DFightNPCff.disabledColor = Color.white;
        aUIButton_Is3DFightNPCff.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_Is3DFightNPCff);
        if (DefineCenter.sSLGGame)
        {
            mBtn_Is3DFightNPCff.gameObject.SetActive(false);
        }
        //技能特效开启按钮
        mBtn_NPCSpecialEffectOn = this.AddComponent<UIButtonMessage>("Frame/Skill/OnBtn");
        // The Skill row is set up the same way and is never hidden. Only its position changes with
        // the SLG flag.
        UIButton aUIButton_NPCSpecialEffectOn = mBtn_NPCSpecialEffectOn.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_NPCSpecialEffectOn = mBtn_NPCSpecialEffectOn.GetComponent<UIButtonColor>();
        aUIButton_NPCSpecialEffectOn.tweenTarget = aUIButtonColor_NPCSpecialEffectOn.tweenTarget;
        aUIButton_NPCSpecialEffectOn.hover = Color.grey;
        aUIButton_NPCSpecialEffectOn.pressed = aUIButtonColor_NPCSpecialEffectOn.pressed;
        aUIButton_NPCSpecialEffectOn.duration = aUIButtonColor_NPCSpecialEffectOn.duration;
        aUIButton_NPCSpecialEffectOn.disabledColor = Color.white;
        aUIButton_NPCSpecialEffectOn.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_NPCSpecialEffectOn);
        //技能特效关闭按钮
        mBtn_NPCSpecialEffectOff = this.AddComponent<UIButtonMessage>("Frame/Skill/OffBtn");
        UIButton aUIButton_NPCSpecialEffectOff = mBtn_NPCSpecialEffectOff.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_NPCSpecialEffectOff = mBtn_NPCSpecialEffectOff.GetComponent<UIButtonColor>();
        aUIButton_NPCSpecialEffectOff.tweenTarget = aUIButtonColor_NPCSpecialEffectOff.tweenTarget;
        aUIButton_NPCSpecialEffectOff.hover = Color.grey;
        aUIButton_NPCSpecialEffectOff.pressed = aUIButtonColor_NPCSpecialEffectOff.pressed;
        aUIButton_NPCSpecialEffectOff.duration = aUIButtonColor_NPCSpecialEffectOff.duration;
        aUIButton_NPCSpecialEffectOff.disabledColor = Color.white;
        aUIButton_NPCSpecialEffectOff.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_NPCSpecialEffectOff);

        //武器特效开启按钮
        mBtn_WeaponSpecialEffectOn = this.AddComponent<UIButtonMessage>("Frame/Weapon/OnBtn");
        // The Weapon row was built from BGM above. This GetComponent needs a UIButtonColor on that
        // built button for the copy below to work.
        UIButton aUIButton_WeaponSpecialEffectOn = mBtn_WeaponSpecialEffectOn.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_WeaponSpecialEffectOn = mBtn_WeaponSpecialEffectOn.GetComponent<UIButtonColor>();
        aUIButton_WeaponSpecialEffectOn.tweenTarget = aUIButtonColor_WeaponSpecialEffectOn.tweenTarget;
        aUIButton_WeaponSpecialEffectOn.hover = Color.grey;
        aUIButton_WeaponSpecialEffectOn.pressed = aUIButtonColor_WeaponSpecialEffectOn.pressed;
        aUIButton_WeaponSpecialEffectOn.duration = aUIButtonColor_WeaponSpecialEffectOn.duration;
        aUIButton_WeaponSpecialEffectOn.disabledColor = Color.white;
        aUIButton_WeaponSpecialEffectOn.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_WeaponSpecialEffectOn);
        //武器特效关闭按钮
        mBtn_WeaponSpecialEffectOff = this.AddComponent<UIButtonMessage>("Frame/Weapon/OffBtn");
        UIButton aUIButton_WeaponSpecialEffectOff = mBtn_WeaponSpecialEffectOff.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_WeaponSpecialEffectOff = mBtn_WeaponSpecialEffectOff.GetComponent<UIButtonColor>();
        aUIButton_WeaponSpecialEffectOff.tweenTarget = aUIButtonColor_WeaponSpecialEffectOff.tweenTarget;
        aUIButton_WeaponSpecialEffectOff.hover = Color.grey;
        aUIButton_WeaponSpecialEffectOff.pressed = aUIButtonColor_WeaponSpecialEffectOff.pressed;
        aUIButton_WeaponSpecialEffectOff.duration = aUIButtonColor_WeaponSpecialEffectOff.duration;
        aUIButton_WeaponSpecialEffectOff.disabledColor = Color.white;
        aUIButton_WeaponSpecialEffectOff.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_WeaponSpecialEffectOff); 

        //萌化图片开启按钮
        mBtn_CutePicEffOn = this.AddComponent<UIButtonMessage>("Frame/Cute/OnBtn");
        // The Cute row was also built from BGM and follows the same conversion steps.
        UIButton aUIButton_CutePicEffOn = mBtn_CutePicEffOn.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_CutePicEffOn = mBtn_CutePicEffOn.GetComponent<UIButtonColor>();
        aUIButton_CutePicEffOn.tweenTarget = aUIButtonColor_CutePicEffOn.tweenTarget;
        aUIButton_CutePicEffOn.hover = Color.grey;
        aUIButton_CutePicEffOn.pressed = aUIButtonColor_CutePicEffOn.pressed;
        aUIButton_CutePicEffOn.duration = aUIButtonColor_CutePicEffOn.duration;
        aUIButton_CutePicEffOn.disabledColor = Color.white;
        aUIButton_CutePicEffOn.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_CutePicEffOn);
        //萌化图片关闭按钮
        mBtn_CutePicEffOff = this.AddComponent<UIButtonMessage>("Frame/Cute/OffBtn");
        UIButton aUIButton_CutePicEffOff = mBtn_CutePicEffOff.AddComponent<UIButton>();
        UIButtonColor aUIButtonColor_CutePicEffOff = mBtn_CutePicEffOff.GetComponent<UIButtonColor>();
        aUIButton_CutePicEffOff.tweenTarget = aUIButtonColor_CutePicEffOff.tweenTarget;
        aUIButton_CutePicEffOff.hover = Color.grey;
        aUIButton_CutePicEffOff.pressed = aUIButtonColor_CutePicEffOff.pressed;
        aUIButton_CutePicEffOff.duration = aUIButtonColor_CutePicEffOff.duration;
        aUIButton_CutePicEffOff.disabledColor = Color.white;
        aUIButton_CutePicEffOff.defaultColor = Color.grey;
        GameObject.Destroy(aUIButtonColor_CutePicEffOff);

        //完成按钮
        mBtn_Comfirm = this.AddComponent<UIButtonMessage>("Frame/BackBtn");


        /*触发方式*/
        mBtn_ThreeEliminatePlayOn.trigger = UIButtonMessage.Trigger.OnClick;
        // All ten toggles fire on click only. The confirm button is set the same way further down.
        mBtn_ThreeEliminatePlayOff.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_Is3DFightNPCOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_Is3DFightNPCff.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_NPCSpecialEffectOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_NPCSpecialEffectOff.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_WeaponSpecialEffectOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_WeaponSpecialEffectOff.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_CutePicEffOn.trigger = UIButtonMessage.Trigger.OnClick;
        mBtn_CutePicEffOff.trigger = UIButtonMessage.Trigger.OnClick;

        /*消息目标*/
        mBtn_ThreeEliminatePlayOn.target = this.gameObject;
        // UIButtonMessage sends its message to this panel's own object, so each functionName below
        // must match a method on a component of this object.
        mBtn_ThreeEliminatePlayOff.target = this.gameObject;
        mBtn_Is3DFightNPCOn.target = this.gameObject;
        mBtn_Is3DFightNPCff.target = this.gameObject;
        mBtn_NPCSpecialEffectOn.target = this.gameObject;
        mBtn_NPCSpecialEffectOff.target = this.gameObject;
        mBtn_WeaponSpecialEffectOn.target = this.gameObject;
        mBtn_WeaponSpecialEffectOff.target = this.gameObject;
        mBtn_CutePicEffOn.target = this.gameObject;
        mBtn_CutePicEffOff.target = this.gameObject;

        /*按钮方法*/
        mBtn_ThreeEliminatePlayOn.functionName = "ThreeEliminatePlayOnEvent";
        // Handlers are bound by string. Renaming any event method without updating its string here
        // silently breaks that button, with no compile error.
        mBtn_ThreeEliminatePlayOff.functionName = "ThreeEliminatePlayOffEvent";
        mBtn_Is3DFightNPCOn.functionName = "Is3DFightNPCOnEvent";
        mBtn_Is3DFightNPCff.functionName = "Is3DFightNPCffEvent";
        mBtn_NPCSpecialEffectOn.functionName = "NPCSpecialEffectOnEvent";
        mBtn_NPCSpecialEffectOff.functionName = "NPCSpecialEffectOffEvent";
        mBtn_WeaponSpecialEffectOn.functionName = "WeaponSpecialEffectOnEvent";
        mBtn_WeaponSpecialEffectOff.functionName = "WeaponSpecialEffectOffEvent";
        mBtn_CutePicEffOn.functionName = "CutePicEffOnEvent";
        mBtn_CutePicEffOff.functionName = "CutePicEffOffEvent";

        //完成按钮
        mBtn_Comfirm.trigger = UIButtonMessage.Trigger.OnClick;
        // Confirm goes to the same object. Its method name "ComfirmChange" must match the method
        // of that spelling below.
        mBtn_Comfirm.target = this.gameObject;
        mBtn_Comfirm.functionName = "ComfirmChange";

        /*文字*/
        mText_ThreeEliminatePlay = this.GetComponent<TextMesh>("Frame/BGM/Word");
        // Each label is passed to AddFont before its text is assigned. All labels in this method
        // follow that order.
        TDynamicTextManager.Self.AddFont(mText_ThreeEliminatePlay);
        mText_ThreeEliminatePlay.text = TUITextManager.Self.GetUIText(200625);
        // Every row label gets the same local offset inside its row, so labels line up across rows
        // whatever height the row was given.
        mText_ThreeEliminatePlay.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));
        // The BGM label is hidden along with its buttons in SLG mode. The Sort label is hidden the
        // same way just below.
        if (DefineCenter.sSLGGame)
        {
            mText_ThreeEliminatePlay.gameObject.SetActive(false);
        }
        mText_Is3DFightNPC = this.GetComponent<TextMesh>("Frame/Sort/Word");
        TDynamicTextManager.Self.AddFont(mText_Is3DFightNPC);
        mText_Is3DFightNPC.text = TUITextManager.Self.GetUIText(200618);
        mText_Is3DFightNPC.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));
        if (DefineCenter.sSLGGame)
        {
            mText_Is3DFightNPC.gameObject.SetActive(false);
        }
        // The Skill, Weapon and Cute labels are shown in both modes.
        mText_NPCSpecialEffect = this.GetComponent<TextMesh>("Frame/Skill/Word");
        TDynamicTextManager.Self.AddFont(mText_NPCSpecialEffect);
        mText_NPCSpecialEffect.text = TUITextManager.Self.GetUIText(200626);
        mText_NPCSpecialEffect.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));
        mText_WeaponSpecialEffect = this.GetComponent<TextMesh>("Frame/Weapon/Word");
        TDynamicTextManager.Self.AddFont(mText_WeaponSpecialEffect);
        mText_WeaponSpecialEffect.text = TUITextManager.Self.GetUIText(200627);
        mText_WeaponSpecialEffect.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));
        mText_CutePicEff = this.GetComponent<TextMesh>("Frame/Cute/Word");
        TDynamicTextManager.Self.AddFont(mText_CutePicEff);
        mText_CutePicEff.text = TUITextManager.Self.GetUIText(200737);
        mText_CutePicEff.gameObject.LocalPostion(new Vector3(-45f, 1f, -156.3764f));

        /*完成按钮文字*/
        mText_Comfirm = this.GetComponent<TextMesh>("Frame/BackBtn/Word");
        TDynamicTextManager.Self.AddFont(mText_Comfirm);
        // The confirm label uses text id 10247, the same id ToWarSetting passes as the back button
        // caption.
        mText_Comfirm.text = TUITextManager.Self.GetUIText(10247);

        /*标题*/
        mText_Title = this.GetComponent<TextMesh>("Frame/Word_Title");
        TDynamicTextManager.Self.AddFont(mText_Title);
        // The title text is wrapped with ToHtmlColor using black, unlike the other labels, which
        // are assigned raw.
        mText_Title.text = TUITextManager.Self.GetUIText(200628).ToHtmlColor("#000000");

        /*checkbox文字*/

        /*开启按钮文字*/
        TextMesh aTextLabel = this.GetComponent<TextMesh>("Frame/BGM/OnBtn/Word");
        // aTextLabel is reused for each On/Off caption in turn. Only the path and text id change
        // between blocks.
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200629);

        /*关闭按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/BGM/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200630);

        /*开启按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Sort/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200619);

        /*关闭按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Sort/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200620);

        /*开启按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Skill/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        // The Skill and Weapon rows share the On/Off caption ids 200425 and 200426. BGM, Sort and
        // Cute each have their own pair.
        aTextLabel.text = TUITextManager.Self.GetUIText(200425);

        /*关闭按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Skill/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200426);

        /*开启按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Weapon/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200425);

        /*关闭按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Weapon/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200426);

        /*开启按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Cute/OnBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200738);

        /*关闭按钮文字*/
        aTextLabel = this.GetComponent<TextMesh>("Frame/Cute/OffBtn/Word");
        TDynamicTextManager.Self.AddFont(aTextLabel);
        aTextLabel.text = TUITextManager.Self.GetUIText(200739);
    }

    public void Free()
    {
        // Destroys the whole panel object. After this every cached button and text field points to
        // a destroyed object, so Show and the handlers must not be called.
        GameObject.Destroy(this.gameObject);
    }

    public override void Show()
    {
        // The object is activated first, then RefreshUI repaints the toggles and reloads
        // aTempSetting, and only then is the panel moved to mOrinPos and its animation played.
        this.gameObject.SetActive(true);
        RefreshUI();
        this.LocalPostion(mOrinPos);
        // Uses the legacy Animation component on this object, which the panel expects to be
        // present.
        animation.Play();
    }

    public override void UnShow()
    {
        // The panel is moved to HidePos before it is deactivated, so the next Show always starts
        // from a known position.
        this.LocalPostion(HidePos);
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 切换到战斗设置页面
    /// </summary>
    public void ToWarSetting()
    {
        // Registers this panel as the current UI before showing it, then hooks the shared back
        // button to call WarSettingToCollectionMenu on this object by name.
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
        // The back button route goes straight to WarSettingToCollectionMenu and does not call
        // ComfirmChange, so the manager is only updated through the confirm button.
        TMainUIManger.Self.BackBtn("WarSettingToCollectionMenu", this.gameObject, TUITextManager.Self.GetUIText(10247));
    }

    /// <summary>
    /// 切换回收集菜单列表
    /// </summary>
    public void WarSettingToCollectionMenu()
    {
        // The collection menu is activated before this panel hides, then RetrunBack is told to
        // call "ToCollectionMenu" on it.
        TCollectionMenuMgr.Self.mUI.gameObject.SetActive(true);
        UnShow();
        TMainUIManger.Self.mUI.RetrunBack(TCollectionMenuMgr.Self.mUI.gameObject, "ToCollectionMenu");
    }

    //刷新界面
    private void RefreshUI()
    {
        // Each row is painted from the manager's current value, one call per flag, before any
        // click can change aTempSetting.
        SetBtn_ThreeEliminatePlay(TWarSettingManager.Self.ThreeEliminatePlay());
        SetBtn_Is3DFightNPC(TWarSettingManager.Self.Is3DFightNPC());
        SetBtn_NPCSpecialEffect(TWarSettingManager.Self.NPCSpecialEffect());
        SetBtn_WeaponSpecialEffect(TWarSettingManager.Self.WeaponSpecialEffect());
        SetBtn_CutePicEff(TWarSettingManager.Self.CutePicEff());

        // aTempSetting is reassigned on every Show, so the handlers always start from what
        // GetSettings returns at that moment.
        aTempSetting = TWarSettingManager.Self.GetSettings();
    }

    //设置游戏设置开关图
    private void SetBtn_ThreeEliminatePlay(bool iBool)
    {
        // With iBool true (setting on), the On button is disabled and shown white while the Off
        // button is enabled and grey, so only switching off can be clicked. With iBool false it is
        // the reverse.
        UIButton aBtn = mBtn_ThreeEliminatePlayOn.GetComponent<UIButton>();
        // The colours are set again on every call because they decide what the enabled and
        // disabled states look like when UpdateColor is called with the new state.
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = !iBool;
        aBtn.UpdateColor(!iBool, true);
        aBtn = mBtn_ThreeEliminatePlayOff.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = iBool;
        aBtn.UpdateColor(iBool, true);
    }

    //设置游戏设置开关图
    private void SetBtn_Is3DFightNPC(bool iBool)
    {
        // The same rule applies to the 3D partner pair: On is enabled only when the flag is false,
        // Off only when it is true.
        UIButton aBtn = mBtn_Is3DFightNPCOn.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = !iBool;
        aBtn.UpdateColor(!iBool, true);
        aBtn = mBtn_Is3DFightNPCff.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = iBool;
        aBtn.UpdateColor(iBool, true);
    }

    //设置NPC技能特效开关图
    private void SetBtn_NPCSpecialEffect(bool iBool)
    {
        // The Skill pair follows the same rule of one enabled button, with white marking the
        // current value.
        UIButton aBtn = mBtn_NPCSpecialEffectOn.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = !iBool;
        aBtn.UpdateColor(!iBool, true);
        aBtn = mBtn_NPCSpecialEffectOff.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = iBool;
        aBtn.UpdateColor(iBool, true);
    }

    //设置武器特效开关图
    private void SetBtn_WeaponSpecialEffect(bool iBool)
    {
        // The Weapon pair follows the same rule.
        UIButton aBtn = mBtn_WeaponSpecialEffectOn.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = !iBool;
        aBtn.UpdateColor(!iBool, true);
        aBtn = mBtn_WeaponSpecialEffectOff.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = iBool;
        aBtn.UpdateColor(iBool, true);
    }

    //设置萌化图片开关图
    private void SetBtn_CutePicEff(bool iBool)
    {
        // The Cute pair follows the same rule.
        UIButton aBtn = mBtn_CutePicEffOn.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = !iBool;
        aBtn.UpdateColor(!iBool, true);
        aBtn = mBtn_CutePicEffOff.GetComponent<UIButton>();
        aBtn.disabledColor = Color.white;
        aBtn.defaultColor = Color.grey;
        aBtn.isEnabled = iBool;
        aBtn.UpdateColor(iBool, true);
    }



    //游戏设置开启按钮
    public void ThreeEliminatePlayOnEvent()
    {
        // Each handler does three things in the same order: it writes aTempSetting, repaints the
        // pair, then copies the new value into the PuzzleConst flag. So the PuzzleConst flag
        // changes at once, before confirm.
        aTempSetting.mThreeEliminatePlay = true;
        SetBtn_ThreeEliminatePlay(true);
        // The three-match toggle drives PuzzleConst.IsEleChange.
        PuzzleConst.IsEleChange = aTempSetting.mThreeEliminatePlay;
    }

    //游戏设置关闭按钮
    public void ThreeEliminatePlayOffEvent()
    {
        aTempSetting.mThreeEliminatePlay = false;
        SetBtn_ThreeEliminatePlay(false);
        PuzzleConst.IsEleChange = aTempSetting.mThreeEliminatePlay;
    }

    //游戏设置开启按钮
    public void Is3DFightNPCOnEvent()
    {
        aTempSetting.mIs3DFightNPC = true;
        SetBtn_Is3DFightNPC(true);
        // The 3D partner toggle drives PuzzleConst.Is3DFightNPC.
        PuzzleConst.Is3DFightNPC = aTempSetting.mIs3DFightNPC;
    }

    //游戏设置关闭按钮
    public void Is3DFightNPCffEvent()
    {
        aTempSetting.mIs3DFightNPC = false;
        SetBtn_Is3DFightNPC(false);
        PuzzleConst.Is3DFightNPC = aTempSetting.mIs3DFightNPC;
    }

    //技能特效开启按钮
    public void NPCSpecialEffectOnEvent()
    {
        aTempSetting.mNPCSpecialEffect = true;
        SetBtn_NPCSpecialEffect(true);
        // The skill effect toggle drives PuzzleConst.IsFlashLight, not a flag with a matching
        // name.
        PuzzleConst.IsFlashLight = aTempSetting.mNPCSpecialEffect;
    }

    //技能特效关闭按钮
    public void NPCSpecialEffectOffEvent()
    {
        aTempSetting.mNPCSpecialEffect = false;
        SetBtn_NPCSpecialEffect(false);
        PuzzleConst.IsFlashLight = aTempSetting.mNPCSpecialEffect;
    }

    //武器特效开启按钮
    public void WeaponSpecialEffectOnEvent()
    {
        aTempSetting.mWeaponSpecialEffect = true;
        SetBtn_WeaponSpecialEffect(true);
        // The weapon effect toggle drives PuzzleConst.IsWeaponLight.
        PuzzleConst.IsWeaponLight = aTempSetting.mWeaponSpecialEffect;
    }

    //武器特效关闭按钮
    public void WeaponSpecialEffectOffEvent()
    {
        aTempSetting.mWeaponSpecialEffect = false;
        SetBtn_WeaponSpecialEffect(false);
        PuzzleConst.IsWeaponLight = aTempSetting.mWeaponSpecialEffect;
    }

    //萌化图片开启按钮
    public void CutePicEffOnEvent()
    {
        aTempSetting.mCutePicEff = true;
        SetBtn_CutePicEff(true);
        // The cute picture toggle drives PuzzleConst.IsCutePic.
        PuzzleConst.IsCutePic = aTempSetting.mCutePicEff;
    }

    //萌化图片关闭按钮
    public void CutePicEffOffEvent()
    {
        aTempSetting.mCutePicEff = false;
        SetBtn_CutePicEff(false);
        PuzzleConst.IsCutePic = aTempSetting.mCutePicEff;
    }

    //确认
    public void ComfirmChange()
    {
        // All five values from aTempSetting are pushed into the manager one by one, and only then
        // is SaveSetting called, so the saved state holds the full set.
        TWarSettingManager.Self.SetThreeEliminatePlay(aTempSetting.mThreeEliminatePlay);
        TWarSettingManager.Self.SetIs3DFightNPC(aTempSetting.mIs3DFightNPC);
        TWarSettingManager.Self.SetNPCSpecialEffect(aTempSetting.mNPCSpecialEffect);
        TWarSettingManager.Self.SetWeaponSpecialEffect(aTempSetting.mWeaponSpecialEffect);
        TWarSettingManager.Self.SetCutePicEff(aTempSetting.mCutePicEff);
        TWarSettingManager.Self.SaveSetting();

        // After saving it leaves through the same path as the back button, hiding this panel and
        // reactivating the collection menu.
        WarSettingToCollectionMenu();
    }
}
