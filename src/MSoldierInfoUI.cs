/*
 * A popup that shows either one soldier's stats or one piece of equipment's stats, using three
 * alternative layouts under the children Page_1, Page_2 and Page_3. Init must run first: it finds
 * every label and button under each page, registers their fonts, fills the fixed captions and
 * points the buttons at this object. One of the SetSoldierInfo or SetWeaponInfo coroutines then
 * picks a layout through the private Set*Button helpers, writes the same values into all pages
 * through shared setters, and loads pictures. The button handlers later read the soldier and
 * equipment state those coroutines stored, and outside callers can rebind buttons with the
 * Set*BtnEvent methods.
 */
using UnityEngine;
using System.Collections;

public class MSoldierInfoUI : MBaseUI {
	/// <summary>
	/// Chooses the page layout in SetSoldierInfo: ThreeButton shows Page_2, FourButton shows Page_3
	/// and FiveButton shows Page_1. OneButton has no case in those switches, so it leaves page
	/// visibility as the previous call set it.
	/// </summary>
	public enum SoldierInfoMode
	{
		OneButton,
		ThreeButton,
		FourButton,
		FiveButton,
	}
	
	/// <summary>
	/// Page_1 widgets: the layout with mix, tool, up, detail and cancel buttons plus a lock toggle.
	/// SetFiveButton and SetFiveButton_2 switch it between the soldier and equipment forms.
	/// </summary>
	GameObject mP1_Object;
	GameObject mP1_SoldierPic;
	GameObject mP1_SoldierPic2;
	UIButtonMessage mP1_MixBtnEvent;
	TextMesh mP1_WordMixBtn;
	
	UIButtonMessage mP1_ToolBtnEvent;
	TextMesh mP1_WordToolBtn;
	
	UIButtonMessage mP1_UpBtnEvent;
	TextMesh mP1_WordUpBtn;
	
	UIButtonMessage mP1_DetailBtnEvent;
	TextMesh mP1_WordDetailBtn;
	
	UIButtonMessage mP1_CancelBtnEvent;
	TextMesh mP1_WordCancelBtn;
	
	UIButtonMessage mP1_LockBtnEvent;
	TextMesh mP1_WordLockBtn;
	
	TextMesh mP1_WordTitle;
	TextMesh mP1_WordSoldierName;
	TextMesh mP1_WordLv;
	TextMesh mP1_WordLv_Num;
	
	TextMesh mP1_WordSkLv;
	TextMesh mP1_WordSkLv_Num;
	
	TextMesh mP1_WordHp;
	TextMesh mP1_WordHp_Num;
	
	TextMesh mP1_WordAtk;
	TextMesh mP1_WordAtk_Num;
	
	TextMesh mP1_WordRhp;
	TextMesh mP1_WordRhp_Num;
	
	TextMesh mP1_WordSK;
	TextMesh mP1_WordLSK;
	
	/// <summary>
	/// Page_2 widgets: the three-button layout (ok, detail, cancel) used by SetThreeButton.
	/// </summary>
	GameObject mP2_Object;
	GameObject mP2_SoldierPic;
	
	UIButtonMessage mP2_OkBtnEvent;
	TextMesh mP2_WordOkBtn;
	
	UIButtonMessage mP2_DetailBtnEvent;
	TextMesh mP2_WordDetailBtn;
	
	UIButtonMessage mP2_CancelBtnEvent;
	TextMesh mP2_WordCancelBtn;
	
	TextMesh mP2_WordTitle;
	TextMesh mP2_WordSoldierName;

	TextMesh mP2_WordLv;
	TextMesh mP2_WordLv_Num;
	
	TextMesh mP2_WordSkLv;
	TextMesh mP2_WordSkLv_Num;
	
	TextMesh mP2_WordHp;
	TextMesh mP2_WordHp_Num;
	
	TextMesh mP2_WordAtk;
	TextMesh mP2_WordAtk_Num;
	
	TextMesh mP2_WordRhp;
	TextMesh mP2_WordRhp_Num;
	
	TextMesh mP2_WordSK;
	TextMesh mP2_WordLSK;
	
	/// <summary>
	/// Page_3 widgets: the four-button layout (mix, tool, up, cancel), switched between soldier and
	/// equipment forms by SetFourButton and SetFourButton_2; it has no skill-level row or skill
	/// labels.
	/// </summary>
	GameObject mP3_Object;
	GameObject mP3_SoldierPic;
	GameObject mP3_SoldierPic2;
	
	UIButtonMessage mP3_MixBtnEvent;
	TextMesh mP3_WordMixBtn;
	
	UIButtonMessage mP3_ToolBtnEvent;
	TextMesh mP3_WordToolBtn;
	
	UIButtonMessage mP3_UpBtnEvent;
	TextMesh mP3_WordUpBtn;
	
	UIButtonMessage mP3_CancelBtnEvent;
	TextMesh mP3_WordCancelBtn;
	
	TextMesh mP3_WordTitle;
	TextMesh mP3_WordSoldierName;
	TextMesh mP3_WordLv;
	TextMesh mP3_WordLv_Num;
	
	TextMesh mP3_WordHp;
	TextMesh mP3_WordHp_Num;
	
	TextMesh mP3_WordAtk;
	TextMesh mP3_WordAtk_Num;
	
	TextMesh mP3_WordRhp;
	TextMesh mP3_WordRhp_Num;

	/// <summary>
	/// Soldier record last shown, or the wearer found by SetWeaponInfo; ToolEvent and ToolEvent2
	/// hand it to the soldier tool screen.
	/// </summary>
	TSaveItem mItemData;
	
