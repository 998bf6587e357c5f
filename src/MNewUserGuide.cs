/*
 * Runs a scripted new-player tutorial as a step machine over NewUserGuideStep. Assigning mStep
 * looks the step up in mStateInit and starts its registered coroutine through
 * MGameSys.DoStartCoroutine; a step with no entry only switches the blockade off. Each step
 * coroutine first makes sure the teaching manager and its data tables are loaded, then sets fields
 * on TNewbieTeachMgr.Self.mUI (text step, mask, finger, teacher position) and shows it. Afterwards
 * it either stages the next step in mTmpStep with GoToNextStep as the finish callback, sets mStep
 * itself after a timed wait, or clears OnTeachFinish so the step changes only when mStep is
 * assigned elsewhere. Four large box colliders are placed around mMarkRect to wall off everything
 * outside an open rectangle, and the class also builds the two-entry tutorial prize table and the
 * puzzle drag paths used in the battle steps.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MNewUserGuide : MonoBehaviour
{
    /// <summary>
    /// Edge length of each blockade collider in local units. SetUpBlockade offsets each collider's
    /// centre by half of BlockadeWidth so that one face lands on an edge of the open rectangle;
    /// BlockadeWidth is also used for the vertical offsets, which matches only because all three
    /// constants are 1000.
    /// </summary>
    const float BlockadeWidth = 1000f;
	const float BlockadeHeight = 1000f;
	const float BlockadeDepth = 1000f;
	
    /// <summary>
    /// Singleton instance, created lazily by InitInstance (also reached through the Self getter)
    /// and cleared by FreeInstance.
    /// </summary>
    private static MNewUserGuide _self;
    /// <summary>
    /// Signature of every step handler stored in mStateInit: a parameterless coroutine that
    /// SetUpStep starts when its step becomes current.
    /// </summary>
    public delegate IEnumerator Func();
	
	public bool bShowWhenSecondWarUI = true;

	/// <summary>
	/// Incremented after each puzzle or skill war step (WarStep3, WarStep5, WarStep7,
	/// WarStep_Run2_2, WarStep_Run2_4). LobbyStep_R2_2 and LobbyStep_R2_7 compare it with 3 to
	/// choose positions; running WarStep3, WarStep5 and WarStep7 once each leaves it at 3.
	/// </summary>
	public int WarStepTmp = 0;

    public bool mIsDuringPlayerName = false;
	
	/// <summary>
	/// Tutorial steps grouped by phase. The numeric values have gaps (2 to 10, 20 to 40, 75 to 80,
	/// 80 to 100), so never assume consecutive values. Only steps registered in CreateFuncMap do
	/// anything when assigned to mStep; None, ALL, Lobby_WaitToGetWeapon_1,
	/// Lobby_WaitToEquipWeapon_1 and Lobby_WaitToBattle2Step_1 have no handler and only drop the
	/// blockade.
	/// </summary>
	public enum NewUserGuideStep
    {
        None = 0,
		
        PlayerName_Step_1 = 1,
        PlayerName_Step_2 = 2,
		
		SelectMainSoldier = 10,
		SelectMainSoldier_2 = 11,
		
        Lobby_WaitToBattleStep_1 = 12,
        Lobby_WaitToBattleStep_2 = 13,
		Lobby_WaitToBattleStep_3 = 14,
		Lobby_WaitToBattleStep_4 = 15,
		Lobby_WaitToBattleStep_5_1 = 16,
		Lobby_WaitToBattleStep_5_2 = 17,
		Lobby_WaitToBattleStep_6 = 18,
		Lobby_WaitToBattleStep_7 = 19,
		
		WarUI_Teach = 20,
		
        War_Step_1 = 40,
        War_Step_2 = 41,
        War_Step_3 = 42,
        War_Step_4 = 43,
        War_Step_5 = 44,
        War_Step_6 = 45,
        War_Step_7 = 46,
        RewardStep_1 = 47,
		Lobby_Step_Run2_1 = 48,
		Lobby_Step_Run2_2 = 49,
		Lobby_Step_Run2_3 = 50,
		Lobby_Step_Run2_4 = 51,
		Lobby_Step_Run2_5 = 52,
		Lobby_Step_Run2_6 = 53,
		Lobby_Step_Run2_7 = 54,
		Lobby_Step_Run2_8 = 55,
		Lobby_Step_Run2_9 = 56,
		Lobby_Step_Run2_10 = 57,
		War_Step_Run2_1 = 58,
		War_Step_Run2_2 = 59,
		War_Step_Run2_2_1 = 60,
		War_Step_Run2_2_2 = 61,
		War_Step_Run2_3 = 62,
		War_Step_Run2_4 = 63,
		War_Step_Run2_5 = 64,
		War_Step_Run2_6 = 65,
		RewardStep_2 = 66,
        Lobby_Step_Run3_1 = 67,
        Lobby_Step_Run3_2 = 68,
        Lobby_Step_Run3_3 = 69,
        Lobby_Step_Run3_4 = 70,
        Lobby_Step_Run3_5 = 71,
        Lobby_Step_Run3_6 = 72,
        Lobby_Step_Run3_7 = 73,
        Lobby_Step_Run3_8 = 74,
        Lobby_WaitToGetWeapon_1 = 75,
        Lobby_WaitToEquipWeapon_1 = 80,
        Lobby_WaitToBattle2Step_1 = 100,
        ALL = 9999,
    };
	
	/// <summary>
	/// Next step staged by a step coroutine. GoToNextStep copies it into mStep when the teaching UI
	/// calls OnTeachFinish.
	/// </summary>
	public NewUserGuideStep mTmpStep;
	
    /// <summary>
    /// Backing field for mStep. Writing it directly changes the step without starting its coroutine
    /// or touching the blockade.
    /// </summary>
    private NewUserGuideStep _step;
    /// <summary>
    /// Current step. The setter always calls SetUpStep, even when the value is unchanged, so
    /// reassigning the same step starts its coroutine again.
    /// </summary>
    public NewUserGuideStep mStep
    {
        get
        {
           return _step;
        }
        set
        {
            _step = value;
            SetUpStep();
        }
    }
	
	
	
	/// <summary>
	/// Tutorial reward table with two entries, refilled by CreatePrize on every GetPrizeTable call.
	/// </summary>
	public TFileBonusPrizeDataC[] PrizeItem;
	/// <summary>
	/// Selects what CreatePrize writes: below 2 fills both entries, exactly 2 moves the second
	/// bundle into entry 0, and anything higher only zeroes one item value. From 3 upward
	/// GetPrizeTable also returns entry 0 for every index.
	/// </summary>
	public int PrizeFlag = 0;
	
    /// <summary>
    /// Left, right, upper and lower blockers around the open rectangle. They are created inactive
    /// by InitializeBlockadeObject and recreated on demand if any is missing.
    /// </summary>
    private BoxCollider mBlockadeL;
    private BoxCollider mBlockadeR;
    private BoxCollider mBlockadeU;
    private BoxCollider mBlockadeD;

    /// <summary>
    /// Maps each handled step to its coroutine. InitializeOpenAreas must create it before mStep is
    /// first assigned, because the setter reads it.
    /// </summary>
    private Dictionary<NewUserGuideStep, Func> mStateInit;


    #region 初始化
    /// <summary>
    /// Builds the singleton once: creates a GameObject, parents it under MGameSys.Self.Anchor2D
    /// when that exists, creates the blockers and the empty step map, then assigns mStep and fills
    /// the map. The order matters: setting mStep runs SetUpStep, which reads mStateInit, so the
    /// dictionary has to exist first.
    /// </summary>
    public static void InitInstance()
    {
        if (_self == null)
        {
            GameObject o = new GameObject("NewUserGuide");
            _self = o.AddComponent<MNewUserGuide>();
            // Without the 2D anchor the guide object stays at the scene root with its default
            // scale.
            if (MGameSys.Self != null && MGameSys.Self.Anchor2D != null)
            {
                MGameSys.Self.Anchor2D.AddChild(_self.gameObject);
                _self.LocalScale(Vector3.one);
            }

            _self.InitializeBlockadeObject();
            _self.InitializeOpenAreas();

            // At this point the map is empty, so SetUpStep takes its else branch and only turns
            // the blockade off.
            _self.mStep = NewUserGuideStep.None;
            CreateFuncMap();
            _self.mIsDuringPlayerName = false;
        }
    }

    public Rect mMarkRect;

    /// <summary>
    /// Never returns null: the singleton is created on first access and again on the first access
    /// after FreeInstance.
    /// </summary>
    public static MNewUserGuide Self
    {
        get
        {
            InitInstance();
            return _self;
        }
    }

    /// <summary>
    /// Starts freeing the teaching manager without awaiting it, destroys the guide object together
    /// with its child blockers, and clears _self. The next Self access therefore builds a fresh
    /// instance with a new step map and step None.
    /// </summary>
    public static void FreeInstance()
    {
        if (_self != null)
        {
            MGameSys.DoStartCoroutine(TNewbieTeachMgr.Free());

            Destroy(_self.gameObject);
            _self = null;
        }
    }
    #endregion

    /// <summary>
    /// Fills PrizeItem according to PrizeFlag. Entries are written in place on the array elements;
    /// the array itself is allocated only when null, so later calls overwrite the same two entries.
    /// </summary>
    public void CreatePrize()
    {
        if(PrizeItem == null)
            PrizeItem = new TFileBonusPrizeDataC[2];
        //第一轮奖励 精英部队大礼包
        if(PrizeFlag < 2)
        {
            // First entry: two items, the first chosen by the switch on mFirstSoldierID below and
            // the second carrying the first soldier's ID as its value. The second entry gets a
            // single item.
            PrizeItem[0].ID = 1;
            PrizeItem[0].RKind = 3;
            PrizeItem[0].Num = 2;
            PrizeItem[0].ItemAy = new TFileBonusData[2];
            PrizeItem[0].ItemAy[0].TitleID = 235082;
            PrizeItem[0].ItemAy[0].ExplainID = 235083;
            PrizeItem[0].ItemAy[0].RValue = 2;
            PrizeItem[0].ItemAy[0].IKind = 7;
            PrizeItem[0].ItemAy[0].SP = 1;
			
			// Only soldier IDs 9, 1, 5 and 10028 set a value; for any other mFirstSoldierID the
			// item keeps IValue 0, because ItemAy was reallocated just above.
			switch (GManData.mFirstSoldierID)
            {
                case 9:
					PrizeItem[0].ItemAy[0].IValue = 2419;
					break;
				case 1:
					PrizeItem[0].ItemAy[0].IValue = 2215;
					break;
				case 5:
					PrizeItem[0].ItemAy[0].IValue = 2416;
					break;
                case 10028:
					PrizeItem[0].ItemAy[0].IValue = 2052;
					break;
			}
			
            PrizeItem[0].ItemAy[1].TitleID = 235084;
            PrizeItem[0].ItemAy[1].ExplainID = 235085;
            PrizeItem[0].ItemAy[1].RValue = 3;
            PrizeItem[0].ItemAy[1].IKind = 6;
            PrizeItem[0].ItemAy[1].SP = 0;
            PrizeItem[0].ItemAy[1].IValue = GManData.mFirstSoldierID;

            //第二轮奖励 按钮圣衣礼包
            PrizeItem[1].ID = 2;
            PrizeItem[1].RKind = 5;
            PrizeItem[1].Num = 1;
            PrizeItem[1].ItemAy = new TFileBonusData[1];
            PrizeItem[1].ItemAy[0].TitleID = 235086;
            PrizeItem[1].ItemAy[0].ExplainID = 235087;
            PrizeItem[1].ItemAy[0].RValue = 9002;
            PrizeItem[1].ItemAy[0].IKind = 5;
            PrizeItem[1].ItemAy[0].SP = 0;
            PrizeItem[1].ItemAy[0].IValue = 1;
            PrizeItem[1].ItemAy[0].MarkID = 245;
        }else if(PrizeFlag == 2)
        {
            // With PrizeFlag 2, entry 0 receives the same single-item contents the first branch
            // gives entry 1, and entry 1's first item value is then zeroed on the ItemAy that
            // entry already holds.
            PrizeItem[0].ID = 1;
            PrizeItem[0].RKind = 5;
            PrizeItem[0].Num = 1;
            PrizeItem[0].ItemAy = new TFileBonusData[1];
            PrizeItem[0].ItemAy[0].TitleID = 235086;
            PrizeItem[0].ItemAy[0].ExplainID = 235087;
            PrizeItem[0].ItemAy[0].RValue = 9002;
            PrizeItem[0].ItemAy[0].IKind = 5;
            PrizeItem[0].ItemAy[0].SP = 0;
            PrizeItem[0].ItemAy[0].IValue = 1;
            PrizeItem[0].ItemAy[0].MarkID = 245;

            PrizeItem[1].ItemAy[0].IValue = 0;//直接设置第二个奖励的为空
        }else
        {
            // PrizeFlag 3 or higher: only the first item value of entry 0 is zeroed and nothing
            // else is rebuilt.
            PrizeItem[0].ItemAy[0].IValue = 0;
        }
    }
	
	/// <summary>
	/// Rebuilds the table, then returns one entry. With PrizeFlag 0, idx 1 returns the single-item
	/// entry with ID 2; with PrizeFlag 3, every idx returns entry 0. While PrizeFlag is below 3,
	/// idx has to be 0 or 1.
	/// </summary>
	public TFileBonusPrizeDataC GetPrizeTable(int idx)
	{
	
        // Run on every lookup, so a change to PrizeFlag or GManData.mFirstSoldierID shows up in
        // the next result.
        CreatePrize();
        if (PrizeFlag < 3)
        {
            return PrizeItem[idx];
        }
        else
        {
            return PrizeItem[0];
        }

	}

    /// <summary>
    /// Registers one coroutine per handled step, each delegate bound to the current _self.
    /// Dictionary.Add throws on a key already present, so this may run only once per instance;
    /// InitInstance calls it only while building a new one. It does nothing when no instance
    /// exists.
    /// </summary>
    public static void CreateFuncMap()
    {
        if (_self != null)
        {
			#region 注册新手流程--创建角色过程
            _self.mStateInit.Add(NewUserGuideStep.PlayerName_Step_1, new Func(_self.WaitForCreatePlayerName_Step_1));
            _self.mStateInit.Add(NewUserGuideStep.PlayerName_Step_2, new Func(_self.WaitForCreatePlayerName_Step_2));
			#endregion
			
			_self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_1, new Func(_self.LobbyWaitToBattleStep1));
            _self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_2, new Func(_self.WaitForCkickFightBtn));
            _self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_3, new Func(_self.ClickedFightBtn));
            _self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_4, new Func(_self.WaitForCkickMissionBtn1));
            _self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_5_1, new Func(_self.WaitForFriendHelp1));
            _self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_5_2, new Func(_self.WaitForFriendHelp2));
            _self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_6, new Func(_self.WaitForSoldierInfo));
            _self.mStateInit.Add(NewUserGuideStep.Lobby_WaitToBattleStep_7, new Func(_self.WaitForWarConfirm));

            #region 注册新手流程--选主力
            _self.mStateInit.Add(NewUserGuideStep.SelectMainSoldier, new Func(_self.WaitforSelectMainSoldier));
			_self.mStateInit.Add(NewUserGuideStep.SelectMainSoldier_2, new Func(_self.SelectMainSoldierSucceed));
            #endregion
			
			#region 注册新手流程
            _self.mStateInit.Add(NewUserGuideStep.WarUI_Teach, new Func(_self.WarUITeach));
            _self.mStateInit.Add(NewUserGuideStep.War_Step_1, new Func(_self.WarStep1));
            _self.mStateInit.Add(NewUserGuideStep.War_Step_2, new Func(_self.WarStep2));
            _self.mStateInit.Add(NewUserGuideStep.War_Step_3, new Func(_self.WarStep3));
            _self.mStateInit.Add(NewUserGuideStep.War_Step_4, new Func(_self.WarStep4));
            _self.mStateInit.Add(NewUserGuideStep.War_Step_5, new Func(_self.WarStep5));
            _self.mStateInit.Add(NewUserGuideStep.War_Step_6, new Func(_self.WarStep6));
            _self.mStateInit.Add(NewUserGuideStep.War_Step_7, new Func(_self.WarStep7));
            _self.mStateInit.Add(NewUserGuideStep.RewardStep_1, new Func(_self.RewardStep1));
			#endregion

            #region 注册新手流程第二轮
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_1, new Func(_self.LobbyStep_R2_1));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_2, new Func(_self.LobbyStep_R2_2));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_3, new Func(_self.LobbyStep_R2_3));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_4, new Func(_self.LobbyStep_R2_4));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_5, new Func(_self.LobbyStep_R2_5));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_6, new Func(_self.LobbyStep_R2_6));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_7, new Func(_self.LobbyStep_R2_7));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_8, new Func(_self.LobbyStep_R2_8));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_9, new Func(_self.LobbyStep_R2_9));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run2_10, new Func(_self.LobbyStep_R2_10));
			
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_1, new Func(_self.WarStep_Run2_1));
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_2, new Func(_self.WarStep_Run2_2));
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_2_1, new Func(_self.WarStep_Run2_2_1));
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_2_2, new Func(_self.WarStep_Run2_2_2));
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_3, new Func(_self.WarStep_Run2_3));
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_4, new Func(_self.WarStep_Run2_4));
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_5, new Func(_self.WarStep_Run2_5));
			_self.mStateInit.Add(NewUserGuideStep.War_Step_Run2_6, new Func(_self.WarStep_Run2_6));
            _self.mStateInit.Add(NewUserGuideStep.RewardStep_2, new Func(_self.RewardStep2));
			#endregion
			
			#region 注册新手流程R3
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_1, new Func(_self.LobbyStep_Run3_1));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_2, new Func(_self.LobbyStep_Run3_2));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_3, new Func(_self.LobbyStep_Run3_3));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_4, new Func(_self.LobbyStep_Run3_4));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_5, new Func(_self.LobbyStep_Run3_5));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_6, new Func(_self.LobbyStep_Run3_6));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_7, new Func(_self.LobbyStep_Run3_7));
			_self.mStateInit.Add(NewUserGuideStep.Lobby_Step_Run3_8, new Func(_self.LobbyStep_Run3_8));
			#endregion
        }
    }

    /// <summary>
    /// Loads the data tables the teaching UI depends on, each awaited before the next, with
    /// TNewbieTeachMgr.Init last. If the manager already exists it finishes at once, which lets
    /// every step coroutine call it before touching TNewbieTeachMgr.Self.
    /// </summary>
    public static IEnumerator CreateTeachUI()
    {
        if (TNewbieTeachMgr.Self == null)
        {
            yield return MGameSys.DoStartCoroutine(TFacceEmotionStrData.Init());
            yield return MGameSys.DoStartCoroutine(TFileMonster.Init());
            yield return MGameSys.DoStartCoroutine(TWeapPos.Init());
            yield return MGameSys.DoStartCoroutine(TFaceTimeData.Init());
            yield return MGameSys.DoStartCoroutine(TActFaceData.Init());
            yield return MGameSys.DoStartCoroutine(TFileFormation.Init());
            yield return MGameSys.DoStartCoroutine(TAnimEvent.Init());
            yield return MGameSys.DoStartCoroutine(TNewbieTeachMgr.Init());
        }
    }

    /// <summary>
    /// Every step coroutine yields on this before it reads TNewbieTeachMgr.Self.mUI, so the manager
    /// exists by the time the fields are set.
    /// </summary>
    public static IEnumerator CheckTeachUIEnable()
    {
        yield return MGameSys.DoStartCoroutine(CreateTeachUI());
    }

    /// <summary>
    /// Shows the teaching UI with whatever fields the calling step has just set. Steps assign
    /// OnTeachFinish and bUnShowWhenFinish only after this has returned.
    /// </summary>
    public static IEnumerator ShowTeachUI()
    {
        yield return MGameSys.DoStartCoroutine(TNewbieTeachMgr.Self.mUI.ShowTeach());
    }

    /// <summary>
    /// Ensures the manager exists before hiding, so hiding also works when no step has shown the UI
    /// yet.
    /// </summary>
    private IEnumerator _HideTeachUI()
    {
        yield return MGameSys.DoStartCoroutine(MNewUserGuide.CheckTeachUIEnable());
        TNewbieTeachMgr.Self.mUI.UnShowNoviceTeachWithoutAnim();
    }

    /// <summary>
    /// Fire-and-forget: returns before the UI has actually been hidden.
    /// </summary>
    public void HideTeachUI()
    {
        MGameSys.DoStartCoroutine(_HideTeachUI());
    }

	void Awake()
	{

	}
	

	void Update()
    {
    }

    #region Blockade related
    /// <summary>
    /// Creates each missing blocker as a child at this object's local origin, 1000 units on every
    /// axis and inactive. Blockers that already exist are left as they are, so repeated calls are
    /// harmless.
    /// </summary>
    private void InitializeBlockadeObject()
    {
        GameObject o;
        if (mBlockadeL == null)
        {
            o = new GameObject("BlocadeL");
            o.transform.parent = this.transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;
            mBlockadeL = o.AddComponent<BoxCollider>();
            mBlockadeL.size = new Vector3(BlockadeWidth, BlockadeHeight, BlockadeDepth);
            o.SetActive(false);
        }

        if (mBlockadeR == null)
        {
            o = new GameObject("BlocadeR");
            o.transform.parent = this.transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;
            mBlockadeR = o.AddComponent<BoxCollider>();
            mBlockadeR.size = new Vector3(BlockadeWidth, BlockadeHeight, BlockadeDepth);
            o.SetActive(false);
        }

        if (mBlockadeU == null)
        {
            o = new GameObject("BlocadeU");
            o.transform.parent = this.transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;
            mBlockadeU = o.AddComponent<BoxCollider>();
            mBlockadeU.size = new Vector3(BlockadeWidth, BlockadeHeight, BlockadeDepth);
            o.SetActive(false);
        }

        if (mBlockadeD == null)
        {
            o = new GameObject("BlocadeD");
            o.transform.parent = this.transform;
            o.transform.localPosition = Vector3.zero;
            o.transform.localScale = Vector3.one;
            mBlockadeD = o.AddComponent<BoxCollider>();
            mBlockadeD.size = new Vector3(BlockadeWidth, BlockadeHeight, BlockadeDepth);
            o.SetActive(false);
        }
    }
	
	/// <summary>
	/// A zero rectangle at the origin leaves no gap: the left and right blockers span x from -1000
	/// to 1000 within y of plus or minus 500, and the upper and lower ones span y from -1000 to
	/// 1000 within x of plus or minus 500.
	/// </summary>
	public void MarkFullScreen()
    {
		Rect ins = new Rect(0,0,0,0);
		SetUpBlockade(ins);
		SwitchBlockade(true);
    }
	
	/// <summary>
	/// Opens the gap at mMarkRect; every step assigns mMarkRect immediately before calling this.
	/// </summary>
	public void MarkArea()
    {
		SetUpBlockade(mMarkRect);
		SwitchBlockade(true);
    }
	
	/// <summary>
	/// Turns all four blockers off without moving them, so the next MarkArea or MarkFullScreen call
	/// positions them again.
	/// </summary>
	public void DeMarkArea()
    {
		SwitchBlockade(false);
    }
	
    /// <summary>
    /// Starts the handler for _step if one is registered, otherwise disables the blockade. A
    /// handler that neither marks an area nor the full screen keeps whatever blockade the previous
    /// step left.
    /// </summary>
    private void SetUpStep()
    {
        if (mStateInit.ContainsKey(_step))
        {
			MGameSys.DoStartCoroutine(mStateInit[_step]());
        }
        else
        {
            SwitchBlockade(false);
        }
    }

    private void InitializeOpenAreas()
    {
        mStateInit = new Dictionary<NewUserGuideStep, Func>();
    }

    /// <summary>
    /// Activates or deactivates all four blockers, first recreating any that has been destroyed.
    /// </summary>
    public void SwitchBlockade(bool iSwitch)
    {
        if (mBlockadeL == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeL.gameObject.SetActive(iSwitch);
        
		if (mBlockadeR == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeR.gameObject.SetActive(iSwitch);
        
		if (mBlockadeU == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeU.gameObject.SetActive(iSwitch);
        
		if (mBlockadeD == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeD.gameObject.SetActive(iSwitch);
    }
    /// <summary>
    /// Places the blockers so that each inner face lies on one edge of iOpenArea. Example with
    /// Rect(-315, -475, 90, 90): left centred at x -815 ending at -315, right at x 275 starting at
    /// -225, upper at y 115 starting at -385, lower at y -975 ending at -475, leaving the 90 by 90
    /// square open. Left and right sit at y 0 and upper and lower at x 0, so each covers only 500
    /// units either side of the origin on its other axis.
    /// </summary>
    private void SetUpBlockade(Rect iOpenArea)
    {
        if (mBlockadeL == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeL.center = new Vector3(iOpenArea.xMin - ((BlockadeWidth) / 2), 0, 0);
		
		if (mBlockadeR == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeR.center = new Vector3(iOpenArea.xMax + ((BlockadeWidth) / 2), 0, 0);
		
		if (mBlockadeU == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeU.center = new Vector3(0, iOpenArea.yMax + ((BlockadeWidth) / 2), 0);
        
		if (mBlockadeD == null)
        {
            InitializeBlockadeObject();
        }
        mBlockadeD.center = new Vector3(0, iOpenArea.yMin - ((BlockadeWidth) / 2), 0);
        
    }
    #endregion
	
	#region PlayerName
    /// <summary>
    /// Finish callback of the first name step. Opens the character-creation UI matching
    /// CSystem.cLoginMapType; DEFAULT_MAP and any unrecognised type both use CreatPlayerBuild.
    /// </summary>
    public void OpenPlayerName()
    {
        if (CSystem.cLoginMapType == (int)CSystem.LoginType.NEW_LOGIN_MAP)
        {
            MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.CreateSLGPlayerBuild());
        }
        else if (CSystem.cLoginMapType == (int)CSystem.LoginType.NEW_SELECT_MAP)
        {
            MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.CreatPlayerBuild2());
        }
        else if (CSystem.cLoginMapType == (int)CSystem.LoginType.DEFAULT_MAP)
        {
            MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.CreatPlayerBuild());
        }
        else
        {
            MGameSys.DoStartCoroutine(TLoginManager.Self.mUI.CreatPlayerBuild());
        }
    }
	
	/// <summary>
	/// Finish callback of the second name step. For NEW_LOGIN_MAP a two-button box asks whether to
	/// skip the teaching and both answers create the player; other map types hand over to the name
	/// UI's select button.
	/// </summary>
	public void OpenSelectBtn()
    {
        if(CSystem.cLoginMapType ==  (int)CSystem.LoginType.NEW_LOGIN_MAP)
        {
            // Set before the box opens; whichever button handler runs then writes the final value.
            CSystem.sNewPlayerFlag = true;
            TInfoBoxData CreateData = new TInfoBoxData(
                eBoxType.TwoBtn,
                TUITextManager.Self.GetUIText(34),
                TUITextManager.Self.GetUIText(35),
                string.Empty,
                TUITextManager.Self.GetUIText(33),
                new TOnEvent(SkipTeaching),
                new TOnEvent(NoSkipTeaching),
                true, true, true, string.Empty,null
                );

            MInfoBox.Self.ShowBox(CreateData);
        }
        else
        {
            TCreatPlayerManager.Self.mPlayerNameUI.PlayerNameToSelectBtn();
        }
        
    }

    /// <summary>
    /// Creates the player from the typed name with fixed Sex, Feature and PlayerKind values and
    /// clears sNewPlayerFlag. NoSkipTeaching sends the same request but keeps the flag set.
    /// </summary>
    void SkipTeaching()
    {
        TCreateRole param;
        param = new TCreateRole();
        CSystem.sNewPlayerFlag = false;
        // The name is read straight from the input field; no check is made here, so an empty entry
        // is sent as it is.
        param.Name = TCreatPlayerManager.Self.mPlayerNameUI.mInPutName.text;
        param.Sex = 1;
        param.Feature = 1;
        param.PlayerKind = 0;
        GMsgCreatePlayer.Send_CreatePlayer_Msg(param);
    }

    /// <summary>
    /// Identical to SkipTeaching except that sNewPlayerFlag is set to true.
    /// </summary>
    void NoSkipTeaching()
    {
        TCreateRole param;
        param = new TCreateRole();
        CSystem.sNewPlayerFlag = true;
        param.Name = TCreatPlayerManager.Self.mPlayerNameUI.mInPutName.text;
        param.Sex = 1;
        param.Feature = 1;
        param.PlayerKind = 0;
        GMsgCreatePlayer.Send_CreatePlayer_Msg(param);
    }

    #endregion
    #region 06-場景清空.
    /// <summary>
    /// Returns from battle to the lobby in a fixed order, each step awaited before the next: open
    /// the connection indicator, initialise NPCs, free the reward screen, finish the map change,
    /// free asset bundles, then unload unused assets. The marquee is enlarged only when the main UI
    /// exists, is active and GManData.bRecieveMsg is set.
    /// </summary>
    public IEnumerator GameToLobbyContinue()
	{
       
        TConnectManager.Self.Open(true, (int)TConnectManager.State.NORMAL);
        yield return MGameSys.DoStartCoroutine(MNpcManager.Init());
        yield return MGameSys.DoStartCoroutine(TClearRewardManager.Free());

		yield return MGameSys.DoStartCoroutine( MMapChanSys.Self.GameToLobbyFinish() );
		yield return MGameSys.DoStartCoroutine(GAssetDLoad.FreeBundle());
		yield return Resources.UnloadUnusedAssets();
		if(TMainUIManger.Self != null && TMainUIManger.Self.mUI != null && TMainUIManger.Self.mUI.gameObject.activeSelf)
		{
			if(GManData.bRecieveMsg)
			{
				TMainUIManger.Self.mUI.MarqueeDoubleSize();
			}
		}
		
	}
	#endregion
	#region 23-結算結束.
	/// <summary>
	/// Finish callback of both reward steps; clears the reward UI's newbie flag.
	/// </summary>
	public void RewardUIContinue()
	{
        TClearRewardManager.Self.mUI.bShowNewbieUI = false;
    }
	#endregion

	/// <summary>
	/// Finish callback for steps that staged mTmpStep; assigning mStep starts the staged step's
	/// coroutine. Example: WarStep1 stages War_Step_2, so finishing its text starts WarStep2.
	/// </summary>
	public void GoToNextStep()
	{
		mStep = mTmpStep;
	}
	
	/// <summary>
	/// Puzzle setup for WarStep3: hides every element button, shows only indices 4 and 5, and
	/// points PuzzleTravel at the two-entry path with progress reset to 0. mEleBtn must have at
	/// least six buttons.
	/// </summary>
	public void SetPuzzleDrag_1()
	{
		for(int i=0;i<Puzzle.Self.mEleBtn.Length;i++)
        { 
            Puzzle.Self.mEleBtn[i].gameObject.SetActive(false);
		}
		
        Puzzle.Self.mEleBtn[4].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[5].gameObject.SetActive(true);
		
        bTravelFinish = false;
        NowPuzzleTravelStep = 0;
        TravelStepLen = PuzzleTravelAy1.Length;
        PuzzleTravel = PuzzleTravelAy1;
	}
	
	/// <summary>
	/// Setup for WarStep5 on the same pattern: buttons 7, 12 and 13 and the three-entry path.
	/// </summary>
	public void SetPuzzleDrag_2()
	{
		for(int i=0;i<Puzzle.Self.mEleBtn.Length;i++)
        { 
            Puzzle.Self.mEleBtn[i].gameObject.SetActive(false);
		}
		
        Puzzle.Self.mEleBtn[7].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[12].gameObject.SetActive(true);
		Puzzle.Self.mEleBtn[13].gameObject.SetActive(true);
		
        bTravelFinish = false;
        NowPuzzleTravelStep = 0;
        TravelStepLen = PuzzleTravelAy2.Length;
        PuzzleTravel = PuzzleTravelAy2;
	}
	
	/// <summary>
	/// Setup for WarStep7: buttons 25, 26, 20, 14 and 15 and the five-entry path, so mEleBtn needs
	/// at least 27 buttons.
	/// </summary>
	public void SetPuzzleDrag_3()
	{
		for(int i=0;i<Puzzle.Self.mEleBtn.Length;i++)
        { 
            Puzzle.Self.mEleBtn[i].gameObject.SetActive(false);
		}
		
        Puzzle.Self.mEleBtn[25].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[26].gameObject.SetActive(true);
		Puzzle.Self.mEleBtn[20].gameObject.SetActive(true);
		Puzzle.Self.mEleBtn[14].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[15].gameObject.SetActive(true);
		
        bTravelFinish = false;
        NowPuzzleTravelStep = 0;
        TravelStepLen = PuzzleTravelAy3.Length;
        PuzzleTravel = PuzzleTravelAy3;
	}
	
	/// <summary>
	/// Same pattern with buttons 23, 22, 21, 15, 9, 3 and 2 and the seven-entry path.
	/// </summary>
	public void SetPuzzleDrag_4()
	{
		for(int i=0;i<Puzzle.Self.mEleBtn.Length;i++)
        { 
            Puzzle.Self.mEleBtn[i].gameObject.SetActive(false);
		}
		
        Puzzle.Self.mEleBtn[23].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[22].gameObject.SetActive(true);
		Puzzle.Self.mEleBtn[21].gameObject.SetActive(true);
		Puzzle.Self.mEleBtn[15].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[9].gameObject.SetActive(true);
		Puzzle.Self.mEleBtn[3].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[2].gameObject.SetActive(true);
		
        bTravelFinish = false;
        NowPuzzleTravelStep = 0;
        TravelStepLen = PuzzleTravelAy4.Length;
        PuzzleTravel = PuzzleTravelAy4;
	}

    /// <summary>
    /// Same pattern with buttons 20 and 19 and the two-entry path.
    /// </summary>
    public void SetPuzzleDrag_5()
    {
        for (int i = 0; i < Puzzle.Self.mEleBtn.Length; i++)
        {
            Puzzle.Self.mEleBtn[i].gameObject.SetActive(false);
        }

        Puzzle.Self.mEleBtn[20].gameObject.SetActive(true);
        Puzzle.Self.mEleBtn[19].gameObject.SetActive(true);

        bTravelFinish = false;
        NowPuzzleTravelStep = 0;
        TravelStepLen = PuzzleTravelAy5.Length;
        PuzzleTravel = PuzzleTravelAy5;
    } 

    /// <summary>
    /// Fixed drag paths, one per SetPuzzleDrag method; the chosen array's length becomes
    /// TravelStepLen.
    /// </summary>
    public sRange[] PuzzleTravelAy1 =
	{
		new sRange(5,5),
		new sRange(4,5)
	};
	
	public sRange[] PuzzleTravelAy2 =
	{
		new sRange(1,6),
		new sRange(1,7),
		new sRange(0,7)
	};
	
	public sRange[] PuzzleTravelAy3 =
	{
		new sRange(1,9),
		new sRange(2,9),
		new sRange(2,8),
		new sRange(2,7),
		new sRange(3,7)
	};
	
	public sRange[] PuzzleTravelAy4 =
	{
		new sRange(5,8),
		new sRange(4,8),
		new sRange(3,8),
		new sRange(3,7),
		new sRange(3,6),
		new sRange(3,5),
		new sRange(2,5)
	};
	
	public sRange[] PuzzleTravelAy5 =
	{
        new sRange(2,8),
		new sRange(1,8)
	};
	
	/// <summary>
	/// Progress through PuzzleTravel. The SetPuzzleDrag methods only reset it to 0 with
	/// bTravelFinish false; nothing in this class advances it.
	/// </summary>
	public int NowPuzzleTravelStep = 0;
	public int TravelStepLen = 0;
	public bool bTravelFinish = false;
	public sRange[] PuzzleTravel;
	
	/// <summary>
	/// First name step: shows the teacher with a full mask and, when the teaching finishes, hides
	/// it without animation and opens character creation. It sets no mUI.mStep, so the text step
	/// already selected in the UI is used.
	/// </summary>
	private IEnumerator WaitForCreatePlayerName_Step_1()
    {
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = OpenPlayerName;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = true;
        TNewbieTeachMgr.Self.mUI.bUnShowAnimUse = false;
    }
	
	/// <summary>
	/// Closes the name UI and returns to the title before showing the second name text at a fixed
	/// lower position; finishing it runs OpenSelectBtn.
	/// </summary>
	private IEnumerator WaitForCreatePlayerName_Step_2()
    {
        TCreatPlayerManager.Self.mPlayerNameUI.UnShow();
		TLoginManager.Self.mUI.ReturnTitle(null,null);
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
        TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-15f, -280f, -700f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.PlayerName_Step_2;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = OpenSelectBtn;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = true;
        TNewbieTeachMgr.Self.mUI.bUnShowAnimUse = false;
    }
	
	#region 主力兵種選擇
	/// <summary>
	/// Shows the main-soldier selection text and keeps it on screen, with no finish callback and no
	/// auto-hide. The title back button is hidden only after the UI has been shown.
	/// </summary>
	private IEnumerator WaitforSelectMainSoldier()
    {
		TCreatPlayerManager.Self.mPlayerNameUI.UnShow();
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
        TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-15f, 313f, -702f);
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.SelectMainSoldier;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
        TNewbieTeachMgr.Self.mUI.bUnShowAnimUse = false;
		TLoginManager.Self.mUI.FindChild("Title/BackBtn").gameObject.SetActive( false );

	}
	
	#region 選完主力兵種後流程
	/// <summary>
	/// Hides the teaching UI once a main soldier has been chosen; the final yield of a plain value
	/// waits one more frame.
	/// </summary>
	private IEnumerator SelectMainSoldierSucceed()
    {
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.UnShowNoviceTeachWithoutAnim();
		yield return true;
	}
	#endregion
	
	#endregion
	
	/// <summary>
	/// Lobby intro: blocks the whole screen, hides the lobby Plane object and shows the intro text
	/// with a large mask, then stages Lobby_WaitToBattleStep_2 so finishing the text moves on.
	/// </summary>
	private IEnumerator LobbyWaitToBattleStep1()
    {
        MarkFullScreen();
		MLobbyMap.Self.mMapObj.FindChild("Plane").gameObject.SetActive ( false );
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
        TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = false;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-187f, -4f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(3060f, 2696f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_WaitToBattleStep_1;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		// Staged after ShowTeachUI returns and just before the callback that reads it is assigned.
		mTmpStep = NewUserGuideStep.Lobby_WaitToBattleStep_2;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
        TNewbieTeachMgr.Self.mUI.bUnShowAnimUse = false;
    }
	
	/// <summary>
	/// Opens a 90 by 90 gap with a downward finger and text Lobby_WaitToBattleStep_2. With no
	/// finish callback, this step lasts until mStep is assigned elsewhere.
	/// </summary>
	private IEnumerator WaitForCkickFightBtn()
    {
		MLobbyMap.Self.mMapObj.FindChild("Plane").gameObject.SetActive( false );
		mMarkRect = new Rect(-315f, -475, 90f, 90f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
        TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-249f, -558.2f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-263f, -425.8f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2123f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_WaitToBattleStep_2;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
        TNewbieTeachMgr.Self.mUI.bUnShowAnimUse = false;	
	}
	
	/// <summary>
	/// Only hides the teaching UI; the blockade left by the previous step is not changed.
	/// </summary>
	private IEnumerator ClickedFightBtn()
    {
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		
        TNewbieTeachMgr.Self.mUI.UnShowNoviceTeachWithoutAnim();
	}
	
	/// <summary>
	/// Opens a wide 610 by 100 strip and shows only a left-pointing finger with the teacher hidden;
	/// no text step is set and there is no finish callback.
	/// </summary>
	private IEnumerator WaitForCkickMissionBtn1()
    {
		mMarkRect = new Rect(-304f, 103, 610f, 100f);
		MarkArea();
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(267.8f, -74.1f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 158f, -200f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2638f, 2153f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	

	
	/// <summary>
	/// Full-screen block and full-screen mask for text Lobby_WaitToBattleStep_3; finishing it
	/// starts Lobby_WaitToBattleStep_5_2.
	/// </summary>
	private IEnumerator WaitForFriendHelp1()
    {
		MarkFullScreen();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bMaskFullScreen = true;
		TNewbieTeachMgr.Self.mUI.bShowMask = true;
        TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_WaitToBattleStep_3;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-5f, -168f, -703f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		mTmpStep = NewUserGuideStep.Lobby_WaitToBattleStep_5_2;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// Opens a strip like WaitForCkickMissionBtn1's but 117 tall instead of 100, with a left
	/// finger; no finish callback.
	/// </summary>
	private IEnumerator WaitForFriendHelp2()
    {
		mMarkRect = new Rect(-304f, 103, 610f, 117f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(263.26f, 332.9f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 167f, -200f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2646f, 2146f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-5f, -168f, -703f);
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Opens a 200 by 90 gap with a left finger and the teacher hidden; it assigns no mask fields
	/// and sets no finish callback.
	/// </summary>
	private IEnumerator WaitForSoldierInfo()
    {
		mMarkRect = new Rect(23f, -206, 200f, 90f);
		MarkArea();
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(257.3f, -8.3f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Opens a 230 by 100 gap with a left finger and a matching mask; no finish callback.
	/// </summary>
	private IEnumerator WaitForWarConfirm()
    {
		mMarkRect = new Rect(-124f, -454f, 230f, 100f);
		MarkArea();
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(160.07f, -241.9f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-4f, -403f, -400f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2266f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	


	/// <summary>
	/// Battle UI intro that advances on a timer rather than a click: after showing the small talk
	/// frame it waits 5 seconds, frees the frame and sets mStep to War_Step_1 itself. With
	/// OnTeachFinish null, only the timer moves this step on.
	/// </summary>
	private IEnumerator WarUITeach()
    {
		MarkFullScreen();

        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 287f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2662f, 2484f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;

        yield return MGameSys.DoStartCoroutine(TNewbieTeachMgr.Self.mUI.CreateSmallTalkFrame());
		yield return MGameSys.DoStartCoroutine(TNewbieTeachMgr.Self.mUI.SetSmallTalkFrame());
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
        yield return new WaitForSeconds(5.0f);
		yield return MGameSys.DoStartCoroutine(TNewbieTeachMgr.Self.mUI.FreeSmallTalkFrame());
		// Assigning mStep here starts War_Step_1's coroutine separately; this coroutine ends right
		// after.
		mStep = NewUserGuideStep.War_Step_1;
	}
	
	/// <summary>
	/// First battle text, with the full-screen blockade WarUITeach left in place; stages
	/// War_Step_2.
	/// </summary>
	private IEnumerator WarStep1()
    {
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
        TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 287f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2662f, 2484f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_1;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		mTmpStep = NewUserGuideStep.War_Step_2;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// Second battle text with the same layout; stages War_Step_3.
	/// </summary>
	private IEnumerator WarStep2()
    {
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 287f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2662f, 2484f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_2;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		mTmpStep = NewUserGuideStep.War_Step_3;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// First puzzle drag: opens the 645 by 534 board area, sets up drag 1 before the UI loads,
	/// shows guide arrow 1 at a fixed position and counts the step in WarStepTmp after the UI has
	/// been shown.
	/// </summary>
	private IEnumerator WarStep3()
    {
		mMarkRect = new Rect(-324f, -477f, 645f, 534f);
		MarkArea();
		SetPuzzleDrag_1();
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.ShowAllowIdx = 1;
		TNewbieTeachMgr.Self.mUI.mAllowPos = new Vector3(240.9506f, 151.1847f, 0f);
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		WarStepTmp++;
	}
	
	/// <summary>
	/// Opens a 112 by 143 gap near the top with a downward finger and text War_Step_3; no finish
	/// callback.
	/// </summary>
	private IEnumerator WarStep4()
    {
		mMarkRect = new Rect(-55f, 216f, 112f, 143f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(24.1f, 561.3f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 280f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2141f, 2182f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_3;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Second puzzle drag: same board gap, drag 2 and arrow 2, then WarStepTmp is incremented.
	/// </summary>
	private IEnumerator WarStep5()
    {
		mMarkRect = new Rect(-324f, -477f, 645f, 534f);
		MarkArea();
		SetPuzzleDrag_2();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.ShowAllowIdx = 2;
		TNewbieTeachMgr.Self.mUI.mAllowPos = new Vector3(-184.2563f, -23.6226f, 0f);
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		WarStepTmp++;
	}
	
	/// <summary>
	/// Full-screen block for text War_Step_4; stages War_Step_7.
	/// </summary>
	private IEnumerator WarStep6()
    {
		MarkFullScreen();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 287f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2662f, 2484f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_4;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		mTmpStep = NewUserGuideStep.War_Step_7;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// Third puzzle drag with drag 3 and arrow 3. After it, a battle that ran WarStep3, WarStep5
	/// and WarStep7 once each has WarStepTmp at 3.
	/// </summary>
	private IEnumerator WarStep7()
    {
		mMarkRect = new Rect(-324f, -477f, 645f, 534f);
		MarkArea();
		SetPuzzleDrag_3();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.ShowAllowIdx = 3;
		TNewbieTeachMgr.Self.mUI.mAllowPos = new Vector3(-18.89808f, -165.3583f, 0f);
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		WarStepTmp++;
	}
	
	
	/// <summary>
	/// Reward text with a full-screen mask; it hides itself on finish and then runs
	/// RewardUIContinue. The blockade is left as it was.
	/// </summary>
	private IEnumerator RewardStep1()
    {
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bMaskFullScreen = true;
		TNewbieTeachMgr.Self.mUI.bShowMask = true;
        TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Reward1;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = true;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = RewardUIContinue;
	}
	
	/// <summary>
	/// Second-run lobby start: opens a 91 by 118 gap with an upward finger and hides the Plane
	/// object; no text step and no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_R2_1()
    {
		mMarkRect = new Rect(95f, 207f, 91f, 118f);
		MarkArea();
		MLobbyMap.Self.mMapObj.FindChild("Plane").gameObject.SetActive ( false );
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
        TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerUp;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(190f, -61f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-187f, -4f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(3060f, 2696f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
    }
	
	/// <summary>
	/// Opens a 610 by 100 strip with a downward finger; the mask placement depends on earlier
	/// progress.
	/// </summary>
	private IEnumerator LobbyStep_R2_2()
    {
		mMarkRect = new Rect(-304f, 110f, 610f, 100f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(248.45f, 36.73f, 0f));
			// WarStepTmp above 3 together with PrizeFlag 2 puts the mask higher (y 168, height
			// scale 2144); otherwise it sits at y 99 with scale 2302. Example: WarStepTmp 3 takes
			// the else branch whatever PrizeFlag holds.
			if (WarStepTmp > 3 && PrizeFlag ==2)
            {
				TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-187f, 168f, -100f);
				TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(3060f, 2144f, 1f);
			}
            else
            {
				TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-187f, 99f, -100f);
				TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(3060f, 2302f, 1f);
			}
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Timed step: blocks the full screen, shows the mask, waits 1.5 seconds, switches the main UI
	/// back to the lobby and then sets mStep to Lobby_Step_Run2_4 itself.
	/// </summary>
	private IEnumerator LobbyStep_R2_3()
    {
		MarkFullScreen();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-187f, 99f, -100f);
		TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(3060f, 2302f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		yield return new WaitForSeconds(1.5f);
		TMainUIManger.Self.mUI.ToLobby();
		mStep = NewUserGuideStep.Lobby_Step_Run2_4;
	}
	
	/// <summary>
	/// Opens a 90 by 87 gap with a downward finger and text Lobby_Step_Run2_1 and hides the Plane
	/// again; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_R2_4()
    {
		mMarkRect = new Rect(-207f, -472f, 90f, 87f);
		MarkArea();
		MLobbyMap.Self.mMapObj.FindChild("Plane").gameObject.SetActive( false );
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-141f, -563f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-154.6f, -425.8f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2123f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_Step_Run2_1;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
	}
	
	/// <summary>
	/// Opens a 598 by 107 strip with a left finger and the teacher hidden; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_R2_5()
    {
		mMarkRect = new Rect(-299f, -147f, 598f, 107f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(271.1f, -320.8f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, -94f, -200f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2646f, 2146f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Opens a 97 by 99 gap near the upper left with a downward finger; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_R2_6()
    {
		mMarkRect = new Rect(-292f, 127, 97f, 99f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-227.4f, 45.4f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-240f, 176f, -200f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2146f, 2146f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Gap, finger and mask all shift left when WarStepTmp is above 3: gap x from -158 to -283 and
	/// mask x from -101 to -226 (both 125 units), finger x from 26.9 to -101.9. Example: WarStepTmp
	/// 3 uses the first set of positions.
	/// </summary>
	private IEnumerator LobbyStep_R2_7()
    {
	    if(WarStepTmp <= 3)
		    mMarkRect = new Rect(-158f, -80f, 115f, 63f);
	    else
	        mMarkRect = new Rect(-283, -80f, 115f, 63f);
		MarkArea();
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		if(WarStepTmp <= 3)
        {
			TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(26.9f, -274.4f, 0f));
			TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-101f, -47f, -200f);
		}
        else
        {
			TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-101.9f, -274.4f, 0f));
			TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-226f, -47f, -200f);
		}
		
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2155f, 2130f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Opens a 102 by 108 gap with a downward finger; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_R2_8()
    {
		mMarkRect = new Rect(-158.5f, 73f, 102f, 108f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-97.5f, 8.2f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-115f, 114f, -200f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2140f, 2190f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Same pattern with a 101 by 101 gap slightly higher and further left.
	/// </summary>
	private IEnumerator LobbyStep_R2_9()
    {
		mMarkRect = new Rect(-179f, 137f, 101f, 101f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-109.9f, 62.5f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-129f, 185f, -200f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2146f, 2146f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Reuses the gap of WaitForCkickFightBtn, Rect(-315, -475, 90, 90), and writes 1 into the
	/// first equip slot of the player's first item before the UI loads, then shows text
	/// Lobby_Step_Run2_2; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_R2_10()
    {
		mMarkRect = new Rect(-315f, -475, 90f, 90f);
		MarkArea();
		GManData.mPlayer.ItemAy[0].EquipAy[0] = 1;
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-248f, -556.7f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-263.07f, -425.8f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2123f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_Step_Run2_2;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.bUnShowAnimUse = false;
	}
	
	
	
	/// <summary>
	/// Second-run battle intro: full-screen block and text War_Step_Run2_1; stages War_Step_Run2_2.
	/// </summary>
	private IEnumerator WarStep_Run2_1()
    {
		MarkFullScreen();
        yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 287f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2662f, 2484f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_Run2_1;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		mTmpStep = NewUserGuideStep.War_Step_Run2_2;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// Opens the board gap with arrow index -1 and a downward finger and increments WarStepTmp
	/// after showing. It calls no SetPuzzleDrag method, so PuzzleTravel and its progress stay as
	/// they were.
	/// </summary>
	private IEnumerator WarStep_Run2_2()
    {
		mMarkRect = new Rect(-324f, -477f, 645f, 534f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.ShowAllowIdx = -1;
		TNewbieTeachMgr.Self.mUI.mAllowPos = new Vector3(121.672f, 0f, 0f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-247f, 250f, 0f));
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		WarStepTmp++;
	}
	
	/// <summary>
	/// Full-screen text War_Step_Run2_1_1 with the finger hidden, though its direction and position
	/// are still set; stages War_Step_Run2_2_2.
	/// </summary>
	private IEnumerator WarStep_Run2_2_1()
    {
		MarkFullScreen();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 287f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2662f, 2484f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_Run2_1_1;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		TNewbieTeachMgr.Self.mUI.bShowFinger = false;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-240f, 250f, 0f));
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		mTmpStep = NewUserGuideStep.War_Step_Run2_2_2;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// Same board gap as WarStep_Run2_2, but the finger is at (78, 140) and WarStepTmp is not
	/// incremented.
	/// </summary>
	private IEnumerator WarStep_Run2_2_2()
    {
		mMarkRect = new Rect(-324f, -477f, 645f, 534f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.ShowAllowIdx = -1;
		TNewbieTeachMgr.Self.mUI.mAllowPos = new Vector3(121.672f, 0f, 0f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(78f, 140f, 0f));
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Full-screen text War_Step_Run2_2; stages War_Step_Run2_4.
	/// </summary>
	private IEnumerator WarStep_Run2_3()
    {
		MarkFullScreen();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(0f, 287f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2662f, 2484f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_Run2_2;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		TNewbieTeachMgr.Self.mUI.bShowFinger = false;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-240f, 250f, 0f));
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		mTmpStep = NewUserGuideStep.War_Step_Run2_4;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// Sets mSkillRound of the first pet button to 1 before the UI loads, shows a downward finger
	/// at (-139, 250) over the board gap and increments WarStepTmp after showing.
	/// </summary>
	private IEnumerator WarStep_Run2_4()
    {
		mMarkRect = new Rect(-324f, -477f, 645f, 534f);
		MarkArea();
		Puzzle.Self.mPetBtn[0].mSkillRound = 1;
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.ShowAllowIdx = -1;
		TNewbieTeachMgr.Self.mUI.mAllowPos = new Vector3(-77.26855f, -173.274f, 0f);
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-139f, 250f, 0f));
        yield return MGameSys.DoStartCoroutine(ShowTeachUI());
        TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		WarStepTmp++;
	}
	
	/// <summary>
	/// Opens a 105 by 105 gap at the upper left with a downward finger and text War_Step_Run2_3; no
	/// finish callback.
	/// </summary>
	private IEnumerator WarStep_Run2_5()
    {
		mMarkRect = new Rect(-324f, 77f, 105f, 105f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-266f, 127f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2125f, 2124f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-239f, 373.2f, 0f));
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.War_Step_Run2_3;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Opens a 130 by 70 gap with a left finger and the teacher hidden; no finish callback.
	/// </summary>
	private IEnumerator WarStep_Run2_6()
    {
		mMarkRect = new Rect(9f, -135f, 130f, 70f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(8f, -15f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2125f, 2124f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(230.6f, 53.12526f, 0f));
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Second reward text; like RewardStep1 it hides itself on finish and runs RewardUIContinue,
	/// and after showing it writes 9003 into GManData.mPlayer.NFID.
	/// </summary>
	private IEnumerator RewardStep2()
    {
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bMaskFullScreen = true;
		TNewbieTeachMgr.Self.mUI.bShowMask = true;
        TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Reward2;
		TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-20f, -153f, -699f);
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = true;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = RewardUIContinue;
		GManData.mPlayer.NFID = 9003;
	}
	
	/// <summary>
	/// Writes the first soldier into player item slot 6 at level 1 before the UI loads. For soldier
	/// IDs 1, 5 and 9 it also calls GMark.Is on EMK with index 0, 4 or 7 and sets FWP to 1, 5 or 8;
	/// any other ID gets only ID and Lv. mItemDataChanged is set in every case.
	/// </summary>
	private IEnumerator LobbyStep_Run3_1()
    {
		mMarkRect = new Rect(-207f, -472f, 90f, 87f);
		MarkArea();
		GManData.mPlayer.ItemAy[6].ID = GManData.mFirstSoldierID;
		GManData.mPlayer.ItemAy[6].Lv = 1;
		if(GManData.mFirstSoldierID == 1)
		{
			GMark.Is(ref GManData.mPlayer.ItemAy[6].EMK,0,true);
			GManData.mPlayer.ItemAy[6].FWP = 1;
		}else if(GManData.mFirstSoldierID == 5)
		{
			GMark.Is(ref GManData.mPlayer.ItemAy[6].EMK,4,true);
			GManData.mPlayer.ItemAy[6].FWP = 5;
		}else if(GManData.mFirstSoldierID == 9)
		{
			GMark.Is(ref GManData.mPlayer.ItemAy[6].EMK,7,true);
			GManData.mPlayer.ItemAy[6].FWP = 8;
		}
		
		GManData.mItemDataChanged = true;
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-141f, -563f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-154.6f, -425.8f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2123f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_R3_1;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
	}
	
	/// <summary>
	/// Opens a 100 by 100 gap at the left with a left finger; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_Run3_2()
    {
		mMarkRect = new Rect(-296f, 10f, 100f, 100f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-122.7f, -171f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-242.5f, 54.2f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2141f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
	}
	
	/// <summary>
	/// Opens a 150 by 110 gap at the lower right with a downward finger; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_Run3_3()
    {
		mMarkRect = new Rect(169f, -331f, 150f, 110f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(260.6f, -385.6873f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(241.5f, -278.2f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2141f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
	}
	
	/// <summary>
	/// Full-screen text Lobby_R3_2; stages Lobby_Step_Run3_5 and, once the UI has been shown,
	/// activates the BreakThrough child of the soldier power-mix UI. It does not assign
	/// bUnShowWhenFinish, so the value left by the previous step applies.
	/// </summary>
	private IEnumerator LobbyStep_Run3_4()
    {
		MarkFullScreen();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, -1f, -701f);
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(165.165f, 191.1069f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2197f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_R3_2;
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		mTmpStep = NewUserGuideStep.Lobby_Step_Run3_5;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
		TSoldierPowerMixManager.Self.mUI.FindChild("BreakThrough").gameObject.SetActive ( true );
	}
	
	/// <summary>
	/// Opens a 250 by 75 gap with a left finger; no finish callback.
	/// </summary>
	private IEnumerator LobbyStep_Run3_5()
    {
		mMarkRect = new Rect(11f, -331f, 250f, 75f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(268.306f, -513.3546f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(132f, -280.96f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2276f, 2130f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
	}
	
	/// <summary>
	/// Full-screen text Lobby_R3_3 with the mask moved right to x 479.3; stages Lobby_Step_Run3_7.
	/// </summary>
	private IEnumerator LobbyStep_Run3_6()
    {
		MarkFullScreen();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, -1f, -701f);
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(479.3f, 191.1069f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2197f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_R3_3;
		TNewbieTeachMgr.Self.mUI.bUseTeacherFullMask = true;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		mTmpStep = NewUserGuideStep.Lobby_Step_Run3_7;
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = GoToNextStep;
	}
	
	/// <summary>
	/// Opens a 90 by 78 gap at the bottom with a downward finger and text Lobby_R3_4. Only
	/// OnTeachFinish is cleared; bUnShowWhenFinish keeps its earlier value.
	/// </summary>
	private IEnumerator LobbyStep_Run3_7()
    {
		mMarkRect = new Rect(-100f, -500, 90f, 78f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, -1f, -701f);
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-50f, -426f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2123f, 2123f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerDown;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(-35f, -322.1423f, 0f));
		TNewbieTeachMgr.Self.mUI.mStep = MNewbieTeachUI.TeachStringAyStep.Lobby_R3_4;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
	}
	
	/// <summary>
	/// Last registered step: opens a 614 by 109 strip with a left finger and, after the UI has been
	/// shown, frees the store, card, point, VIP, secret store and award managers one after another,
	/// each awaited before the next.
	/// </summary>
	private IEnumerator LobbyStep_Run3_8()
    {
		mMarkRect = new Rect(-307f, 131f, 614f, 109f);
		MarkArea();
		yield return MGameSys.DoStartCoroutine(CheckTeachUIEnable());
		TNewbieTeachMgr.Self.mUI.bShowAnimUse = false;
        TNewbieTeachMgr.Self.mUI.mShowPos = new Vector3(-12f, 227f, -701f);
		TNewbieTeachMgr.Self.mUI.bShowFinger = true;
		TNewbieTeachMgr.Self.mUI.mFingerDir = MNewbieTeachUI.FingerDir.FingerLeft;
		TNewbieTeachMgr.Self.mUI.SetFingerPos(new Vector3(268.306f, -51.85452f, 0f));
		TNewbieTeachMgr.Self.mUI.mMaskPos = new Vector3(-21f, 174.3985f, -100f);
        TNewbieTeachMgr.Self.mUI.mMaskScale = new Vector3(2707f, 2130f, 1f);
        TNewbieTeachMgr.Self.mUI.bShowMask = true;
		TNewbieTeachMgr.Self.mUI.bShowTeacher = false;
		yield return MGameSys.DoStartCoroutine(ShowTeachUI());
		TNewbieTeachMgr.Self.mUI.OnTeachFinish = null;
		TNewbieTeachMgr.Self.mUI.bUnShowWhenFinish = false;
		yield return MGameSys.DoStartCoroutine(TStoreManager.Free());
		yield return MGameSys.DoStartCoroutine(TNineEightXCardManager.Free());
		yield return MGameSys.DoStartCoroutine(TMyCardManager.Free());
		yield return MGameSys.DoStartCoroutine(TDragonCardManager.Free());
		yield return MGameSys.DoStartCoroutine(TJewelStoreManager.Free());
		yield return MGameSys.DoStartCoroutine(TBuyPointManager.Free());
		yield return MGameSys.DoStartCoroutine(TVIPInfoManager.Free());
		yield return MGameSys.DoStartCoroutine(TSecretStoreManager.Free());
		yield return MGameSys.DoStartCoroutine(TAwardManager.Free());
	}
}
