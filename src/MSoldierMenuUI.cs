/*
 * Builds the soldier menu and routes its buttons to the screens they open. Init clones one
 * template button into a grid, once per entry, and wires each copy's click to a method on this
 * object by name. Each click handler checks whether the managers the target screen needs already
 * exist. If they do, it activates that screen, hides this menu and registers the way back. If not,
 * it starts a Build coroutine that shows the connection indicator, hides the menu, initializes
 * managers one after another, then shows the screen and closes the indicator; the ...ToSoldierMenu
 * methods make this menu current again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
///////////////////////////////////////////////////////////////////////////////
public class MSoldierMenuUI : MBaseUI
{     
    /// <summary>
    /// Parent of every menu button; once all copies are added, its UIGrid is asked to reposition
    /// them.
    /// </summary>
    private GameObject  mGridFrame            = null;
    /// <summary>
    /// Template that every entry is cloned from; Init hides it after the last clone is built.
    /// </summary>
    private GameObject  mBtnOrig              = null;
    private GameObject  mTeamBuildBtnObj      = null;
    private GameObject  mPowerMixBtnObj       = null; 
    private GameObject  mToolBtnObj           = null;
    private GameObject  mSellSoldierBtnObj    = null;	
	/// <summary>
	/// Reassigned for the 6_SoldierList, 7_MassDecompose, 9_SoulList and 8_LargeSell copies in
	/// turn, so after Init it refers to the 8_LargeSell copy; the earlier copies stay in the grid
	/// without a field pointing at them.
	/// </summary>
	private GameObject  mSoldierListBtnObj    = null;
	private GameObject  mOpenSoldierSoulBtnObj= null;
	
    private UIButtonMessage mTeamBuildBtn       = null;
    private UIButtonMessage mPowerMixBtn        = null;
    private UIButtonMessage mToolBtn            = null;
    private UIButtonMessage mSellSoldierBtn     = null;	
	/// <summary>
	/// Overwritten with each of the same copies as mSoldierListBtnObj, so it ends up holding the
	/// 8_LargeSell button's component.
	/// </summary>
	private UIButtonMessage mSoldierListBtn     = null;
	private UIButtonMessage mSoulListBtn		= null;
	private UIButtonMessage mOpenSoldierSoulBtn = null;
	///////////////////////////////////////////////////////////////////////////
	public MSoldierMenuUI() { }
	///////////////////////////////////////////////////////////////////////////
	public void Init()
	{
        // Both paths are relative to this menu's own object, so the prefab must hold a Frame child
        // that in turn holds a Frame template. Each call to Init clones a further full set of
        // buttons into the grid.
        mGridFrame = base.gameObject.FindChild("Frame").gameObject;       
        mBtnOrig = base.gameObject.FindChild("Frame/Frame").gameObject;       
        
        ///////////////////////////////////////////////////////////////////////
        //組隊
        mTeamBuildBtnObj = GBuild.BuildGameObject(mBtnOrig);
        // Every copy follows the same recipe: name it, parent it under the grid, reset its
        // transform, attach a UIButtonMessage that points back at this object, then set up its
        // title and badges.
        mTeamBuildBtnObj.name = "1_TeamBuild";
		mGridFrame.AddChild(mTeamBuildBtnObj);
		// Scale and position are reset after parenting so each copy starts with unit scale at the
		// grid origin; the grid reposition at the end of Init spreads them out.
		mTeamBuildBtnObj.transform.localScale = Vector3.one;
		mTeamBuildBtnObj.transform.localPosition = new Vector3(0,0,0);
        mTeamBuildBtn = mTeamBuildBtnObj.AddComponent<UIButtonMessage>();
        mTeamBuildBtn.target = base.gameObject;
        // UIButtonMessage sends this method name to target on click, so the string must match a
        // public method of this class exactly; renaming a handler without updating the string
        // breaks the button.
        mTeamBuildBtn.functionName ="TeamBuildBtnEvent";
         //文字
        TextMesh mTeamBuildTitle = mTeamBuildBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
		GameObject mTeamBuildTitle_Shadow = mTeamBuildTitle.gameObject;
		mTeamBuildTitle_Shadow.LocalPostion(new Vector3(-262.6454f,11.98118f,10f)); 
		TDynamicTextManager.Self.AddFont(mTeamBuildTitle);        
        mTeamBuildTitle.text= "<color=#ffff99>"+TUITextManager.Self.GetUIText(10228)+"</color>";
        //new UI
        mTeamBuildBtnObj.FindChild("New").gameObject.SetActive(false);
        mTeamBuildBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mTeamBuildBtnObj.FindChild("Word_Num").gameObject.SetActive(false);      
        
        ///////////////////////////////////////////////////////////////////////
        //獸魔合成
        mPowerMixBtnObj = GBuild.BuildGameObject(mBtnOrig);
        mPowerMixBtnObj.name = "2_PowerMix";
		mGridFrame.AddChild(mPowerMixBtnObj);
		mPowerMixBtnObj.transform.localScale = Vector3.one;
		mPowerMixBtnObj.transform.localPosition = new Vector3(0,0,0);
        mPowerMixBtn = mPowerMixBtnObj.AddComponent<UIButtonMessage>();
        mPowerMixBtn.target = base.gameObject;
        // The 2_PowerMix copy dispatches to PVPTeamBuildBtnEvent, so clicking it runs the PVP team
        // build path, not PowerMixBtnEvent.
        mPowerMixBtn.functionName ="PVPTeamBuildBtnEvent";
        
        // Besides the click message, presses on this copy also go to CastleWarPoint on the main UI
        // through an added UIEventListener.
        UIEventListener mPowerMixEvent = mPowerMixBtnObj.AddComponent<UIEventListener>();
		mPowerMixEvent.onPress = TMainUIManger.Self.mUI.CastleWarPoint;
		
         //文字
        TextMesh mPowerMixTitle = mPowerMixBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
		GameObject mPowerMixTitle_Shadow = mPowerMixTitle.gameObject;
		mPowerMixTitle_Shadow.LocalPostion(new Vector3(-262.6454f,11.98118f,10f)); 
		TDynamicTextManager.Self.AddFont(mPowerMixTitle);        
        mPowerMixTitle.text= "<color=#ffff99>"+TUITextManager.Self.GetUIText(10229)+"</color>";
        //new UI
        mPowerMixBtnObj.FindChild("New").gameObject.SetActive(false);
        mPowerMixBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mPowerMixBtnObj.FindChild("Word_Num").gameObject.SetActive(false);
        
        ///////////////////////////////////////////////////////////////////////
        //  resonance --> tools        
        mToolBtnObj = GBuild.BuildGameObject(mBtnOrig);
        mToolBtnObj.name = "3_ToolBtn";
		mGridFrame.AddChild(mToolBtnObj);
		mToolBtnObj.transform.localScale = Vector3.one;
		mToolBtnObj.transform.localPosition = new Vector3(0,0,0);
        mToolBtn = mToolBtnObj.AddComponent<UIButtonMessage>();
        mToolBtn.target = base.gameObject;
        // The 3_ToolBtn copy dispatches to PowerMixBtnEvent, which opens the soldier list in
        // power-mix mode.
        mToolBtn.functionName ="PowerMixBtnEvent";
        
        //文字
        TextMesh mToolTitle = mToolBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
		GameObject mToolTitle_Shadow = mToolTitle.gameObject;
		mToolTitle_Shadow.LocalPostion(new Vector3(-262.6454f,11.98118f,10f)); 
		TDynamicTextManager.Self.AddFont(mToolTitle);        
        mToolTitle.text= "<color=#ffff99>"+TUITextManager.Self.GetUIText(10013)+"</color>";
        //new UI
        mToolBtnObj.FindChild("New").gameObject.SetActive(false);
        mToolBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mToolBtnObj.FindChild("Word_Num").gameObject.SetActive(false);
        
        /////////////////////////////////////////////////////////
        //purge --> sell mSellSoldierBtnObj           
        mSellSoldierBtnObj = GBuild.BuildGameObject(mBtnOrig);
        mSellSoldierBtnObj.name = "5_SellSoldier";
		mGridFrame.AddChild(mSellSoldierBtnObj);
		mSellSoldierBtnObj.transform.localScale = Vector3.one;
		mSellSoldierBtnObj.transform.localPosition = new Vector3(0,0,0);
        mSellSoldierBtn = mSellSoldierBtnObj.AddComponent<UIButtonMessage>();
        mSellSoldierBtn.target = base.gameObject;
        // The 5_SellSoldier copy dispatches to ToolBtnEvent, which opens the tool list.
        mSellSoldierBtn.functionName ="ToolBtnEvent";
        
        //文字
        TextMesh mSellSoldierTitle = mSellSoldierBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
		GameObject mSellSoldierTitle_Shadow = mSellSoldierTitle.gameObject;
		mSellSoldierTitle_Shadow.LocalPostion(new Vector3(-262.6454f,11.98118f,10f)); 
		TDynamicTextManager.Self.AddFont(mSellSoldierTitle);        
        mSellSoldierTitle.text= "<color=#ffff99>"+TUITextManager.Self.GetUIText(10014)+"</color>";
        //new UI
        mSellSoldierBtnObj.FindChild("New").gameObject.SetActive(false);
        mSellSoldierBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mSellSoldierBtnObj.FindChild("Word_Num").gameObject.SetActive(false); 

        ///////////////////////////////////////////////////////////////////////
        //列表
        mSoldierListBtnObj = GBuild.BuildGameObject(mBtnOrig);
        mSoldierListBtnObj.name = "6_SoldierList";
		mGridFrame.AddChild(mSoldierListBtnObj);
		mSoldierListBtnObj.transform.localScale = Vector3.one;
		mSoldierListBtnObj.transform.localPosition = new Vector3(0,0,0);
        mSoldierListBtn = mSoldierListBtnObj.AddComponent<UIButtonMessage>();
        mSoldierListBtn.target = base.gameObject;
        // The 6_SoldierList copy dispatches to SellSoldierBtnEvent, which opens the soldier list
        // for selling.
        mSoldierListBtn.functionName ="SellSoldierBtnEvent";
        
        //文字
        TextMesh mSoldierListTitle = mSoldierListBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
		GameObject mSoldierListTitle_Shadow = mSoldierListTitle.gameObject;
		mSoldierListTitle_Shadow.LocalPostion(new Vector3(-262.6454f,11.98118f,10f)); 
		TDynamicTextManager.Self.AddFont(mSoldierListTitle);        
        mSoldierListTitle.text= "<color=#ffff99>"+TUITextManager.Self.GetUIText(10015)+"</color>";
        //new UI
        mSoldierListBtnObj.FindChild("New").gameObject.SetActive(false);
        mSoldierListBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mSoldierListBtnObj.FindChild("Word_Num").gameObject.SetActive(false);
        
        //List
        mSoldierListBtnObj = GBuild.BuildGameObject(mBtnOrig);
        mSoldierListBtnObj.name = "7_MassDecompose";
		mGridFrame.AddChild(mSoldierListBtnObj);
		mSoldierListBtnObj.transform.localScale = Vector3.one;
		mSoldierListBtnObj.transform.localPosition = new Vector3(0,0,0);
        mSoldierListBtn = mSoldierListBtnObj.AddComponent<UIButtonMessage>();
        mSoldierListBtn.target = base.gameObject;
        mSoldierListBtn.functionName ="MassDecomposeBtnEvent";
        
        //文字
        TextMesh mDecomposeTitle = mSoldierListBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
		GameObject mDecomposeTitle_Shadow = mDecomposeTitle.gameObject;
		mDecomposeTitle_Shadow.LocalPostion(new Vector3(-262.6454f,11.98118f,10f)); 
		TDynamicTextManager.Self.AddFont(mDecomposeTitle);        
        mDecomposeTitle.text= "<color=#ffff99>"+TUITextManager.Self.GetUIText(200443)+"</color>";
        //new UI
        mSoldierListBtnObj.FindChild("New").gameObject.SetActive(false);
        mSoldierListBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mSoldierListBtnObj.FindChild("Word_Num").gameObject.SetActive(false);

		// The 9_SoulList entry is only built in debug mode; its title is lookup text 0 followed by
		// a literal suffix.
		if(DefineCenter.sDebugMode)
		{
            mSoldierListBtnObj = GBuild.BuildGameObject(mBtnOrig);
            mSoldierListBtnObj.name = "9_SoulList";
            mGridFrame.AddChild(mSoldierListBtnObj);
            mSoldierListBtnObj.transform.localScale = Vector3.one;
            mSoldierListBtnObj.transform.localPosition = new Vector3(0, 0, 0);
            mSoldierListBtn = mSoldierListBtnObj.AddComponent<UIButtonMessage>();
            mSoldierListBtn.target = base.gameObject;
            mSoldierListBtn.functionName = "SoulListBtnEvent";

            //文字
            TextMesh mSoldierTitle = mSoldierListBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
            GameObject mSoldierTitle_Shadow = mSoldierTitle.gameObject;
            mSoldierTitle_Shadow.LocalPostion(new Vector3(-262.6454f, 11.98118f, 10f));
            TDynamicTextManager.Self.AddFont(mSoldierTitle);
            mSoldierTitle.text = "<color=#ffff99>" + TUITextManager.Self.GetUIText(0) + "Soul List</color>";
            //new UI
            mSoldierListBtnObj.FindChild("New").gameObject.SetActive(false);
            mSoldierListBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
            mSoldierListBtnObj.FindChild("Word_Num").gameObject.SetActive(false);
        }
        //大量賣出
        mSoldierListBtnObj = GBuild.BuildGameObject(mBtnOrig);
        mSoldierListBtnObj.name = "8_LargeSell";
        mGridFrame.AddChild(mSoldierListBtnObj);
        mSoldierListBtnObj.transform.localScale = Vector3.one;
        mSoldierListBtnObj.transform.localPosition = new Vector3(0f, 0f, 0f);
        mSoldierListBtn = mSoldierListBtnObj.AddComponent<UIButtonMessage>();
        mSoldierListBtn.target = base.gameObject;
        mSoldierListBtn.functionName = "LargeSellBtnEvent";

        //文字
        TextMesh mSoldierLargeTitle = mSoldierListBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
        GameObject mSoldierLargeTitle_Shadow = mSoldierLargeTitle.gameObject;
        mSoldierLargeTitle_Shadow.LocalPostion(new Vector3(-262.6454f, 11.98118f, 10f));
        TDynamicTextManager.Self.AddFont(mSoldierLargeTitle);
        mSoldierLargeTitle.text = "<color=#ffff99>" + TUITextManager.Self.GetUIText(39) + "</color>";
        //new UI
        mSoldierListBtnObj.FindChild("New").gameObject.SetActive(false);
        mSoldierListBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mSoldierListBtnObj.FindChild("Word_Num").gameObject.SetActive(false);

        //開魔石
       mOpenSoldierSoulBtnObj = GBuild.BuildGameObject(mBtnOrig);
        // Named 4_OpenSoldierSoul but created last; Init creates the copies in the order 1, 2, 3,
        // 5, 6, 7, 9 (debug only), 8, 4.
        mOpenSoldierSoulBtnObj.name = "4_OpenSoldierSoul";
        mGridFrame.AddChild(mOpenSoldierSoulBtnObj);
        mOpenSoldierSoulBtnObj.transform.localScale = Vector3.one;
        mOpenSoldierSoulBtnObj.transform.localPosition = new Vector3(0, 0, 0);
        mOpenSoldierSoulBtn = mOpenSoldierSoulBtnObj.AddComponent<UIButtonMessage>();
        mOpenSoldierSoulBtn.target = base.gameObject;
        mOpenSoldierSoulBtn.functionName = "OpenSoldierSoulBtnEvent";

        //文字
        TextMesh mDecomposeTitle2 = mOpenSoldierSoulBtnObj.FindChild("Word_TitleName").gameObject.GetComponent<TextMesh>();
        GameObject mDecomposeTitle2_Shadow = mDecomposeTitle2.gameObject;
        mDecomposeTitle2_Shadow.LocalPostion(new Vector3(-262.6454f, 11.98118f, 10f));
        TDynamicTextManager.Self.AddFont(mDecomposeTitle2);
        mDecomposeTitle2.text = "<color=#ffff99>" + TUITextManager.Self.GetUIText(65) + "</color>";
        //new UI
        mOpenSoldierSoulBtnObj.FindChild("New").gameObject.SetActive(false);
        mOpenSoldierSoulBtnObj.FindChild("NumFrame").gameObject.SetActive(false);
        mOpenSoldierSoulBtnObj.FindChild("Word_Num").gameObject.SetActive(false);

		// Hiding the template only after every clone has been made keeps it out of the visible
		// grid while the copies stay shown.
		mBtnOrig.SetActive(false);
       // repositionNow asks the UIGrid to lay out its children on its next update, which moves
       // each copy away from the origin where it was placed.
       mGridFrame.GetComponent<UIGrid>().repositionNow = true; 

	}
	///////////////////////////////////////////////////////////////////////////
	public void Free()
	{
   		// Destroys the whole menu object, buttons and template included; the cached button
   		// references are not usable after this.
   		GameObject.Destroy(this.gameObject); 
	}
	///////////////////////////////////////////////////////////////////////////
	///////////////////////////////////////////////////////////////////////////
	public void SoldierMenuToLobby()	
	{			
		// Target of the back button that ToSoldierMenu sets up, which names this method on this
		// object.
		TMainUIManger.Self.mUI.ToLobby();		
        	
	}   
	public void SoldierListToSoldierMenu()	
	{
		// Return path from a sub screen: make this menu the current one, show it, and point the
		// back button at ToLobby on the main UI object, labelled with text 10002.
		TMainUIManger.Self.mUI.mNowUI = this; 
		this.Show();		
		TMainUIManger.Self.BackBtn("ToLobby",TMainUIManger.Self.mUI.gameObject,TUITextManager.Self.GetUIText(10002));        	
	} 
	
	public void LargeSellToSoldierMenu()
	{
		// Runs the same three steps as SoldierListToSoldierMenu.
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("ToLobby", TMainUIManger.Self.mUI.gameObject, TUITextManager.Self.GetUIText(10002));
	}

	public void SoulListToSoldierMenu()
	{
		// Runs the same three steps as SoldierListToSoldierMenu.
		TMainUIManger.Self.mUI.mNowUI = this;
		this.Show();
		TMainUIManger.Self.BackBtn("ToLobby", TMainUIManger.Self.mUI.gameObject, TUITextManager.Self.GetUIText(10002));
	}
	
	public void SellMenuToSoldierMenu()	
	{
		// Runs the same three steps as SoldierListToSoldierMenu.
		TMainUIManger.Self.mUI.mNowUI = this; 
		this.Show();
		TMainUIManger.Self.BackBtn("ToLobby",TMainUIManger.Self.mUI.gameObject,TUITextManager.Self.GetUIText(10002));        	
	}  
	
	//組隊
	public void TeamBuildBtnEvent()
	{
		// The fast path checks only TTeamBuildManager; the build coroutine also initializes the
		// soldier list and soldier info managers.
		if(TTeamBuildManager.Self != null) 
		{			
			TTeamBuildManager.Self.mUI.gameObject.SetActive(true);
			this.UnShow();
			// RetrunBack gets the opened screen's object and a transition name; the build
			// coroutines pass null and an empty string instead.
			TMainUIManger.Self.mUI.RetrunBack(TTeamBuildManager.Self.mUI.gameObject,"SoldierMenuToTeamBuild");          	
		}
		else
		{
			MGameSys.DoStartCoroutine(BuildTeamBuild());
		} 
	}
	
	IEnumerator BuildTeamBuild()
	{
		// The indicator stays open across every awaited Init and is closed only as the coroutine's
		// final step.
		TConnectManager.Self.Open(true,1);
		this.UnShow();
		// Null and an empty name are passed because the team build screen does not exist until the
		// Init calls below finish.
		TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
		// Each yield return waits for that Init coroutine to complete before the next begins, so
		// TTeamBuildManager.Self is dereferenced only after all three have run.
		yield return MGameSys.DoStartCoroutine(TTeamBuildManager.Init());	
		yield return MGameSys.DoStartCoroutine(TSoldierListManager.Init());
		yield return MGameSys.DoStartCoroutine(TSoldierInfoManager.Init());   
		TTeamBuildManager.Self.mUI.gameObject.SetActive(true);		
		// ShowUI is awaited so the indicator closes only once the screen has finished showing.
		yield return MGameSys.DoStartCoroutine(TTeamBuildManager.Self.mUI.ShowUI());
		TConnectManager.Self.Open(false,1);
	}
	
	public void PVPTeamBuildBtnEvent()
	{
		// Without braces the nested if means: outside debug mode, a player whose LV is below
		// sLimitCastleLV gets no response. For example, with a limit of 10, LV 9 returns here and
		// LV 10 goes on. Debug mode skips the level check.
		if(!DefineCenter.sDebugMode)
		if(GManData.mPlayer.LV < CSystem.sLimitCastleLV)	
			return;
				
		// The fast path needs all three managers; if any is missing, the coroutine calls Init on
		// all three, including any that already exist.
		if(TPVPTeamBuildManager.Self != null && TSoldierListManager.Self != null && TSoldierInfoManager.Self!= null) 
		{			
			TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);			
			this.UnShow();
			TMainUIManger.Self.mUI.RetrunBack(TPVPTeamBuildManager.Self.mUI.gameObject,"SoldierMenuToPVPTeamBuild");          	
		}
		else
			MGameSys.DoStartCoroutine(BuildPVPTeamBuild());
	}
	
	IEnumerator BuildPVPTeamBuild()
	{
		TConnectManager.Self.Open(true,1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
        yield return MGameSys.DoStartCoroutine(TPVPTeamBuildManager.Init());
		yield return MGameSys.DoStartCoroutine(TSoldierListManager.Init());
		yield return MGameSys.DoStartCoroutine(TSoldierInfoManager.Init());  
		TPVPTeamBuildManager.Self.mUI.gameObject.SetActive(true);
		// This path calls SoldierMenuToPVPTeamBuild directly, while the fast path passes that name
		// to RetrunBack.
		TPVPTeamBuildManager.Self.mUI.SoldierMenuToPVPTeamBuild();
		TConnectManager.Self.Open(false,1);
	}
	
	public void ToSoldierMenu()	
	{
		TMainUIManger.Self.mUI.mNowUI = this; 
		this.Show();
		TMainUIManger.Self.BackBtn("SoldierMenuToLobby",this.gameObject,TUITextManager.Self.GetUIText(10002));        	
	} 
	///////////////////////////////////////////////////////////////////////////
	public void PowerMixBtnEvent()
    {
		// While GMark reports flag 1 unset on the player's GameMark, the novice teaching overlay
		// is hidden without animation before the menu is left.
		if(!GMark.Is(GManData.mPlayer.GameMark, 1))
		{
			TNewbieTeachMgr.Self.mUI.UnShowNoviceTeachWithoutAnim();
		}
			
        // The fast path needs the soldier list and soldier tool managers; the build coroutine
        // loads four managers in sequence.
        if(TSoldierListManager.Self != null && TSoldierToolManager.Self != null)
        {
            TSoldierListManager.Self.mObj.SetActive(true);
            TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj,"SoldierMenuToSoldierList_PowerMix");
            this.UnShow();
            
        }
        else
        {
           MGameSys.DoStartCoroutine(BuildSoldierList());              
        }
    }
	
	
	IEnumerator BuildSoldierList()
	{
		TConnectManager.Self.Open(true,1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
		yield return MGameSys.DoStartCoroutine(TSoldierListManager.Init());
		yield return MGameSys.DoStartCoroutine(TSoldierInfoManager.Init());  
		yield return MGameSys.DoStartCoroutine(TSoldierToolManager.Init());
		yield return MGameSys.DoStartCoroutine(TToolListManager.Init());
		TSoldierListManager.Self.mObj.SetActive(true);	
	    // The list is switched into power-mix mode only after all four Init calls have completed.
	    TSoldierListManager.Self.mUI.SoldierMenuToSoldierList_PowerMix();
		// Dragging of the list's Frame panel is turned off while flag 1 is unset and on otherwise,
		// so this path sets it again on every load.
		if(!GMark.Is(GManData.mPlayer.GameMark, 1))
          Extension.GetComponent<UIDraggablePanel>(TSoldierListManager.Self.mUI, "Frame").enabled = false;
		else
	      Extension.GetComponent<UIDraggablePanel>(TSoldierListManager.Self.mUI, "Frame").enabled = true;
		TConnectManager.Self.Open(false, 0);
	}    
	///////////////////////////////////////////////////////////////////////////
    public void ToolBtnEvent()
    {
        // The tool list and soldier info managers must both exist; both paths set
        // SetState(eShowTool.All) before the list is used.
        if(TToolListManager.Self != null && TSoldierInfoManager.Self != null)
        {
            TToolListManager.Self.mUI.gameObject.SetActive(true);
            TToolListManager.Self.mUI.SetState(eShowTool.All);
            TMainUIManger.Self.mUI.RetrunBack(TToolListManager.Self.mUI.gameObject,"SoldierMenuToToolList");
            this.UnShow();

        }
        else
        {
           MGameSys.DoStartCoroutine(BuildToolList());              
        }
    }
	
	IEnumerator BuildToolList()
	{
		TConnectManager.Self.Open(true,1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
		yield return MGameSys.DoStartCoroutine(TToolListManager.Init());		
		yield return MGameSys.DoStartCoroutine(TSoldierInfoManager.Init());
		TToolListManager.Self.mUI.gameObject.SetActive(true);
		TToolListManager.Self.mUI.SetState(eShowTool.All);
        // The build coroutine calls SoldierMenuToToolList directly, while the fast path passes
        // that name to RetrunBack.
        TToolListManager.Self.mUI.SoldierMenuToToolList();		
		TConnectManager.Self.Open(false,1);
	}  
	///////////////////////////////////////////////////////////////////////////
    public void SellSoldierBtnEvent()
    {
            // Opens the soldier list for selling; the fast path needs the list and the sell
            // confirm manager, which are also the only two the coroutine initializes.
            if(TSoldierListManager.Self != null && TSoldierSellComfirmManager.Self != null)
            {
                TSoldierListManager.Self.mObj.SetActive(true);
                TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj,"SoldierMenuToSoldierList_SellSoldier");
                this.UnShow();
                
            }
            else
            {
               MGameSys.DoStartCoroutine(BuildSellSoldier());              
            }
    }
	
	IEnumerator BuildSellSoldier()
	{
		TConnectManager.Self.Open(true,1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
		yield return MGameSys.DoStartCoroutine(TSoldierListManager.Init());
		yield return MGameSys.DoStartCoroutine(TSoldierSellComfirmManager.Init());
		TSoldierListManager.Self.mObj.SetActive(true);
		// The sell mode is applied only after both Init calls have finished.
		TSoldierListManager.Self.mUI.SoldierMenuToSoldierList_SellSoldier();	    
		TConnectManager.Self.Open(false,1);
	}
	///////////////////////////////////////////////////////////////////////////
    public void MassDecomposeBtnEvent()
    {
		// The Forging action status is sent on every click, before either path is chosen.
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Forging);
            // The fast path needs the tool list and the decompose confirm manager, the same two
            // the coroutine initializes.
            if(TToolListManager.Self != null && TToolDecomposeComfirmManager.Self != null)
            {
                TToolListManager.Self.mUI.gameObject.SetActive(true);
                TMainUIManger.Self.mUI.RetrunBack(TToolListManager.Self.mUI.gameObject,"SoldierMenuToToolList_MassDecompose");
                this.UnShow();
                
            }
            else
            {
               MGameSys.DoStartCoroutine(BuildMassDecompose());              
            }
    }
	
	IEnumerator BuildMassDecompose()
	{
		TConnectManager.Self.Open(true,1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
		yield return MGameSys.DoStartCoroutine(TToolListManager.Init());		
		yield return MGameSys.DoStartCoroutine(TToolDecomposeComfirmManager.Init());	
		TToolListManager.Self.mUI.gameObject.SetActive(true);
		// The list is switched into mass decompose mode only after both managers are loaded.
		TToolListManager.Self.mUI.SoldierMenuToToolList_MassDecompose();	    
		TConnectManager.Self.Open(false,1);
	} 

	
	public void OpenSoldierSoulBtnEvent()
    {   
		// The Training action status is sent on every click, before either path is chosen.
		GMsgCommon.Send_PlayerAction_Msg(StatusIcon.Training);
        // The fast path calls SoldierMenuToSoldierList_SoldierSoul itself and does not call
        // RetrunBack; it does not check OpenSoldierSoulManager.
        if(SoldierSoulMixManager.Self != null && TSoldierListManager.Self != null  
		&& TSoldierSellComfirmManager.Self != null)
        {        
			TSoldierListManager.Self.mObj.SetActive(true);	
			TSoldierListManager.Self.mUI.SoldierMenuToSoldierList_SoldierSoul();
			this.UnShow();
			
		}
		else
		{
		   MGameSys.DoStartCoroutine(BuildOpenSoldierSoul());			   
		}
    }

	
	IEnumerator BuildOpenSoldierSoul()
	{
		TConnectManager.Self.Open(true,1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null,string.Empty);
		// Unlike the other build coroutines, each Init here runs only when its manager is still
		// null, so a partly loaded set of managers gets just the missing ones.
		if(OpenSoldierSoulManager.Self == null)
			yield return MGameSys.DoStartCoroutine(OpenSoldierSoulManager.Init());		
		if(SoldierSoulMixManager.Self == null)
			yield return MGameSys.DoStartCoroutine(SoldierSoulMixManager.Init());
		if(TSoldierListManager.Self == null)
			yield return MGameSys.DoStartCoroutine(TSoldierListManager.Init());
		if(TSoldierSellComfirmManager.Self == null)
			yield return MGameSys.DoStartCoroutine(TSoldierSellComfirmManager.Init());
		// After the conditional loads, the same list call as the fast path shows the screen in
		// soldier soul mode.
		TSoldierListManager.Self.mObj.SetActive(true);	
		TSoldierListManager.Self.mUI.SoldierMenuToSoldierList_SoldierSoul();
		TConnectManager.Self.Open(false,1);
	}

	/// <summary>
	/// Moves the new user guide forward: while flag 1 is unset, a step of Lobby_Step_Run2_4 or
	/// Lobby_Step_Run3_1 becomes Lobby_Step_Run2_5, and any other step is left as it is.
	/// </summary>
	public void ShowFinish()
    {
		//新手
		if(!GMark.Is(GManData.mPlayer.GameMark, 1))
		{
			if(MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_4
			  ||MNewUserGuide.Self.mStep == MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_1)
			{
				MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_5;	
			}
		}
	}
	
	public void SoulListBtnEvent()
	{
		// The only button in Init wired to this handler is the debug-only 9_SoulList copy.
		if(TSoulListManager.Self != null)
		{
			TSoulListManager.Self.mUI.gameObject.SetActive(true);
			TMainUIManger.Self.mUI.RetrunBack(TSoulListManager.Self.mUI.gameObject,"SoldierMenuToSoulList");
			this.UnShow();
		}
		else
		{
			MGameSys.DoStartCoroutine(BuildSoulList());
		}
	}

	public void LargeSellBtnEvent()
	{
		// The fast path checks only LargeSellManager; the build coroutine also initializes the
		// soldier list and soldier info managers.
		if (LargeSellManager.Self != null)
		{
			LargeSellManager.Self.mLargeSell.gameObject.SetActive(true);
			this.UnShow();
			// Unlike most fast paths here, the menu is hidden before RetrunBack is called,
			// matching the order in TeamBuildBtnEvent.
			TMainUIManger.Self.mUI.RetrunBack(LargeSellManager.Self.mLargeSell.gameObject, "SoldierMenuToLargeSell");
		}
		else
		{
			MGameSys.DoStartCoroutine(BuildLargeSell());
		}
	}

	IEnumerator BuildLargeSell()
	{
		TConnectManager.Self.Open(true, 1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null, string.Empty);
		// LargeSellManager is loaded first, then the soldier list and info managers whose UI the
		// checks below use.
		yield return MGameSys.DoStartCoroutine(LargeSellManager.Init());
		yield return MGameSys.DoStartCoroutine(TSoldierListManager.Init());
		yield return MGameSys.DoStartCoroutine(TSoldierInfoManager.Init());
		// Team membership and locks are checked on the soldier list before the bulk sell screen is shown.
		TSoldierListManager.Self.mUI.CheckTeamMember();
		TSoldierListManager.Self.mUI.CheckSoldierLockPic();
		LargeSellManager.Self.mLargeSell.gameObject.SetActive(true);
		// ShowUI is awaited so the indicator closes only after the bulk sell screen is fully
		// shown.
		yield return MGameSys.DoStartCoroutine(LargeSellManager.Self.mLargeSell.ShowUI());
		TConnectManager.Self.Open(false, 1);
	}

	IEnumerator BuildSoulList()
	{
		TConnectManager.Self.Open(true, 1);
		this.UnShow();
		TMainUIManger.Self.mUI.RetrunBack(null, string.Empty);
		// Only TSoulListManager is initialized for this screen; the soul list then runs its own
		// transition from this menu.
		yield return MGameSys.DoStartCoroutine(TSoulListManager.Init());
		TSoulListManager.Self.mUI.gameObject.SetActive(true);
		TSoulListManager.Self.mUI.SoldierMenuToSoulList();
		TConnectManager.Self.Open(false, 1);
	}
	//////////////////////////////////////////////////////////////////////////
}