	/// <summary>
	/// Same soldier in the TFMonsterData form, which DetailEvent passes to the detail list; both
	/// SetSoldierInfo overloads fill it by casting.
	/// </summary>
	TFMonsterData mFItemData;
	/// <summary>
	/// Wearer slot in GManData.mPlayer.ItemAy and 0-based equipment slot in EItemAy, set only when
	/// SetWeaponInfo finds a wearer; TakeOffEvent reads both and sees 0 if they were never set.
	/// </summary>
	int mSoldierIdx;
	int mEquipIdx;
	
	
	/// <summary>
	/// Must run once before any other member, because every field starts null and all setters write
	/// through them.
	/// </summary>
	public void Init()
	{
		mP1_Object = this.FindChild("Page_1").gameObject;
		// Each SoldierPic is an empty object parented under its page at a fixed offset; the
		// picture manager coroutines later build the card inside it.
		mP1_SoldierPic = new GameObject("SoldierPic");
		mP1_SoldierPic.transform.parent = mP1_Object.transform;
		mP1_SoldierPic.transform.localPosition = new Vector3(-193.0f, 46.0f, 0.0f);
		mP1_SoldierPic.transform.localScale = Vector3.one;
		mP1_SoldierPic2 = new GameObject("SoldierPic2");
		mP1_SoldierPic2.transform.parent = mP1_Object.transform;
		mP1_SoldierPic2.transform.localPosition = new Vector3(-90.0f, 46.0f, 0.0f);
		mP1_SoldierPic2.transform.localScale = Vector3.one;
		
		// The buttons get their text and a click target here, but the Mix and Up buttons get no
		// handler name in Init; SetChooseBtnEvent and SetUpBtnEvent must supply those.
		mP1_MixBtnEvent = mP1_Object.AddComponent<UIButtonMessage>("MixBtn");
		mP1_WordMixBtn = mP1_Object.GetComponent<TextMesh>("MixBtn/Word");
		TDynamicTextManager.Self.AddFont(mP1_WordMixBtn);
		mP1_WordMixBtn.text = TUITextManager.Self.GetUIText(10027);
		
		mP1_ToolBtnEvent = mP1_Object.AddComponent<UIButtonMessage>("ToolBtn");
		mP1_WordToolBtn = mP1_Object.GetComponent<TextMesh>("ToolBtn/Word");
		TDynamicTextManager.Self.AddFont(mP1_WordToolBtn);
		mP1_WordToolBtn.text = TUITextManager.Self.GetUIText(10029);
		
		mP1_UpBtnEvent = mP1_Object.AddComponent<UIButtonMessage>("UpBtn");
		mP1_WordUpBtn = mP1_Object.GetComponent<TextMesh>("UpBtn/Word");
		TDynamicTextManager.Self.AddFont(mP1_WordUpBtn);
		mP1_WordUpBtn.text = TUITextManager.Self.GetUIText(10028);
		
		mP1_DetailBtnEvent = mP1_Object.AddComponent<UIButtonMessage>("DetailBtn");
		mP1_WordDetailBtn = mP1_Object.GetComponent<TextMesh>("DetailBtn/Word");
		TDynamicTextManager.Self.AddFont(mP1_WordDetailBtn);
		mP1_WordDetailBtn.text = TUITextManager.Self.GetUIText(10030);
		
		mP1_CancelBtnEvent = mP1_Object.AddComponent<UIButtonMessage>("CancelBtn");
		// This cancel position is the same one SetFiveButton restores after SetFiveButton_2
		// centres the button at x 0.
		mP1_CancelBtnEvent.LocalPostion(new Vector3(132.0296f, -154.4914f, 0.0f));
		mP1_WordCancelBtn = mP1_Object.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(mP1_WordCancelBtn);
		mP1_WordCancelBtn.text = TUITextManager.Self.GetUIText(10037);
		
		// The lock button is bound at once to LockSoldierEvent. Its caption is filled later by
		// ChangeLockBtnWord, so it stays empty until a five-button soldier view runs.
		mP1_LockBtnEvent = mP1_Object.AddComponent<UIButtonMessage>("LockBtn");
		mP1_LockBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP1_LockBtnEvent.target = this.gameObject;
		mP1_LockBtnEvent.functionName = "LockSoldierEvent";
		// The label is looked up under the lock button itself, not under the page object.
		mP1_WordLockBtn = mP1_LockBtnEvent.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(mP1_WordLockBtn);
		
		mP1_WordTitle = mP1_Object.GetComponent<TextMesh>("Word_PlayerName");
		TDynamicTextManager.Self.AddFont(mP1_WordTitle);
		mP1_WordSoldierName = mP1_Object.GetComponent<TextMesh>("Word_SoldierName");
		TDynamicTextManager.Self.AddFont(mP1_WordSoldierName);
		
		mP1_WordLv = mP1_Object.GetComponent<TextMesh>("Word_LV");
		TDynamicTextManager.Self.AddFont(mP1_WordLv);
		mP1_WordLv_Num = mP1_Object.GetComponent<TextMesh>("Word_LV_Num");
		TDynamicTextManager.Self.AddFont(mP1_WordLv_Num);
		
		mP1_WordSkLv = mP1_Object.GetComponent<TextMesh>("Word_SKLV");
		TDynamicTextManager.Self.AddFont(mP1_WordSkLv);
		mP1_WordSkLv_Num = mP1_Object.GetComponent<TextMesh>("Word_SKLV_Num");
		TDynamicTextManager.Self.AddFont(mP1_WordSkLv_Num);
		
		mP1_WordHp = mP1_Object.GetComponent<TextMesh>("Word_HP");
		TDynamicTextManager.Self.AddFont(mP1_WordHp);
		mP1_WordHp_Num = mP1_Object.GetComponent<TextMesh>("Word_HP_Num");
		TDynamicTextManager.Self.AddFont(mP1_WordHp_Num);
		
		mP1_WordAtk = mP1_Object.GetComponent<TextMesh>("Word_ATK");
		TDynamicTextManager.Self.AddFont(mP1_WordAtk);
		mP1_WordAtk_Num = mP1_Object.GetComponent<TextMesh>("Word_ATK_Num");
		TDynamicTextManager.Self.AddFont(mP1_WordAtk_Num);
		
		mP1_WordRhp = mP1_Object.GetComponent<TextMesh>("Word_ANA");
		TDynamicTextManager.Self.AddFont(mP1_WordRhp);
		mP1_WordRhp_Num = mP1_Object.GetComponent<TextMesh>("Word_ANA_Num");
		TDynamicTextManager.Self.AddFont(mP1_WordRhp_Num);
		
		mP1_WordSK = mP1_Object.GetComponent<TextMesh>("Word_SK");
		TDynamicTextManager.Self.AddFont(mP1_WordSK);
		
		mP1_WordLSK = mP1_Object.GetComponent<TextMesh>("Word_LSK");
		TDynamicTextManager.Self.AddFont(mP1_WordLSK);
		
		
		mP2_Object = this.FindChild("Page_2").gameObject;
		mP2_SoldierPic = new GameObject("SoldierPic");
		mP2_SoldierPic.transform.parent = mP2_Object.transform;
		mP2_SoldierPic.transform.localPosition = new Vector3(-163.0f, 46.0f, 0.0f);
		mP2_SoldierPic.transform.localScale = Vector3.one;
		
		mP2_OkBtnEvent = mP2_Object.AddComponent<UIButtonMessage>("OkBtn");
		mP2_WordOkBtn = mP2_Object.GetComponent<TextMesh>("OkBtn/Word");
		TDynamicTextManager.Self.AddFont(mP2_WordOkBtn);
		mP2_WordOkBtn.text = TUITextManager.Self.GetUIText(10037);
		
		mP2_DetailBtnEvent = mP2_Object.AddComponent<UIButtonMessage>("DetailBtn");
		mP2_WordDetailBtn = mP2_Object.GetComponent<TextMesh>("DetailBtn/Word");
		TDynamicTextManager.Self.AddFont(mP2_WordDetailBtn);
		mP2_WordDetailBtn.text = TUITextManager.Self.GetUIText(10030);
		
		mP2_CancelBtnEvent = mP2_Object.AddComponent<UIButtonMessage>("CancelBtn");
		mP2_WordCancelBtn = mP2_Object.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(mP2_WordCancelBtn);
		mP2_WordCancelBtn.text = TUITextManager.Self.GetUIText(10031);
		
		mP2_WordTitle = mP2_Object.GetComponent<TextMesh>("Word_PlayerName");
		TDynamicTextManager.Self.AddFont(mP2_WordTitle);
		mP2_WordSoldierName = mP2_Object.GetComponent<TextMesh>("Word_SoldierName");
		TDynamicTextManager.Self.AddFont(mP2_WordSoldierName);
		
		mP2_WordLv = mP2_Object.GetComponent<TextMesh>("Word_LV");
		TDynamicTextManager.Self.AddFont(mP2_WordLv);
		mP2_WordLv_Num = mP2_Object.GetComponent<TextMesh>("Word_LV_Num");
		TDynamicTextManager.Self.AddFont(mP2_WordLv_Num);
		
		mP2_WordSkLv = mP2_Object.GetComponent<TextMesh>("Word_SKLV");
		TDynamicTextManager.Self.AddFont(mP2_WordSkLv);
		mP2_WordSkLv_Num = mP2_Object.GetComponent<TextMesh>("Word_SKLV_Num");
		TDynamicTextManager.Self.AddFont(mP2_WordSkLv_Num);
		
		mP2_WordHp = mP2_Object.GetComponent<TextMesh>("Word_HP");
		TDynamicTextManager.Self.AddFont(mP2_WordHp);
		mP2_WordHp_Num = mP2_Object.GetComponent<TextMesh>("Word_HP_Num");
		TDynamicTextManager.Self.AddFont(mP2_WordHp_Num);
		
		mP2_WordAtk = mP2_Object.GetComponent<TextMesh>("Word_ATK");
		TDynamicTextManager.Self.AddFont(mP2_WordAtk);
		mP2_WordAtk_Num = mP2_Object.GetComponent<TextMesh>("Word_ATK_Num");
		TDynamicTextManager.Self.AddFont(mP2_WordAtk_Num);
		
		mP2_WordRhp = mP2_Object.GetComponent<TextMesh>("Word_ANA");
		TDynamicTextManager.Self.AddFont(mP2_WordRhp);
		mP2_WordRhp_Num = mP2_Object.GetComponent<TextMesh>("Word_ANA_Num");
		TDynamicTextManager.Self.AddFont(mP2_WordRhp_Num);
		
		mP2_WordSK = mP1_Object.GetComponent<TextMesh>("Word_SK");
		TDynamicTextManager.Self.AddFont(mP2_WordSK);
		
		mP2_WordLSK = mP1_Object.GetComponent<TextMesh>("Word_LSK");
		TDynamicTextManager.Self.AddFont(mP2_WordLSK);
		
		
		mP3_Object = this.FindChild("Page_3").gameObject;
		mP3_SoldierPic = new GameObject("SoldierPic");
		mP3_SoldierPic.transform.parent = mP3_Object.transform;
		mP3_SoldierPic.transform.localPosition = new Vector3(-203.0f, 46.0f, 0.0f);
		mP3_SoldierPic.transform.localScale = Vector3.one;
		mP3_SoldierPic2 = new GameObject("SoldierPic2");
		mP3_SoldierPic2.transform.parent = mP3_Object.transform;
		mP3_SoldierPic2.transform.localPosition = new Vector3(-97.0f, 46.0f, 0.0f);
		mP3_SoldierPic2.transform.localScale = Vector3.one;
		
		mP3_MixBtnEvent = mP3_Object.AddComponent<UIButtonMessage>("MixBtn");
		mP3_WordMixBtn = mP3_Object.GetComponent<TextMesh>("MixBtn/Word");
		TDynamicTextManager.Self.AddFont(mP3_WordMixBtn);
		mP3_WordMixBtn.text = TUITextManager.Self.GetUIText(10027);
		
		mP3_ToolBtnEvent = mP3_Object.AddComponent<UIButtonMessage>("ToolBtn");
		mP3_WordToolBtn = mP3_Object.GetComponent<TextMesh>("ToolBtn/Word");
		TDynamicTextManager.Self.AddFont(mP3_WordToolBtn);
		mP3_WordToolBtn.text = TUITextManager.Self.GetUIText(10029);
		
		mP3_UpBtnEvent = mP3_Object.AddComponent<UIButtonMessage>("UpBtn");
		mP3_WordUpBtn = mP3_Object.GetComponent<TextMesh>("UpBtn/Word");
		TDynamicTextManager.Self.AddFont(mP3_WordUpBtn);
		mP3_WordUpBtn.text = TUITextManager.Self.GetUIText(100010);
		
		mP3_CancelBtnEvent = mP3_Object.AddComponent<UIButtonMessage>("CancelBtn");
		mP3_WordCancelBtn = mP3_Object.GetComponent<TextMesh>("CancelBtn/Word");
		TDynamicTextManager.Self.AddFont(mP3_WordCancelBtn);
		mP3_WordCancelBtn.text = TUITextManager.Self.GetUIText(10037);
		
		mP3_WordTitle = mP3_Object.GetComponent<TextMesh>("Word_PlayerName");
		TDynamicTextManager.Self.AddFont(mP3_WordTitle);
		mP3_WordSoldierName = mP3_Object.GetComponent<TextMesh>("Word_SoldierName");
		TDynamicTextManager.Self.AddFont(mP3_WordSoldierName);
		
		mP3_WordLv = mP3_Object.GetComponent<TextMesh>("Word_LV");
		TDynamicTextManager.Self.AddFont(mP3_WordLv);
		mP3_WordLv_Num = mP3_Object.GetComponent<TextMesh>("Word_LV_Num");
		TDynamicTextManager.Self.AddFont(mP3_WordLv_Num);
		
		mP3_WordHp = mP3_Object.GetComponent<TextMesh>("Word_HP");
		TDynamicTextManager.Self.AddFont(mP3_WordHp);
		mP3_WordHp_Num = mP3_Object.GetComponent<TextMesh>("Word_HP_Num");
		TDynamicTextManager.Self.AddFont(mP3_WordHp_Num);
		
		mP3_WordAtk = mP3_Object.GetComponent<TextMesh>("Word_ATK");
		TDynamicTextManager.Self.AddFont(mP3_WordAtk);
		mP3_WordAtk_Num = mP3_Object.GetComponent<TextMesh>("Word_ATK_Num");
		TDynamicTextManager.Self.AddFont(mP3_WordAtk_Num);
		
		mP3_WordRhp = mP3_Object.GetComponent<TextMesh>("Word_ANA");
		TDynamicTextManager.Self.AddFont(mP3_WordRhp);
		mP3_WordRhp_Num = mP3_Object.GetComponent<TextMesh>("Word_ANA_Num");
		TDynamicTextManager.Self.AddFont(mP3_WordRhp_Num);
		
		
		// Every button fires on click at this object. Removing the NGUI UIButtonOffset stops the
		// button from shifting while it is pressed.
		mP1_MixBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP1_MixBtnEvent.target = this.gameObject;
		Object.Destroy(mP1_MixBtnEvent.GetComponent<UIButtonOffset>());
		
		mP1_ToolBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP1_ToolBtnEvent.target = this.gameObject;
		Object.Destroy(mP1_ToolBtnEvent.GetComponent<UIButtonOffset>());
		
		mP1_UpBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP1_UpBtnEvent.target = this.gameObject;
		Object.Destroy(mP1_UpBtnEvent.GetComponent<UIButtonOffset>());
		
		mP1_DetailBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP1_DetailBtnEvent.target = this.gameObject;
		Object.Destroy(mP1_DetailBtnEvent.GetComponent<UIButtonOffset>());
		
		mP1_CancelBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP1_CancelBtnEvent.target = this.gameObject;
		Object.Destroy(mP1_CancelBtnEvent.GetComponent<UIButtonOffset>());
		
		
		mP2_OkBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP2_OkBtnEvent.target = this.gameObject;
		Object.Destroy(mP2_OkBtnEvent.GetComponent<UIButtonOffset>());
		
		mP2_DetailBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP2_DetailBtnEvent.target = this.gameObject;
		Object.Destroy(mP2_DetailBtnEvent.GetComponent<UIButtonOffset>());
		
		mP2_CancelBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP2_CancelBtnEvent.target = this.gameObject;
		Object.Destroy(mP2_CancelBtnEvent.GetComponent<UIButtonOffset>());
		
		
		mP3_MixBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP3_MixBtnEvent.target = this.gameObject;
		Object.Destroy(mP3_MixBtnEvent.GetComponent<UIButtonOffset>());
		
		mP3_ToolBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP3_ToolBtnEvent.target = this.gameObject;
		Object.Destroy(mP3_ToolBtnEvent.GetComponent<UIButtonOffset>());
		
		mP3_UpBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP3_UpBtnEvent.target = this.gameObject;
		Object.Destroy(mP3_UpBtnEvent.GetComponent<UIButtonOffset>());
		
		mP3_CancelBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mP3_CancelBtnEvent.target = this.gameObject;
		Object.Destroy(mP3_CancelBtnEvent.GetComponent<UIButtonOffset>());


		// Stat captions are fixed text ids; Page_3 gets no skill-level caption because it has no
		// such row.
		mP1_WordLv.text = TUITextManager.Self.GetUIText(10007);
		mP1_WordSkLv.text = TUITextManager.Self.GetUIText(10224);
		mP1_WordHp.text = TUITextManager.Self.GetUIText(10033);
		mP1_WordAtk.text = TUITextManager.Self.GetUIText(10034);
		mP1_WordRhp.text = TUITextManager.Self.GetUIText(10035);
		
		mP2_WordLv.text = TUITextManager.Self.GetUIText(10007);
		mP2_WordSkLv.text = TUITextManager.Self.GetUIText(10224);
		mP2_WordHp.text = TUITextManager.Self.GetUIText(10033);
		mP2_WordAtk.text = TUITextManager.Self.GetUIText(10034);
		mP2_WordRhp.text = TUITextManager.Self.GetUIText(10035);
		
		mP3_WordLv.text = TUITextManager.Self.GetUIText(10007);
		mP3_WordHp.text = TUITextManager.Self.GetUIText(10033);
		mP3_WordAtk.text = TUITextManager.Self.GetUIText(10034);
		mP3_WordRhp.text = TUITextManager.Self.GetUIText(10035);
		
		// Default handlers: only Page_1's tool button, every cancel button and the detail buttons
		// of pages 1 and 2 get one here. Page_3's tool button has none until SetToolBtnEvent is
		// called.
		mP1_ToolBtnEvent.functionName = "ToolEvent";
		mP1_CancelBtnEvent.functionName = "CancelEvent";
		mP2_CancelBtnEvent.functionName ="CancelEvent";
		mP3_CancelBtnEvent.functionName = "CancelEvent";
		
		mP1_DetailBtnEvent.functionName = "DetailEvent";
		mP2_DetailBtnEvent.functionName = "DetailEvent";
	}
	
	/// <summary>
	/// Destroys the whole panel; the fields then point at destroyed objects, so a new instance
	/// needs its own Init.
	/// </summary>
	public void Free()
	{
		Object.Destroy(gameObject);
	}
	
	/// <summary>
	/// Activates the panel and then advances the new-user guide step through ShowFinish.
	/// </summary>
	public override void Show()
	{
		gameObject.SetActive(true);
		ShowFinish();
	}
	
	/// <summary>
	/// Returns Page_2 to its soldier form. It undoes what SetThreeButton_2 changes (captions, the
	/// hidden skill-level row and frame) and resets cancel and detail to this object's CancelEvent
	/// and DetailEvent. This overwrites any Page_2 binding made earlier through SetCancelBtnEvent
	/// or SetDetailBtnEvent.
	/// </summary>
	void SetThreeButton(){
		mP2_WordDetailBtn.text = TUITextManager.Self.GetUIText(10030);
		mP2_WordCancelBtn.text = TUITextManager.Self.GetUIText(10031);
		
		mP2_WordLv.text = TUITextManager.Self.GetUIText(10007);
		mP2_WordSkLv.gameObject.SetActive(true);
		mP2_WordSkLv.text = TUITextManager.Self.GetUIText(10224);
		mP2_WordHp.text = TUITextManager.Self.GetUIText(10033);
		mP2_WordAtk.text = TUITextManager.Self.GetUIText(10034);
		mP2_WordRhp.text = TUITextManager.Self.GetUIText(10035);
		
		this.FindChild("Page_2/Frame/NumFrame_2").gameObject.SetActive(true);
		mP2_WordSkLv_Num.gameObject.SetActive(true);
		
		mP2_CancelBtnEvent.target = gameObject;
		mP2_DetailBtnEvent.target = gameObject;
		
		mP2_CancelBtnEvent.functionName = "CancelEvent";
		mP2_DetailBtnEvent.functionName = "DetailEvent";
		
		mP1_Object.SetActive(false);
		mP2_Object.SetActive(true);
		mP3_Object.SetActive(false);
	}
	
	/// <summary>
	/// Soldier form of Page_3: captions restored, card back at x -203 and the second card slot
	/// shown.
	/// </summary>
	void SetFourButton(){
		mP3_WordToolBtn.text = TUITextManager.Self.GetUIText(10031);
		mP3_WordUpBtn.text = TUITextManager.Self.GetUIText(100010);
		mP3_SoldierPic.transform.localPosition = new Vector3(-203.0f, 46.0f, 0.0f);
		mP3_SoldierPic2.SetActive(true);
		
		mP1_Object.SetActive(false);
		mP2_Object.SetActive(false);
		mP3_Object.SetActive(true);
	}
	/// <summary>
	/// Equipment form of Page_3. The card moves to x -154 because the second card slot is hidden,
	/// and the tool and up buttons get different captions.
	/// </summary>
	void SetFourButton_2(){
		mP3_WordToolBtn.text = TUITextManager.Self.GetUIText(10266);
		mP3_WordUpBtn.text = TUITextManager.Self.GetUIText(200903);
		mP3_SoldierPic.transform.localPosition = new Vector3(-154.0f, 46.0f, 0.0f);
		mP3_SoldierPic2.SetActive(false);
		
		mP1_Object.SetActive(false);
		mP2_Object.SetActive(false);
		mP3_Object.SetActive(true);
	}
	
	/// <summary>
	/// Soldier form of Page_1. It puts the level row and first number frame back, shows the
	/// skill-level row and both white frames, hides the second card, puts cancel back at x 132 and
	/// shows the lock button. Each change reverses one made in SetFiveButton_2.
	/// </summary>
	void SetFiveButton(){
		mP1_WordLv.transform.localPosition = new Vector3(-64.60282f, 58.04938f, -62.2976f);
		mP1_WordLv_Num.transform.localPosition = new Vector3(57.78069f, 58.04886f, -62.2976f);
		
		this.FindChild("Page_1/Frame/NumFrame_1").localPosition = new Vector3(-151.993f, -136.0822f, 0.0f);
		
		mP1_WordSkLv.gameObject.SetActive(true);
		mP1_WordSkLv_Num.gameObject.SetActive(true);
		this.FindChild("Page_1/Frame/NumFrame_2").gameObject.SetActive(true);
		
		mP1_SoldierPic2.SetActive(false);
		mP1_CancelBtnEvent.transform.localPosition = new Vector3(132.0296f, -154.4914f, 0.0f);
		this.FindChild("Page_1/Frame/WhiteFrame_1").gameObject.SetActive(true);
		this.FindChild("Page_1/Frame/WhiteFrame_2").gameObject.SetActive(true);
		mP1_WordDetailBtn.text = TUITextManager.Self.GetUIText(10030);
		mP1_WordUpBtn.text = TUITextManager.Self.GetUIText(10028);
		
		mP1_LockBtnEvent.gameObject.SetActive(true);
		
		mP1_Object.SetActive(true);
		mP2_Object.SetActive(false);
		mP3_Object.SetActive(false);
	}
	/// <summary>
	/// Equipment form of Page_1. It shows the second card slot for the wearer, moves the level row
	/// up, hides the skill-level row, white frames and lock button, and centres cancel at x 0. Its
	/// captions replace those SetFiveButton sets.
	/// </summary>
	void SetFiveButton_2(){
		mP1_SoldierPic2.SetActive(true);
		
		mP1_WordLv.transform.localPosition = new Vector3(119.7840f, 139.1174f, -62.2976f);
		mP1_WordLv_Num.transform.localPosition = new Vector3(242.1674f, 139.1169f, -62.2976f);
		this.FindChild("Page_1/Frame/NumFrame_1").localPosition = new Vector3(32.39389f, -55.01422f, 0.0f);
		
		mP1_WordSkLv.gameObject.SetActive(false);
		mP1_WordSkLv_Num.gameObject.SetActive(false);
		this.FindChild("Page_1/Frame/NumFrame_2").gameObject.SetActive(false);
		
		this.FindChild("Page_1/Frame/WhiteFrame_1").gameObject.SetActive(false);
		this.FindChild("Page_1/Frame/WhiteFrame_2").gameObject.SetActive(false);
		mP1_CancelBtnEvent.transform.localPosition = new Vector3(0.0f, -154.4914f, 0.0f);
		mP1_WordDetailBtn.text = TUITextManager.Self.GetUIText(100010);
		mP1_WordUpBtn.text = TUITextManager.Self.GetUIText(200903);
		
		mP1_LockBtnEvent.gameObject.SetActive(false);
		
		mP1_Object.SetActive(true);
		mP2_Object.SetActive(false);
		mP3_Object.SetActive(false);
	}
	
	/// <summary>
	/// Alternative Page_2 form with other captions on detail and cancel and the skill-level row and
	/// frame hidden. Unlike SetThreeButton, it leaves the button handlers as they are.
	/// </summary>
	void SetThreeButton_2(){
		mP2_WordDetailBtn.text = TUITextManager.Self.GetUIText(10027);
		mP2_WordCancelBtn.text = TUITextManager.Self.GetUIText(10266);
		
		mP2_WordLv.text = TUITextManager.Self.GetUIText(10007);
		mP2_WordSkLv.gameObject.SetActive(false);
		mP2_WordHp.text = TUITextManager.Self.GetUIText(10033);
		mP2_WordAtk.text = TUITextManager.Self.GetUIText(10034);
		mP2_WordRhp.text = TUITextManager.Self.GetUIText(10035);
		
		this.FindChild("Page_2/Frame/NumFrame_2").gameObject.SetActive(false);
		mP2_WordSkLv_Num.gameObject.SetActive(false);
		
		
		mP1_Object.SetActive(false);
		mP2_Object.SetActive(true);
		mP3_Object.SetActive(false);
	}
	
	/// <summary>
	/// Binds the main action button of each page: Mix on pages 1 and 3, OK on page 2. The same
	/// target and handler name go to all three.
	/// </summary>
	public void SetChooseBtnEvent(GameObject iObj ,string iFuntionName)
	{
		mP1_MixBtnEvent.target = iObj;
		mP1_MixBtnEvent.functionName = iFuntionName;
		
		mP2_OkBtnEvent.target = iObj;
		mP2_OkBtnEvent.functionName = iFuntionName;
		
		mP3_MixBtnEvent.target = iObj;
		mP3_MixBtnEvent.functionName = iFuntionName;
	}
	/// <summary>
	/// Page_2 has no up button, so only pages 1 and 3 are rebound.
	/// </summary>
	public void SetUpBtnEvent(GameObject iObj ,string iFuntionName)
	{
		mP1_UpBtnEvent.target = iObj;
		mP1_UpBtnEvent.functionName = iFuntionName;
		
		mP3_UpBtnEvent.target = iObj;
		mP3_UpBtnEvent.functionName = iFuntionName;
	}
	
	/// <summary>
	/// Also overrides the ToolEvent default that Init gives Page_1. SetWeaponInfo passes an empty
	/// handler name to clear it.
	/// </summary>
	public void SetToolBtnEvent(GameObject iObj ,string iFuntionName)
	{
		mP1_ToolBtnEvent.target = iObj;
		mP1_ToolBtnEvent.functionName = iFuntionName;
		
		mP3_ToolBtnEvent.target = iObj;
		mP3_ToolBtnEvent.functionName = iFuntionName;
	}
	
	/// <summary>
	/// Only pages 1 and 2 have detail buttons.
	/// </summary>
	public void SetDetailBtnEvent(GameObject iObj ,string iFuntionName)
	{
		mP1_DetailBtnEvent.target = iObj;
		mP1_DetailBtnEvent.functionName = iFuntionName;
		
		mP2_DetailBtnEvent.target = iObj;
		mP2_DetailBtnEvent.functionName = iFuntionName;
	}
	
	/// <summary>
	/// Rebinds the cancel button on all pages, replacing the CancelEvent default.
	/// </summary>
	public void SetCancelBtnEvent(GameObject iObj ,string iFuntionName)
	{
		mP1_CancelBtnEvent.target = iObj;
		mP1_CancelBtnEvent.functionName = iFuntionName;
		
		mP2_CancelBtnEvent.target = iObj;
		mP2_CancelBtnEvent.functionName = iFuntionName;
		
		mP3_CancelBtnEvent.target = iObj;
		mP3_CancelBtnEvent.functionName = iFuntionName;
	}
	
	/// <summary>
	/// Targets the same cancel buttons as SetCancelBtnEvent, so whichever of the two runs last
	/// decides what cancel does.
	/// </summary>
	public void SetDecomposeBtnEvent(GameObject iObj ,string iFuntionName)
	{
		mP1_CancelBtnEvent.target = iObj;
		mP1_CancelBtnEvent.functionName = iFuntionName;
		
		mP2_CancelBtnEvent.target = iObj;
		mP2_CancelBtnEvent.functionName = iFuntionName;
		
		mP3_CancelBtnEvent.target = iObj;
		mP3_CancelBtnEvent.functionName = iFuntionName;
	}
	
	//整备工具解锁界面
	public IEnumerator SetSoldierInfo(TFMonsterData iItem , string iPlayerName , SoldierInfoMode iMode , bool iValue)
	{
		// Overload for a TFMonsterData soldier whose equipment records sit in the item itself
		// (EDataAy entries and Equip2 carry ID, AddLv, SLv and Mark), not as indices into the
		// player's inventory. The layout switch runs first so the right page is active before any
		// text is written.
		switch (iMode) {
		case SoldierInfoMode.ThreeButton:
			
			SetThreeButton();
			break;
		case SoldierInfoMode.FourButton:
			SetFourButton();
			break;
		case SoldierInfoMode.FiveButton:
			SetFiveButton();
			break;
		} 
		// Both stored forms come from the same item, so later Tool and Detail clicks act on this
		// soldier.
		mItemData = (TSaveItem)iItem;
		mFItemData = iItem;
		TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iItem.ID);
		TFileEquipDataC aWeaponData = new TFileEquipDataC();
		TFileEquipDataC aSubWeaponData = new TFileEquipDataC();
		TFileEquipDataC aEquipData = new TFileEquipDataC();
		TFileEquipDataC aItemData = new TFileEquipDataC();
		
		TWeaponRefineStatusAdd aWeaponRefineData = new TWeaponRefineStatusAdd();
		TWeaponRefineStatusAdd aSubWeaponRefineData = new TWeaponRefineStatusAdd();
		TWeaponRefineStatusAdd aEquipRefineData = new TWeaponRefineStatusAdd();
		TWeaponRefineStatusAdd aItemRefineData = new TWeaponRefineStatusAdd();
		// The player name is wrapped in black HTML colour markup before it is written to every
		// page title.
		SetTitleText(iPlayerName.ToHtmlColor("#000000"));
		// The four branches differ only in which weapon ids reach the card builder. An id of 0 or
		// below is passed as 0 for the main weapon (EDataAy[0]) and the sub weapon (Equip2). Only
		// the Page_1 and Page_2 cards are built, one after the other.
		if(iItem.EDataAy[0].ID <= 0 && iItem.Equip2.ID <= 0)//没有武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,iItem.ID,true,true,iItem.LV,0,0,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,iItem.ID,true,true,iItem.LV,0,0,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		else if(iItem.EDataAy[0].ID <= 0 && iItem.Equip2.ID > 0)//副武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,iItem.ID,true,true,iItem.LV,0,iItem.Equip2.ID,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,iItem.ID,true,true,iItem.LV,0,iItem.Equip2.ID,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		else if(iItem.EDataAy[0].ID > 0 && iItem.Equip2.ID <= 0)//只有武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,iItem.ID,true,true,iItem.LV,iItem.EDataAy[0].ID,0,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,iItem.ID,true,true,iItem.LV,iItem.EDataAy[0].ID,0,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		else//有武器和副武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,iItem.ID,true,true,iItem.LV,iItem.EDataAy[0].ID,iItem.Equip2.ID,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,iItem.ID,true,true,iItem.LV,iItem.EDataAy[0].ID,iItem.Equip2.ID,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		
		// Only non-zero ids are looked up. An empty slot keeps a default-constructed data and
		// refine record, which is what CalcToolStats then receives.
		if(iItem.EDataAy[0].ID != 0)
		{
			aWeaponData = TEquip.Self.mData.FindData(iItem.EDataAy[0].ID);
			aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(iItem.EDataAy[0].AddLv);
		}
		if(iItem.Equip2.ID != 0)
		{
			aSubWeaponData = TEquip.Self.mData.FindData(iItem.Equip2.ID);
			aSubWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(iItem.Equip2.AddLv);
		}
		
		if(iItem.EDataAy[1].ID != 0)
		{
			aEquipData = TEquip.Self.mData.FindData(iItem.EDataAy[1].ID);
			aEquipRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(iItem.EDataAy[1].AddLv);
		}
		
		if(iItem.EDataAy[2].ID != 0)
		{
			aItemData = TEquip.Self.mData.FindData(iItem.EDataAy[2].ID);
			aItemRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(iItem.EDataAy[2].AddLv);
		}
		
		SetSoldierNameText(TUITextManager.Self.GetUIText(aMonsterData.NameID));
		
		
		SetLvNumText(iItem.LV.ToString());
		
		// A single TSaveEItem is reused. Each block overwrites all four fields before its
		// CalcToolStats call, so one slot's values never leak into the next. Armour (slot 1) feeds
		// HP, weapon (slot 0) feeds attack and herb (slot 2) feeds heal.
		TSaveEItem aEItem = new TSaveEItem();
		//EquipAy[0],武器，Ay为1，从0开始
		//EquipAy[1]，防具
		//EquipAy[2]，药草
		//Equip2，NPC武器
		aEItem.ID = iItem.EDataAy[1].ID;
		aEItem.AddLv = iItem.EDataAy[1].AddLv;
		aEItem.SLv = iItem.EDataAy[1].SLv;
		aEItem.Mark = iItem.EDataAy[1].Mark;
		int aHpPlus = Puzzle.CalcToolStats(aEquipData ,aEquipRefineData , aEItem);
		
		aEItem.ID = iItem.EDataAy[0].ID;
		aEItem.AddLv = iItem.EDataAy[0].AddLv;
		aEItem.SLv = iItem.EDataAy[0].SLv;
		aEItem.Mark = iItem.EDataAy[0].Mark;
		int aAtkPlus = Puzzle.CalcToolStats(aWeaponData ,aWeaponRefineData , aEItem);
		aEItem.ID = iItem.EDataAy[2].ID;
		aEItem.AddLv = iItem.EDataAy[2].AddLv;
		aEItem.SLv = iItem.EDataAy[2].SLv;
		aEItem.Mark = iItem.EDataAy[2].Mark;
		int aHealPlus = Puzzle.CalcToolStats(aItemData,aItemRefineData,aEItem);
		// Each stat is the soldier's own value from CalcStats plus the equipment bonus. The last
		// argument selects the stat: 0 for HP, 1 for attack, 2 for heal.
		int aMaxHp = Puzzle.CalcStats((int)aMonsterData.HP ,(int)aMonsterData.MHP ,(int)aMonsterData.HPM ,(int)iItem.LV ,(int)aMonsterData.MLV ,iItem.Mark,iItem.HpBonus,0) + aHpPlus;
		
		int aAtk = Puzzle.CalcStats((int)aMonsterData.ATB,(int)aMonsterData.MAT,(int)aMonsterData.ATM ,(int)iItem.LV ,(int)aMonsterData.MLV ,iItem.Mark,iItem.AtkBonus,1) + aAtkPlus;
		
		int aHeal = Puzzle.CalcStats((int)aMonsterData.REB ,(int)aMonsterData.MRE ,(int)aMonsterData.REM ,(int)iItem.LV ,(int)aMonsterData.MLV ,iItem.Mark,iItem.RhpBonus,2) + aHealPlus;
		SetRhpNumText(aHeal.ToString());
		SetAtkNumText(aAtk.ToString());
		SetHpNumText(aMaxHp.ToString());
		
		// The skill and leader-skill labels appear only when the monster data has a non-zero NK or
		// LK.
		if(aMonsterData.LK != 0)
		{
			SetLskVisible(true);
		}
		else
		{
			SetLskVisible(false);
		}
		
		if(aMonsterData.NK != 0)
		{
			SetSkVisible(true);
		}
		else
		{
			SetSkVisible(false);
		}
		// The row labelled as skill level shows the fight power computed from the three totals.
		SetSkLvNumText(GManData.GetFightPower(aAtk , aHeal,aMaxHp).ToString());
		
		// The shared black frame is shown and moved to z -144.57. UnShow moves it back to z 2.06,
		// and CancelEvent also hides it.
		TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
		TMainUIManger.Self.mUI.mBlackFrame.LocalPostion(new Vector3(-454.7236f,670.0883f,-144.5728f));
	}
	//整备(UI卡片效果开始)
	public IEnumerator SetSoldierInfo(TSaveItem iItem,string iPlayerName , SoldierInfoMode iMode ){
		// Overload for an owned TSaveItem. EquipAy[0..2] and Equip2 hold 1-based indices into
		// GManData.mPlayer.EItemAy, and 0 means empty. Every lookup therefore subtracts 1:
		// EquipAy[0] = 5 reads EItemAy[4].
		switch (iMode) 
		{
			case SoldierInfoMode.ThreeButton:
				SetThreeButton();
				break;
			case SoldierInfoMode.FourButton:
				SetFourButton();
				break;
			case SoldierInfoMode.FiveButton:
				SetFiveButton();
				break;
		} 
		mItemData = iItem;
		mFItemData = (TFMonsterData)iItem;
	
		TFileMonsterDataC aMonsterData = TFileMonster.Self.mMonster.FindData(iItem.ID);
	
		TFileEquipDataC aWeaponData = new TFileEquipDataC();
		TFileEquipDataC aEquipData = new TFileEquipDataC();
		TFileEquipDataC aItemData = new TFileEquipDataC();
		TFileEquipDataC aSubWeaponData = new TFileEquipDataC();
		
		SetTitleText(iPlayerName.ToHtmlColor("#000000"));
		
		TSaveEItem aWeaponItem = new TSaveEItem();
		TSaveEItem aEquipItem = new TSaveEItem();
		TSaveEItem aItemItem = new TSaveEItem();
		TSaveEItem aSubWeaponItem = new TSaveEItem();
		
		TWeaponRefineStatusAdd aWeaponRefineData = new TWeaponRefineStatusAdd();
		TWeaponRefineStatusAdd aEquipRefineData = new TWeaponRefineStatusAdd();
		TWeaponRefineStatusAdd aItemRefineData = new TWeaponRefineStatusAdd();
		TWeaponRefineStatusAdd aSubWeaponRefineData = new TWeaponRefineStatusAdd();
		// The same four picture cases as the TFMonsterData overload, but the weapon ids are read
		// through the player's inventory. Only the Page_1 and Page_2 cards are built.
		if(iItem.EquipAy[0] <= 0 && iItem.Equip2 <= 0)//没有武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,0,0,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,0,0,iItem.FWP,iItem.EMK,iItem.Mark, iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		else if(iItem.EquipAy[0] <= 0 && iItem.Equip2 > 0)//副武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,0,GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2,iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,0,GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		else if(iItem.EquipAy[0] > 0 && iItem.Equip2 <= 0)//只有武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID,0,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2,iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID,0,iItem.FWP,iItem.EMK,iItem.Mark, iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		else//有武器和副武器
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID,GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID,iItem.FWP,iItem.EMK,iItem.Mark,iItem.Mark2,iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP2_SoldierPic,(int)iItem.ID,true,true,iItem.Lv,GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID,GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID,iItem.FWP,iItem.EMK,iItem.Mark, iItem.Mark2, iItem.HpBonus+iItem.AtkBonus+iItem.RhpBonus));
		}
		
		
		
		
		// Each filled slot yields its equipment data, the inventory record and its refine data.
		// Empty slots keep default records for the stat maths.
		if(iItem.EquipAy[0] != 0)
		{
			
			aWeaponData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1].ID);
			aWeaponItem = GManData.mPlayer.EItemAy[iItem.EquipAy[0] - 1];
			aWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aWeaponItem.AddLv);
		}
		if(iItem.EquipAy[1] != 0)
		{
			aEquipData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iItem.EquipAy[1] - 1].ID);
			aEquipItem = GManData.mPlayer.EItemAy[iItem.EquipAy[1] - 1];
			aEquipRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aEquipItem.AddLv);
		}
		if(iItem.EquipAy[2] != 0)
		{
			aItemData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iItem.EquipAy[2] - 1].ID);
			aItemItem = GManData.mPlayer.EItemAy[iItem.EquipAy[2] - 1];
			aItemRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aItemItem.AddLv);
		}
		if(iItem.Equip2 != 0)
		{
			aSubWeaponData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[iItem.Equip2 - 1].ID);
			aSubWeaponItem = GManData.mPlayer.EItemAy[iItem.Equip2 - 1];
			aSubWeaponRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(aSubWeaponItem.AddLv);
		}
		
		SetSoldierNameText(TUITextManager.Self.GetUIText(aMonsterData.NameID));
		
		// The level cap is the base cap plus the strength level times the per-step raise, but
		// never above MLLV. Example: NLLV 50, strength level 2, LLVR 5, MLLV 70 gives min(60, 70)
		// = 60.
		int MaxLv = Mathf.Min(aMonsterData.NLLV + GManData.GetStrengthLv(iItem.EMK) * aMonsterData.LLVR,aMonsterData.MLLV);
	
		// Shown as "level/base cap(reachable cap)" with the reachable cap in red, for example
		// 12/50(60).
		SetLvNumText(iItem.Lv.ToString() + "/" + aMonsterData.NLLV + "(" + MaxLv.ToString().ToHtmlColor("#ff0000") + ")");
		
		int aMaxHp = Puzzle.CalcStats((int)aMonsterData.HP ,(int)aMonsterData.MHP ,(int)aMonsterData.HPM ,(int)iItem.Lv ,(int)aMonsterData.MLV,iItem.Mark,iItem.HpBonus,0) + Puzzle.CalcToolStats(aEquipData ,aEquipRefineData , aEquipItem);
		
		// Attack adds both the main weapon and the sub weapon. HP takes only armour and heal takes
		// only the herb.
		int aAtk = Puzzle.CalcStats((int)aMonsterData.ATB,(int)aMonsterData.MAT,(int)aMonsterData.ATM ,(int)iItem.Lv ,(int)aMonsterData.MLV,iItem.Mark,iItem.AtkBonus,1) + Puzzle.CalcToolStats(aWeaponData,aWeaponRefineData,aWeaponItem) + Puzzle.CalcToolStats(aSubWeaponData,aSubWeaponRefineData,aSubWeaponItem);
		
		int aHeal = Puzzle.CalcStats((int)aMonsterData.REB,(int)aMonsterData.MRE ,(int)aMonsterData.REM ,(int)iItem.Lv ,(int)aMonsterData.MLV,iItem.Mark,iItem.RhpBonus,2) + Puzzle.CalcToolStats(aItemData,aItemRefineData,aItemItem);
		
		SetRhpNumText(aHeal.ToString());
		SetAtkNumText(aAtk.ToString());
		SetHpNumText(aMaxHp.ToString());
	
		if(aMonsterData.LK != 0)
		{
			SetLskVisible(true);
		}
		else
		{
			SetLskVisible(false);
		}
		
		if(aMonsterData.NK != 0)
		{
			SetSkVisible(true);
		}
		else
		{
			SetSkVisible(false);
		}
		// As in the other overload, the fight power goes into the skill-level number row.
		SetSkLvNumText(GManData.GetFightPower(aAtk , aHeal,aMaxHp).ToString());

		TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
		TMainUIManger.Self.mUI.mBlackFrame.LocalPostion(new Vector3(-454.7236f,670.0883f,-144.5728f));
		
		// Only the five-button layout shows the lock button, so its caption is refreshed only
		// then. ChangeLockBtnWord reads the soldier selected in the soldier list, not iItem.
		if(iMode == SoldierInfoMode.FiveButton)
		{
			ChangeLockBtnWord();
		}
	}
	
	//装备说明的显示
	public IEnumerator SetWeaponInfo(TSaveEItem iEItem ,int iIdx)
	{
		
		// iIdx is the 0-based position of iEItem in GManData.mPlayer.EItemAy. It is compared below
		// with the 1-based slot values minus 1.
		TWeaponRefineStatusAdd aRefineData = TWeaponRefineData.Self.mWeaponRefineData.FindData(iEItem.AddLv);
		
		TFileEquipDataC aData = TEquip.Self.mData.FindData(iEItem.ID);
		int aSoldierIdx = -1;
		int aItemIdx = -1;
		int aEquipIdx = 0;
		// Equipment kind maps to a soldier slot: 1 to weapon slot 0, 2 to armour slot 1, 3 to herb
		// slot 2. Any other kind falls back to slot 0.
		switch(aData.Kind){
		case 1:
			aEquipIdx = 0;
			break;
		case 2:
			aEquipIdx = 1;
			break;
		case 3:
			aEquipIdx = 2;
			break;
		default :
			aEquipIdx = 0;
			break;
		}
		//装备在怪物的编队位置
		for(int i = 0 ;i <GManData.mPlayer.ItemAy.Length;i++)
		{
			if(GManData.mPlayer.ItemAy[i].EquipAy[aEquipIdx] - 1 == System.Convert.ToUInt16(iIdx) || GManData.mPlayer.ItemAy[i].Equip2 - 1 == System.Convert.ToUInt16(iIdx))
			{
				aSoldierIdx = i;
				break;
			}
		}
		
		// Mark bit 0 on the item selects the Page_1 equipment layout, and its tool and up handlers
		// are blanked. Otherwise Page_3's equipment layout is used. The rebinding goes through
		// TSoldierInfoManager's UI instance.
		if(GMark.Is(iEItem.Mark,0))
		{
			SetFiveButton_2();
			TSoldierInfoManager.Self.mUI.SetToolBtnEvent(gameObject,string.Empty);
			TSoldierInfoManager.Self.mUI.SetUpBtnEvent(gameObject,string.Empty);
		}
		else
		{
			SetFourButton_2();
		} 
		
		
		
		// When a wearer exists, the tool button is pointed at ToolEvent2, overriding the blank set
		// just above.
		if(aSoldierIdx != -1)
		{
			mItemData = GManData.mPlayer.ItemAy[aSoldierIdx];
			
			TSoldierInfoManager.Self.mUI.SetToolBtnEvent(gameObject,"ToolEvent2");
			// If the wearer has Mark2 bit 2, this item is its main weapon and a sub weapon is also
			// equipped, the detail button first opens a confirmation box. Every other worn case
			// takes the item off directly.
			if(GMark.Is(mItemData.Mark2, 2))
			{
				if(mItemData.EquipAy[0] - 1 == iIdx)
				{
					if(mItemData.Equip2 != 0)
					{
						TSoldierInfoManager.Self.mUI.SetDetailBtnEvent(gameObject,"ShowRemoveInfoBox");
					}
					else
					{
						TSoldierInfoManager.Self.mUI.SetDetailBtnEvent(gameObject,"TakeOffEvent");
					}
				}
				else
				{
					TSoldierInfoManager.Self.mUI.SetDetailBtnEvent(gameObject,"TakeOffEvent");
				}
			}
			else
			{
				TSoldierInfoManager.Self.mUI.SetDetailBtnEvent(gameObject,"TakeOffEvent");
			}
			// Stored for TakeOffEvent, and the tool list is told which soldier is involved.
			mSoldierIdx = aSoldierIdx;
			mEquipIdx = iIdx;
			TToolListManager.Self.mUI.SetSoldier(aSoldierIdx);
		}
		
		SetTitleText(string.Empty);
		
		SetSoldierNameText(TUITextManager.Self.GetUIText(aData.NameID));
		
		int aStats = 0;
		aStats = Puzzle.CalcToolStats(aData ,aRefineData , iEItem );
		
		// The equipment's stat goes only into the column of its kind and the other two show "0". A
		// kind outside 1 to 3 writes none of them, so the previous numbers stay on screen.
		if(aData.Kind == 1)
		{
			SetHpNumText("0");
			SetAtkNumText(aStats.ToString());
			SetRhpNumText("0");
		}
		else if(aData.Kind == 2)
		{
			SetHpNumText(aStats.ToString());
			SetAtkNumText("0");
			SetRhpNumText("0");
		}
		else if(aData.Kind == 3)
		{
			SetHpNumText("0");
			SetAtkNumText("0");
			SetRhpNumText(aStats.ToString());
		}
		
		// For equipment the level row shows the refine level AddLv, and both skill labels are
		// hidden.
		SetLvNumText(iEItem.AddLv.ToString());
		SetLskVisible(false);
		SetSkVisible(false);
		
		// The equipment card is built on all three pages, and the wearer's card on the second
		// slots of pages 1 and 3. Each yield waits for that card to finish before starting the
		// next.
		yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetEquipPic(mP1_SoldierPic,iEItem.ID,true,true,0,iEItem.Mark));
		yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetEquipPic(mP2_SoldierPic,iEItem.ID,true,true,0,iEItem.Mark));
		yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetEquipPic(mP3_SoldierPic,iEItem.ID,true,true,0,iEItem.Mark));
		
		if(aSoldierIdx != -1)
		{
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP1_SoldierPic2,(int)GManData.mPlayer.ItemAy[aSoldierIdx].ID,true,true,GManData.mPlayer.ItemAy[aSoldierIdx].Lv,GManData.mPlayer.ItemAy[aSoldierIdx].Mark));
			yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mP3_SoldierPic2,(int)GManData.mPlayer.ItemAy[aSoldierIdx].ID,true,true,GManData.mPlayer.ItemAy[aSoldierIdx].Lv,GManData.mPlayer.ItemAy[aSoldierIdx].Mark));
		}
		
		TMainUIManger.Self.mUI.mBlackFrame.SetActive(true);
		TMainUIManger.Self.mUI.mBlackFrame.LocalPostion(new Vector3(-454.7236f,670.0883f,-144.5728f));
	}
	
	/// <summary>
	/// Asks for confirmation with two text ids and passes TakeOffEvent as the callback.
	/// </summary>
	void ShowRemoveInfoBox()
	{
		MInfoBox.Self.ShowBox(TUITextManager.Self.GetUIText(330018),string.Empty,TUITextManager.Self.GetUIText(100001),TakeOffEvent);
	}
	//战斗单位的整备(详情)
	public IEnumerator SetSoldierInfo(TSaveItem iItem , SoldierInfoMode iMode){
		// Overload without a player name: it runs the TSaveItem version with an empty title and
		// waits for it to finish.
		yield return MGameSys.Self.StartCoroutine(SetSoldierInfo(iItem,string.Empty,iMode));
	}
	
	/// <summary>
	/// Each setter writes the same text to every page that has the widget, so the values are right
	/// whichever page is active.
	/// </summary>
	void SetTitleText(string iText)
	{
		mP1_WordTitle.text = iText;
		mP2_WordTitle.text = iText;
		mP3_WordTitle.text = iText;
	}
	void SetSoldierNameText(string iText)
	{
		mP1_WordSoldierName.text = iText;
		mP2_WordSoldierName.text = iText;
		mP3_WordSoldierName.text = iText;
	}
	
	void SetLvNumText(string iText)
	{
		mP1_WordLv_Num.text = iText;
		mP2_WordLv_Num.text = iText;
		mP3_WordLv_Num.text = iText;
	}
	
	/// <summary>
	/// Page_3 has no skill-level row, so only pages 1 and 2 are written.
	/// </summary>
	void SetSkLvNumText(string iText)
	{
		mP1_WordSkLv_Num.text = iText;
		mP2_WordSkLv_Num.text = iText;
	}
	
	void SetHpNumText(string iText)
	{
		mP1_WordHp_Num.text = iText;
		mP2_WordHp_Num.text = iText;
		mP3_WordHp_Num.text = iText;
	}
	
	void SetAtkNumText(string iText)
	{
		mP1_WordAtk_Num.text = iText;
		mP2_WordAtk_Num.text = iText;
		mP3_WordAtk_Num.text = iText;
	}
	void SetRhpNumText(string iText)
	{
		mP1_WordRhp_Num.text = iText;
		mP2_WordRhp_Num.text = iText;
		mP3_WordRhp_Num.text = iText;
	}
	
	/// <summary>
	/// Page_3 has no skill labels, so only pages 1 and 2 are toggled.
	/// </summary>
	void SetSkVisible(bool iBool)
	{
		mP1_WordSK.gameObject.SetActive(iBool);
		mP2_WordSK.gameObject.SetActive(iBool);
	}
	
	void SetLskVisible(bool iBool)
	{
		mP1_WordLSK.gameObject.SetActive(iBool);
		mP2_WordLSK.gameObject.SetActive(iBool);
	}
	
	/// <summary>
	/// Hides the panel through UnShow, which only moves the black frame back. Unlike CancelEvent,
	/// it leaves the frame active.
	/// </summary>
	public void DefaultCancelBtnEvent(GameObject iGO)
	{
		UnShow();
	}
	
	/// <summary>
	/// Default cancel handler: hides the black frame that the info coroutines activated, then the
	/// panel.
	/// </summary>
	public void CancelEvent()
	{
		TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
		UnShow();
	}
	
	/// <summary>
	/// While GameMark bit 1 is clear, the teaching overlay is closed without animation first. If
	/// the soldier tool manager already exists, it gets mItemData and the soldier list switches to
	/// it. Otherwise the manager is built first.
	/// </summary>
	void ToolEvent()
	{
		//屯兵营地教学
		if(!GMark.Is(GManData.mPlayer.GameMark,1))
		{ 
			TNewbieTeachMgr.Self.mUI.UnShowNoviceTeachWithoutAnim();
		}
		if(TSoldierToolManager.Self != null)
		{
			TSoldierToolManager.Self.mUI.SetData(mItemData);
			TSoldierListManager.Self.mUI.SoldierListToSoldierTool();
		}
		else
		{
			MGameSys.DoStartCoroutine(ToolEventCoroutine());
		}
	}
	/// <summary>
	/// Shows the connecting indicator while TSoldierToolManager.Init runs, and hands over mItemData
	/// only after the manager exists.
	/// </summary>
	IEnumerator ToolEventCoroutine(){
		TConnectManager.Self.Open(true);
		yield return MGameSys.DoStartCoroutine(TSoldierToolManager.Init());
		TConnectManager.Self.Open(false);
		TSoldierToolManager.Self.mUI.SetData(mItemData);
		TSoldierListManager.Self.mUI.SoldierListToSoldierTool();
	}
	
	/// <summary>
	/// Same as ToolEvent but reached from equipment info, so it switches from the tool list instead
	/// of the soldier list and skips the teaching step.
	/// </summary>
	void ToolEvent2()
	{
		if(TSoldierToolManager.Self != null)
		{
			TSoldierToolManager.Self.mUI.SetData(mItemData);
			TToolListManager.Self.mUI.ToolListToSoldierTool_SoldierInfo();
		}
		else
		{
			MGameSys.DoStartCoroutine(ToolEvent2Coroutine());
		}
	}
	
	/// <summary>
	/// Same set-up as ToolEventCoroutine, ending with the tool list transition.
	/// </summary>
	IEnumerator ToolEvent2Coroutine(){
		TConnectManager.Self.Open(true);
		yield return MGameSys.DoStartCoroutine(TSoldierToolManager.Init());
		TConnectManager.Self.Open(false);
		TSoldierToolManager.Self.mUI.SetData(mItemData);
		TToolListManager.Self.mUI.ToolListToSoldierTool_SoldierInfo();
	}
	
	/// <summary>
	/// If the detail list exists, its content load starts, this panel and the black frame close,
	/// and whichever of the soldier list or friend help screen is visible hands over to the detail
	/// list. Otherwise the list is built first.
	/// </summary>
	void DetailEvent()
	{
		if(TSoldierInfoListManager.Self != null)
		{
			MGameSys.DoStartCoroutine(TSoldierInfoListManager.Self.mUI.SetContent(mFItemData));
			TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
			UnShow();
			if(TSoldierListManager.Self != null && TSoldierListManager.Self.mUI.gameObject.activeSelf) 
				TSoldierListManager.Self.mUI.SoldierListToSoldierInfoList();
			if(TFriendHelpManager.Self != null && TFriendHelpManager.Self.mUI.gameObject.activeSelf) 
				TFriendHelpManager.Self.mUI.FriendHelpToSoldierInfoList();
		}
		else
		{
			MGameSys.DoStartCoroutine(BuildSoldierInfoList());
		}
	}
	//屯兵营地进入怪物详情
	IEnumerator BuildSoldierInfoList(){
		TConnectManager.Self.Open(true);
		yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Init());
		TSoldierInfoListManager.Self.mUI.SetContent(mFItemData);
		TMainUIManger.Self.mUI.mBlackFrame.SetActive(false);
		UnShow();
		if(TSoldierListManager.Self != null && TSoldierListManager.Self.mUI.gameObject.activeSelf) 
			TSoldierListManager.Self.mUI.SoldierListToSoldierInfoList();
		if(TFriendHelpManager.Self != null && TFriendHelpManager.Self.mUI.gameObject.activeSelf) 
			TFriendHelpManager.Self.mUI.FriendHelpToSoldierInfoList();
		
		yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Self.mUI.SetContent(mFItemData));
		TConnectManager.Self.Open(false);
	}
	
	/// <summary>
	/// Moves the shared black frame back to z 2.06 and deactivates the panel; it does not hide the
	/// frame itself.
	/// </summary>
	public override void UnShow()
	{	
		TMainUIManger.Self.mUI.mBlackFrame.LocalPostion(new Vector3(-454.7236f,670.0883f,2.06274f));
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs only while the new-user guide is unfinished (GameMark bit 1 clear). Step Run2_6
	/// advances to Run2_7, Run2_7 is left alone and any other step jumps to WaitToBattleStep_6.
	/// </summary>
	void ShowFinish()
	{
		if(!GMark.Is(GManData.mPlayer.GameMark,1))
		{
			if(MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_6)
			{
				MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_7;
			}
			else if(MNewUserGuide.Self.mStep != MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_7)
			{
				MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_WaitToBattleStep_6;
			}
		}
	}
	
	/// <summary>
	/// Works out which slot of the stored wearer holds the equipment at mEquipIdx. A kind slot
	/// (kind - 1) or the sub weapon slot (sent as 3) sends an unequip message behind the connecting
	/// indicator. If neither holds it, the panel just closes.
	/// </summary>
	void TakeOffEvent()
	{
		TFileEquipDataC aData = TEquip.Self.mData.FindData(GManData.mPlayer.EItemAy[mEquipIdx].ID);
		if(GManData.mPlayer.ItemAy[mSoldierIdx].EquipAy[aData.Kind - 1] - 1 == mEquipIdx)
		{
			TConnectManager.Self.Open(true,0);
			GMsgSoliderItem.Send_ItemEquip_Msg((ushort)mSoldierIdx, 2, (ushort)(aData.Kind - 1),2);
		}
		else if(GManData.mPlayer.ItemAy[mSoldierIdx].Equip2 - 1 == mEquipIdx)
		{
			TConnectManager.Self.Open(true,0);
			GMsgSoliderItem.Send_ItemEquip_Msg((ushort)mSoldierIdx, 4, (ushort)3,2);
		}
		else
		{
			CancelEvent();
		}
	}
	
	/// <summary>
	/// Toggles bit 0 of the selected soldier's Mark. A locked soldier sends code 2 and clears the
	/// bit, an unlocked one sends code 1 and sets it. The local flag changes straight after the
	/// send, then the caption and card follow. It does nothing without a soldier list.
	/// </summary>
	void LockSoldierEvent()
	{
		if(TSoldierListManager.Self == null)
			return;
		
		if(GMark.Is(GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.GetSelectSoldier().mIndex].Mark,0))
		{
			GMsgPowerMix.Send_LockSoldier_Msg(2,TSoldierListManager.Self.mUI.GetSelectSoldier().mIndex);
			GMark.Is(ref GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.GetSelectSoldier().mIndex].Mark,0,false);
		}
		else
		{
			GMsgPowerMix.Send_LockSoldier_Msg(1,TSoldierListManager.Self.mUI.GetSelectSoldier().mIndex);
			GMark.Is(ref GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.GetSelectSoldier().mIndex].Mark,0,true);
		}
		
		ChangeLockBtnWord();
	}
	
	/// <summary>
	/// Mirrors the selected soldier's lock bit onto the button caption, the lock icon inside the
	/// Page_1 card and the soldier list entry. It relies on TSoldierListManager.Self existing and
	/// on the card already holding a SoldierFrame_1/Lock child.
	/// </summary>
	void ChangeLockBtnWord()
	{
		if(GMark.Is(GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.GetSelectSoldier().mIndex].Mark,0))
		{
			mP1_WordLockBtn.text = TUITextManager.Self.GetUIText(200684);
			mP1_SoldierPic.FindChild("SoldierFrame_1/Lock").gameObject.SetActive(true);
			TSoldierListManager.Self.mUI.GetSelectSoldier().SwitchLock(true);
		}
		else
		{
			mP1_WordLockBtn.text = TUITextManager.Self.GetUIText(200683);
			mP1_SoldierPic.FindChild("SoldierFrame_1/Lock").gameObject.SetActive(false);
			TSoldierListManager.Self.mUI.GetSelectSoldier().SwitchLock(false);
		}
	}
}
