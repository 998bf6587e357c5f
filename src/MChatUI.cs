/*
 * Displays and sends chat for the world, private, system and guild channels inside one Unity
 * window. Incoming messages land in static, capped lists through the Add*MsgData methods. Set*Msg
 * then copies every entry past the matching mPre*MsgCount into a per-channel ring of pooled row
 * objects, and Set*MsgPos stacks those rows with the newest at the bottom. Init must run before
 * any other instance method, because it builds every pool, panel and button the rest reads. The
 * private history and the lock list outlive each instance and are written to per-player XML files
 * when the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;

public class MChatUI : MonoBehaviour
{
	/// <summary>
	/// Number of whisper name buttons on the private bar. Init sizes mNameBtnEventAy,
	/// mNameBtnTextAy and mNameBtnMItemAy from it, and every name-button loop stops at it.
	/// </summary>
	private const byte mMaxNameBtnCount = 3;
	private const byte cChannelCount = 4;
	/// <summary>
	/// Channel titles are fetched in Init from the UI text table. They must be filled before
	/// BuildChannelBtn runs, because it copies them onto the channel button labels.
	/// </summary>
	private string mWorldChannelText;
	private string mPrivateChannelText;
	private string mSystemChannelText;
	private string mGroupChannelText;
	private string mGuildChannelText;

	private GameObject mSecretTalkObj;
	private TextMesh mTitleName;

	private UIButtonMessage mBackBtnEvent;
	private UIButtonMessage mSendBtnEvent;
	private UIButtonMessage mFriendTalkObjBtnEvent;			//發言事件主體鈕

	private UIButtonMessage mWorldBtnEvent;
	private UIButtonMessage mPrivateBtnEvent;
	private UIButtonMessage mSystemBtnEvent;
	private UIButtonMessage mGuildBtnEvent;
	private UIButtonMessage[] mNameBtnEventAy;				//密談名稱鈕
	private TextMesh[] mNameBtnTextAy;						//密談名稱文字
	/// <summary>
	/// The MItem on each name button carries the full partner name in mFuntionName, the partner's
	/// ID in mID and a flag in mIsBool. SetNameBtnText only overwrites buttons whose flag is true
	/// and then clears it, while OpenPrivateChatUI sets the flag true on the button it picks.
	/// </summary>
	private MItem[] mNameBtnMItemAy;						//密談名稱擴充資料
	private UILabel mChannelName;
	public UIInput mInput;									//輸入的玩家
	/// <summary>
	/// Display copy of mInput.text that Update rebuilds every frame. It is trimmed to the last
	/// mWordNum measured units, coloured black, and ends in a bar while the input is selected and
	/// the blink timer is non-negative.
	/// </summary>
	public TextMesh mInputText;

	private UIPanel mPanel;									//拖曳條
	/// <summary>
	/// The Frame panel itself holds the world rows. The system, private and guild frames are clones
	/// of this same object.
	/// </summary>
	private UIDraggablePanel mWorldDragPanel;
	public eChatChannel mNowChannel = eChatChannel.World;	//目前的頻道

	private UIButtonMessage[] mFriendNameBtnEventAy;		//發言玩家鈕

	/// <summary>
	/// Shared across instances and never cleared by this class, so history survives Free and a
	/// reopened window. The Add*MsgData methods may run before Init and create the list themselves
	/// if it is missing.
	/// </summary>
	public static List<TChatData> mWorldDataList;			//世界頻道對話資料
	/// <summary>
	/// Init sizes the world row pool from this value, and SetWorldMsg and SetWorldMsgPos take every
	/// ring index modulo it. The pool length and this cap therefore have to stay equal.
	/// </summary>
	public static int mMaxWorldChatCount = 100;
	/// <summary>
	/// Index of the first entry in mWorldDataList that has not been drawn yet. SetWorldMsg starts
	/// there and sets it to Count when done. AddWorldMsgData decrements it whenever it drops the
	/// oldest entry, so it keeps pointing at the same message.
	/// </summary>
	public static int mPreWorldMsgCount = 0;				//前次世界頻道訊息數量
	/// <summary>
	/// Ring slot of the newest drawn world row. The value -1 means nothing has been drawn yet, so
	/// the first advance lands on slot 0.
	/// </summary>
	private int mWorldMsgEnd = -1;							//世界頻道結束對話物件
	/// <summary>
	/// Ring slot of the oldest live world row. It moves forward only when mWorldMsgEnd wraps onto
	/// an occupied slot.
	/// </summary>
	private int mWorldMsgStart = 0;							//世界頻道起頭對話物件
	/// <summary>
	/// Pooled rows built once in Init. Elements are written in place without construction, which
	/// works because ChatObjData is a value type. Copying an element into a local and editing that
	/// local would leave the array unchanged.
	/// </summary>
	private ChatObjData[] mWorldMsgAy;						//世界頻道對話物件陣列

	public static List<TChatData> mSystemDataList;			//系統頻道對話資料
	/// <summary>
	/// System list and pool cap. The bookkeeping matches the world fields above, except that system
	/// rows are laid out on a 173-unit pitch instead of 140.
	/// </summary>
	public static int mMaxSysChatCount = 50;
	public static int mPreSystemMsgCount = 0;				//前次系統頻道訊息數量
	private int mSystemMsgEnd = -1;							//系統頻道結束對話物件
	private int mSystemMsgStart = 0;						//系統頻道起頭對話物件
	private ChatObjData[] mSystemMsgAy;						//系統頻道對話物件陣列
	private UIDraggablePanel mSystemDragPanel;

	/// <summary>
	/// Whisper history in both directions. SetPrivateMsgPos writes bLook through the list indexer,
	/// so TChatData is a reference type. This list is what SaveDataToXml writes and LoadDataFromXml
	/// replaces.
	/// </summary>
	public static List<TChatData> mPrivateDataList;			//私密頻道對話資料
	public static int mMaxPriChatCount = 50;
	public static int mPrePrivateMsgCount = 0;				//私密頻道訊息數量
	private int mPrivateMsgAyEnd = -1;						//私密頻道結束對話物件
	private int mPrivateMsgAyStart = 0;						//私密頻道起頭對話物件
	private ChatObjData[] mPrivateMsgAy;					//私密頻道對話物件陣列
	private UIDraggablePanel mPrivateDragPanel;

	/// <summary>
	/// Guild list, capped at 100. It uses the same start, end and previously-drawn bookkeeping as
	/// the world channel.
	/// </summary>
	public static List<TChatData> mGuildDataList;			//公會頻道對話資料
	public static int mMaxGuildChatCount = 100;
	public static int mPreGuildMsgCount = 0;				//公會頻道訊息數量
	private int mGuildMsgEnd = -1;							//公會頻道結束對話物件
	private int mGuildMsgStart = 0;							//公會頻道起頭對話物件
	private ChatObjData[] mGuildMsgAy;						//公會頻道對話物件陣列
	private UIDraggablePanel mGuildDragPanel;

	/// <summary>
	/// Full name of the whisper partner currently shown; empty means no conversation is open.
	/// SendBtnEvent will not send a private message while it is empty, and SetPrivateMsgPos shows
	/// only rows whose PlayerName equals it.
	/// </summary>
	private string mPrivateTargetName = string.Empty;
	/// <summary>
	/// Rebuilt by SetPrivateNameCount from unread entries only. SetNameBtnText reads at most the
	/// first mMaxNameBtnCount names from it.
	/// </summary>
	private string[] mPrivateNameAy;						//密談目標姓名陣列
	/// <summary>
	/// Copy of the last whisper sent, handed out by GetTmpChatData. Only SendBtnEvent replaces it.
	/// </summary>
	private TChatData mTmpChatData;

	/// <summary>
	/// Holds the result of the last HaveNewMsg call, which resets it to false on every call before
	/// scanning.
	/// </summary>
	public static bool bNewPrivateMsg = false;
	public static int mNowSystemMsgCount = 0;

	private int mNowPrivateMsgCount = 0;

	/// <summary>
	/// Full name of the last whisper partner picked. PrivateBtnEvent reopens this conversation when
	/// no unread whisper is waiting. While it is empty, PrivateBtnEvent rebuilds the name bar and
	/// opens the first button's partner instead.
	/// </summary>
	private string mLastBtnName = string.Empty;

	/// <summary>
	/// File name suffixes. SaveDataToXml and LoadDataFromXml prefix them with the player's ManID,
	/// so each account reads and writes its own files.
	/// </summary>
	private static string mXmlPath = "ChatPrivateData.xml";
	private static string mLockXmlPath = "LockData.xml";

	/// <summary>
	/// Upper bound for mLockFriendList. AddLockFriend refuses to add once Count has reached it.
	/// </summary>
	public static int mMaxLockCount = 15;
	/// <summary>
	/// Names whose messages AddWorldMsgData and AddPrivateMsgData drop on arrival. System and guild
	/// messages are not checked against this list.
	/// </summary>
	public static List<TLockData> mLockFriendList;

	/// <summary>
	/// Empty label object shared by every channel. Whichever Set*MsgPos runs first creates it, and
	/// later calls move it level with the topmost row. For example, five world messages place it at
	/// y = -530 + 140 × 4 = 30.
	/// </summary>
	private GameObject mDragLimit;
	/// <summary>
	/// ID of the current whisper partner, set when a row or name button is clicked.
	/// PlusFriendBtnEvent sends a friend request to it, and a value of 0 blocks that request.
	/// </summary>
	private uint mManID = 0;

	/// <summary>
	/// The screen that was open when a system-message item link took over, with its title and its
	/// back-button target and function. ToOriginalUIandChatUI restores all four and then clears
	/// them.
	/// </summary>
	private MBaseUI mOriginalUI;
	private string mOriTitle;
	private GameObject mOriginalBackTarget;
	private string mOriginalBackFunction;
	/// <summary>
	/// Data for the soldier-info screen, built by OpenSodierInfoListEvent from the clicked item.
	/// ChatUIToSoldierInfoList reads STAR and MCN from mData for the back button.
	/// </summary>
	public TFMonsterData mTFMonsterData;
	private TFileMonsterDataC mData;

	/// <summary>
	/// Most recent incoming or loaded whisper. PrivateBtnEvent and LookNewMsg open a conversation
	/// with its speaker while unread whispers exist.
	/// </summary>
	public static TChatData mLastPrivateData;

	/// <summary>
	/// Lobby main-UI parts that are hidden while the soldier-info screen is open and shown again by
	/// ToOriginalUIandChatUI.
	/// </summary>
	private GameObject mMainUiBtn;
	private GameObject mMainUiSystem;
	
	/// <summary>
	/// The player's own ID and name, read from GManData in Init. The Set*Msg methods compare each
	/// entry's ManID with mMyManID to choose the own-message frame. mMyName is static, so
	/// LoadDataFromXml reads whatever the last Init stored.
	/// </summary>
	private uint mMyManID;
	private static string mMyName;
	private float mCursorBlinkTime = 0;								//輸入游標閃爍時間

	/// <summary>
	/// Measured in GetStringLength units, not characters, and uppercase letters count as two.
	/// LimitStringLength stops only once the limit is reached or passed, so a run of uppercase
	/// letters keeps 44 letters (88 units): 43 letters give 86, which is still below 87.
	/// </summary>
	private int mLimitWordNum = 87;									//可輸入字數上限
	/// <summary>
	/// Width of the visible input line. Once the text measures more than this, Update shows only
	/// its tail.
	/// </summary>
	private int mWordNum = 32;										//輸入文字上限
	
	/// <summary>
	/// Head picture ID that HandleFriendEvent, PrivateChatEvent and PrivateChatEventForGuild refuse
	/// to act on. SetWorldMsg also hides the plus icon for rows carrying it.
	/// </summary>
	private int GMHeadPicID = 10023;

	private bool bWaitDeleteGroupPlayer = false;
	/// <summary>
	/// Reentry guards for SetWorldMsg and SetGuildMsg. Those coroutines can yield while a head
	/// picture loads, so a second call during that wait exits at once instead of advancing the same
	/// ring twice. The running call still draws entries added meanwhile, because its loop rereads
	/// Count on every pass.
	/// </summary>
	private bool bWorldMsgRunning = false;						//世界頻道訊息繪製中
	private bool bGuildMsgRunning = false;						//公會頻道訊息繪製中

	/// <summary>
	/// Builds the whole window once per instance. It creates any missing static lists and clones
	/// the Frame panel into the system, private and guild panels. It then builds the row pools from
	/// the Frame/FriendTalk template, wires the buttons and shows the world channel. The order of
	/// these steps matters, as noted at each step below.
	/// </summary>
	public void Init()
	{
		if( mWorldDataList == null )
		{
			mWorldDataList = new List<TChatData>();
		}

		if( mSystemDataList == null )
		{
			mSystemDataList = new List<TChatData>();
		}

		if( mPrivateDataList == null )
		{
			mPrivateDataList = new List<TChatData>();
		}

		if( mLockFriendList == null )
		{
			mLockFriendList = new List<TLockData>();
		}

		if( mGuildDataList == null )
		{
			mGuildDataList = new List<TChatData>();
		}

		mNameBtnEventAy = new UIButtonMessage[mMaxNameBtnCount];
		mNameBtnTextAy = new TextMesh[mMaxNameBtnCount];
		mNameBtnMItemAy = new MItem[mMaxNameBtnCount];
		mFriendNameBtnEventAy = new UIButtonMessage[mMaxNameBtnCount];
		mPrivateNameAy = new string[0];
		mTmpChatData = new TChatData();

		mNowChannel = eChatChannel.World;
		bWaitDeleteGroupPlayer = false;
		mMyName = GManData.mPlayer.Name;
		
		BoxCollider lBoxCollider = gameObject.AddComponent<BoxCollider>("Bg");
		lBoxCollider.center = new Vector3(0,0,0);										//點選背景時不會讓下方的UI事件失效
		lBoxCollider.size = new Vector3(707.7001f, 1082.867f, 1);
		
		// World panel setup. The clip range bounds what is visible while rows scroll, and the grid
		// cell height is set to 140, the same pitch SetWorldMsgPos uses.
		mPanel = gameObject.GetComponent<UIPanel>("Frame");
		mPanel.LocalPostion(new Vector3(-1.985701f, 257f, -42.33794f));
		mPanel.clipRange = new Vector4(0,-295.0334f,650,690);
		mWorldDragPanel = gameObject.GetComponent<UIDraggablePanel>("Frame");
		mWorldDragPanel.GetComponent<UIGrid>().cellHeight = 140;

		// Each extra channel panel is a clone of Frame, made while Frame still holds only its
		// three template rows. Those rows are destroyed in the clone so it starts empty, and the
		// pools below fill it.
		mSystemDragPanel = GBuild.BuildGameObject( this.FindChild( "Frame").gameObject ).GetComponent<UIDraggablePanel>();
		mSystemDragPanel.transform.parent = transform;	
		mSystemDragPanel.LocalPostion(new Vector3(-1.985701f, 257f, -42.33794f));
		mSystemDragPanel.LocalScale(new Vector3(1,1,1));
		mSystemDragPanel.gameObject.name = "SystemFrame";

		GameObject.Destroy( mSystemDragPanel.FindChild( "FriendTalk").gameObject );
		GameObject.Destroy( mSystemDragPanel.FindChild( "MyTalk").gameObject );
		GameObject.Destroy( mSystemDragPanel.FindChild( "SystemTalk").gameObject );

		mSystemDragPanel.GetComponent<UIGrid>().cellHeight = 140;

		mPrivateDragPanel = GBuild.BuildGameObject( this.FindChild( "Frame").gameObject ).GetComponent<UIDraggablePanel>();
		mPrivateDragPanel.transform.parent = transform;		
		mPrivateDragPanel.LocalPostion(new Vector3(-1.985701f, 257f, -42.33794f));
		mPrivateDragPanel.LocalScale(new Vector3(1,1,1));
		mPrivateDragPanel.gameObject.name = "PrivateFrame";

		GameObject.Destroy( mPrivateDragPanel.FindChild( "FriendTalk").gameObject );
		GameObject.Destroy( mPrivateDragPanel.FindChild( "MyTalk").gameObject );
		GameObject.Destroy( mPrivateDragPanel.FindChild( "SystemTalk").gameObject );

		mPrivateDragPanel.GetComponent<UIGrid>().cellHeight = 140;

		// The guild panel clones the same Frame object through mWorldDragPanel, before the world
		// pool exists. It therefore also carries only the three templates, which are removed next.
		mGuildDragPanel = GBuild.BuildGameObject( mWorldDragPanel.gameObject ).GetComponent<UIDraggablePanel>();
		mGuildDragPanel.transform.parent = gameObject.transform;	
		mGuildDragPanel.LocalScale(new Vector3(1,1,1));
		mGuildDragPanel.LocalPostion(new Vector3(-1.985701f, 257f, -42.33794f));
		mGuildDragPanel.gameObject.name = "GuildFrame";

		Destroy( mGuildDragPanel.FindChild( "FriendTalk").gameObject );
		Destroy( mGuildDragPanel.FindChild( "MyTalk").gameObject );
		Destroy( mGuildDragPanel.FindChild( "SystemTalk").gameObject );

		mGuildDragPanel.GetComponent<UIGrid>().cellHeight = 140;

		// Slot 0 is the scene's own FriendTalk row. It is configured here before any cloning, so
		// every copy inherits its collider size and the listeners added to it. That is why later
		// slots fetch those listeners with GetComponent instead of adding new ones.
		mWorldMsgAy = new ChatObjData[mMaxWorldChatCount];
		mWorldMsgAy[0].ChatObj = this.FindChild("Frame/FriendTalk").gameObject;
		mWorldMsgAy[0].ChatObj.SetActive(false);
		mWorldMsgAy[0].ChatObj.name = "0";
		BoxCollider lBoxCollider1 = mWorldMsgAy[0].ChatObj.GetComponent<BoxCollider>();
		lBoxCollider1.center = new Vector3(0,-50,0);
		lBoxCollider1.size = new Vector3(632,140,1);

		
		mWorldMsgAy[0].PrivateChatEvent = mWorldMsgAy[0].ChatObj.AddComponent<UIEventListener>();
		mWorldMsgAy[0].HandleFriendEvent = mWorldMsgAy[0].ChatObj.AddComponent<UIEventListener>("PlusBtn");
		mWorldMsgAy[0].HandleFriendEvent.gameObject.SetActive(false);

		mWorldMsgAy[0].Speaker = mWorldMsgAy[0].ChatObj.GetComponent<TextMesh>("Word_Name");
		TDynamicTextManager.Self.AddFont( mWorldMsgAy[0].Speaker );

		mWorldMsgAy[0].ChatStr = mWorldMsgAy[0].ChatObj.GetComponent<TextMesh>("Word_Talk");
		TDynamicTextManager.Self.AddFont( mWorldMsgAy[0].ChatStr );
		mWorldMsgAy[0].ChatStr.text = string.Empty;

		mWorldMsgAy[0].Background = mWorldMsgAy[0].ChatObj.GetComponent<UISlicedSprite>("TalkFrame");
		
		// Each clone is named by its index, because the click handlers parse the object name back
		// into a slot index. Renaming rows would send clicks to the wrong slot or fail to parse.
		for(int i = 1; i < mMaxWorldChatCount; i++)
		{
			mWorldMsgAy[i].ChatObj = GBuild.BuildGameObject(mWorldMsgAy[0].ChatObj);
			mPanel.AddChild(mWorldMsgAy[i].ChatObj);
			mWorldMsgAy[i].ChatObj.LocalScale(new Vector3(1,1,1));
			mWorldMsgAy[i].ChatObj.name = i.ToString();
			mWorldMsgAy[i].PrivateChatEvent = mWorldMsgAy[i].ChatObj.GetComponent<UIEventListener>();
			mWorldMsgAy[i].HandleFriendEvent = mWorldMsgAy[i].ChatObj.GetComponent<UIEventListener>("PlusBtn");

			mWorldMsgAy[i].Speaker = mWorldMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Name");
			TDynamicTextManager.Self.AddFont( mWorldMsgAy[i].Speaker );
			mWorldMsgAy[i].ChatStr = mWorldMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Talk");
			TDynamicTextManager.Self.AddFont( mWorldMsgAy[i].ChatStr );

			mWorldMsgAy[i].Background = mWorldMsgAy[i].ChatObj.GetComponent<UISlicedSprite>("TalkFrame");
			mWorldMsgAy[i].bNull = true;
		}

		// Second pass over every slot, including slot 0. It marks each slot empty and places its
		// plus icon at depth 17, so the icon draws above the row.
		for(int i = 0; i < mMaxWorldChatCount; i++)
		{
			mWorldMsgAy[i].bNull = true;
			mWorldMsgAy[i].PlusIcon = mWorldMsgAy[i].ChatObj.GetComponent<UISlicedSprite>("PlusBtn/Pic");
			mWorldMsgAy[i].PlusIcon.LocalPostion(new Vector3(15.5184f, -15.03467f, -15f));
			mWorldMsgAy[i].PlusIcon.depth = 17;
		}

		// System rows are also cloned from world slot 0, then resized with a taller collider and
		// background and repositioned texts. Each gets a separate, disabled collider on Word_Talk,
		// which SetSystemMsg enables only for messages naming another player so the click reaches
		// PrivateChatEventSys.
		mSystemMsgAy = new ChatObjData[mMaxSysChatCount];
		for(int i = 0; i < mMaxSysChatCount; i++)
		{
			mSystemMsgAy[i].ChatObj = GBuild.BuildGameObject(mWorldMsgAy[0].ChatObj);
			mSystemDragPanel.AddChild(mSystemMsgAy[i].ChatObj);
			mSystemMsgAy[i].ChatObj.SetActive(false);
			mSystemMsgAy[i].ChatObj.name = i.ToString();
			mSystemMsgAy[i].ChatObj.LocalScale(new Vector3(1,1,1));
			BoxCollider lBoxCollider2 = mSystemMsgAy[i].ChatObj.GetComponent<BoxCollider>();
			lBoxCollider2.center = new Vector3(0,-50,0);
			lBoxCollider2.size = new Vector3(632,173,1);

			mSystemMsgAy[i].Speaker = mSystemMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Name");
			TDynamicTextManager.Self.AddFont( mSystemMsgAy[i].Speaker );
			mSystemMsgAy[i].Speaker.text = string.Empty;
			mSystemMsgAy[i].Speaker.gameObject.LocalPostion( new Vector3(-273.518f, 19.77011f, -10f) );

			mSystemMsgAy[i].ChatStr = mSystemMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Talk");
			TDynamicTextManager.Self.AddFont( mSystemMsgAy[i].ChatStr );
			mSystemMsgAy[i].ChatStr.text = string.Empty;
			mSystemMsgAy[i].ChatStr.gameObject.LocalPostion( new Vector3(-274.3327f, -55.77374f, -10f) );

			mSystemMsgAy[i].Background = mSystemMsgAy[i].ChatObj.GetComponent<UISlicedSprite>("TalkFrame");
			mSystemMsgAy[i].Background.LocalScale(new Vector3(622,117.6132f,1));
			mSystemMsgAy[i].Background.LocalPostion(new Vector3(-309f,1f,-39f));

			mSystemMsgAy[i].bNull = true;

			BoxCollider lBoxCollider3 = mSystemMsgAy[i].ChatObj.AddComponent<BoxCollider>("Word_Talk");
			lBoxCollider3.center = new Vector3(50f,0,0);
			lBoxCollider3.size = new Vector3(100,100,0);
			lBoxCollider3.enabled = false;
			mSystemMsgAy[i].PrivateChatEventSys = mSystemMsgAy[i].ChatObj.AddComponent<UIEventListener>("Word_Talk");
			mSystemMsgAy[i].PrivateChatEventSys.onClick = PrivateChatEventSys;
			mSystemMsgAy[i].PrivateChatEvent = mSystemMsgAy[i].ChatObj.GetComponent<UIEventListener>(); 
			// Points each row's drag forwarding at its own panel, rather than at the panel
			// recorded in the copied template.
			mSystemMsgAy[i].ChatObj.GetComponent<UIDragPanelContents>().draggablePanel = mSystemDragPanel;
		}

		// Private rows are cloned from world slot 0 and get no plus-button or click wiring here.
		// SetPrivateMsg only fills their texts, frame and PlayerName.
		mPrivateMsgAy = new ChatObjData[mMaxPriChatCount];
		for(int i = 0; i < mMaxPriChatCount; i++)
		{
			mPrivateMsgAy[i].ChatObj = GBuild.BuildGameObject(mWorldMsgAy[0].ChatObj);
			mPrivateDragPanel.AddChild(mPrivateMsgAy[i].ChatObj);
			mPrivateMsgAy[i].ChatObj.SetActive(false);
			mPrivateMsgAy[i].ChatObj.name = i.ToString();
			mPrivateMsgAy[i].ChatObj.LocalScale(new Vector3(1,1,1));
			BoxCollider lBoxCollider4 = mPrivateMsgAy[i].ChatObj.GetComponent<BoxCollider>();
			lBoxCollider4.center = new Vector3(0,-50,0);
			lBoxCollider4.size = new Vector3(632,140,1);

			mPrivateMsgAy[i].Speaker = mPrivateMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Name");
			TDynamicTextManager.Self.AddFont( mPrivateMsgAy[i].Speaker );
			mPrivateMsgAy[i].Speaker.text = string.Empty;

			mPrivateMsgAy[i].ChatStr = mPrivateMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Talk");
			TDynamicTextManager.Self.AddFont( mPrivateMsgAy[i].ChatStr );
			mPrivateMsgAy[i].ChatStr.text = string.Empty;

			mPrivateMsgAy[i].Background = mPrivateMsgAy[i].ChatObj.GetComponent<UISlicedSprite>("TalkFrame");
			mPrivateMsgAy[i].bNull = true;

			mPrivateMsgAy[i].ChatObj.GetComponent<UIDragPanelContents>().draggablePanel = mPrivateDragPanel;
		}

		// Must run after world slot 0 is fully configured, because the guild pool clones that slot
		// too.
		BuildGuildChannel();
		
		// Channel names are fetched before BuildChannelBtn below, which writes them onto the
		// button labels.
		mWorldChannelText = TUITextManager.Self.GetUIText(10185);
		mPrivateChannelText = TUITextManager.Self.GetUIText(10186);
		mSystemChannelText = TUITextManager.Self.GetUIText(10187);
		mGroupChannelText = TUITextManager.Self.GetUIText(10188);
		mGuildChannelText = TUITextManager.Self.GetUIText(200763);

		// The remaining templates are removed from Frame only now, after every clone has been made
		// from them.
		Destroy(this.FindChild("Frame/MyTalk").gameObject);
		Destroy(this.FindChild("Frame/SystemTalk").gameObject);

		mSecretTalkObj = this.FindChild("SecretChat").gameObject;
		mSecretTalkObj.SetActive(false);
		//按鈕需追加localscale
		UISlicedSprite mFriendBtnSprite = gameObject.GetComponent<UISlicedSprite>("SecretChat/FriendBtn/Background");
		mFriendBtnSprite.gameObject.LocalScale(new Vector3(160,60,1));

		mTitleName = gameObject.GetComponent<TextMesh>("SecretChat/Word_Name");
		TDynamicTextManager.Self.AddFont( mTitleName );
		mTitleName.gameObject.LocalPostion(new Vector3(-23.60782f, 268.909f, -133.2195f));
		mTitleName.text = string.Empty;

		TextMesh mWith = gameObject.GetComponent<TextMesh>("SecretChat/Word_With");
		TDynamicTextManager.Self.AddFont( mWith );
		mWith.gameObject.LocalPostion(new Vector3(-158.6792f, 268.909f, -133.2195f));
		mWith.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200691), "#000000");
		TextMesh mChating = gameObject.GetComponent<TextMesh>("SecretChat/Word_Chating");
		TDynamicTextManager.Self.AddFont( mChating );
		mChating.gameObject.LocalPostion(new Vector3(119.2549f, 268.909f, -133.2195f));
		mChating.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200692), "#000000");

		// UIButtonMessage calls its target by method name through SendMessage. Renaming
		// BackBtnEvent, SendBtnEvent or any other handler named in functionName therefore breaks
		// the button without a compile error.
		mBackBtnEvent = gameObject.AddComponent<UIButtonMessage>("Up/BackBtn");
		mBackBtnEvent.functionName = "BackBtnEvent";
		mBackBtnEvent.target = gameObject;
		mBackBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mBackBtnEvent.GetComponent<UILabel>("Word").text = TUITextManager.Self.GetUIText(5);

		mSendBtnEvent = gameObject.AddComponent<UIButtonMessage>("Up/EnterBtn");
		mSendBtnEvent.functionName = "SendBtnEvent";
		mSendBtnEvent.target = gameObject;
		mSendBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		TextMesh mSendWord = mSendBtnEvent.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont( mSendWord );
		mSendWord.text = TUITextManager.Self.GetUIText(200672);

		// BuildNameBtn needs mSecretTalkObj, assigned above, to parent its cloned buttons. The
		// channel buttons need the channel texts loaded earlier.
		BuildChannelBtn();
		BuildNameBtn();
		BuildInputWordObj();
		BuildUpThreeBtnEvent();
		
		mChannelName = gameObject.GetComponent<UILabel>("Up/Word_Title");
		mChannelName.text = mWorldChannelText;
		mChannelName.color = new Color(0.373f, 1.000f,1.000f,1.000f);

		mNowChannel = eChatChannel.World;					//判定時間內Pop對話訊息用
		mSecretTalkObj.SetActive(false);

		// Starts in the world channel with the channel buttons shown and only the world panel
		// active. Rows are drawn from mPreWorldMsgCount onward.
		ShowChannelBtn(true);
		ChangeChannelMsg();
		if(mNowChannel==eChatChannel.World)
			MGameSys.DoStartCoroutine(SetWorldMsg());
		mMainUiBtn = TMainUIManger.Self.mUI.FindChild("MainUi_Down").gameObject;
		mMainUiSystem = TMainUIManger.Self.mUI.FindChild("MainUi_System").gameObject;

		mMyManID = GManData.mPlayer.ManID;
		mCursorBlinkTime = 0;
		
		this.FindChild("Up").localPosition = new Vector3(0,0,-150);
	}
	
	/// <summary>
	/// Destroying the object triggers OnDestroy, which writes the private history and the lock
	/// list.
	/// </summary>
	public void Free()
	{
		Destroy(gameObject);
	}

	//如果聊天室物件被釋放，將會造成清除對話資料而每次開聊天室都又要重載，故在釋放時，存檔記錄對話資料
	//離開遊戲需手動存檔
	void OnDestroy()
	{
		SaveDataToXml();
	}
	/// <summary>
	/// Builds the guild pool the same way as the world pool, cloning world slot 0. Each slot's Kind
	/// is set to Guild up front, and a UILabel is added to each Word_Talk object. The plus button
	/// starts hidden, and SetGuildMsg shows it per row.
	/// </summary>
	private void BuildGuildChannel()
	{
		mGuildMsgAy = new ChatObjData[mMaxGuildChatCount];
		for(int i = 0; i < mMaxGuildChatCount; i++)
		{
			mGuildMsgAy[i].ChatObj = GBuild.BuildGameObject(mWorldMsgAy[0].ChatObj);
			mGuildDragPanel.AddChild(mGuildMsgAy[i].ChatObj);
			mGuildMsgAy[i].ChatObj.SetActive(false);
			mGuildMsgAy[i].ChatObj.name = i.ToString();
			mGuildMsgAy[i].ChatObj.LocalScale(new Vector3(1,1,1));
			BoxCollider lBoxCollider4 = mGuildMsgAy[i].ChatObj.GetComponent<BoxCollider>();
			lBoxCollider4.center = new Vector3(0,-50,0);
			lBoxCollider4.size = new Vector3(632,140,1);

			mGuildMsgAy[i].PrivateChatEvent = mGuildMsgAy[i].ChatObj.GetComponent<UIEventListener>();
			mGuildMsgAy[i].HandleFriendEvent = mGuildMsgAy[i].ChatObj.GetComponent<UIEventListener>("PlusBtn");
			mGuildMsgAy[i].HandleFriendEvent.gameObject.SetActive(false);

			mGuildMsgAy[i].Speaker = mGuildMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Name");
			TDynamicTextManager.Self.AddFont( mGuildMsgAy[i].Speaker );
			mGuildMsgAy[i].Speaker.text = string.Empty;
			mGuildMsgAy[i].ChatStr = mGuildMsgAy[i].ChatObj.GetComponent<TextMesh>("Word_Talk");
			TDynamicTextManager.Self.AddFont( mGuildMsgAy[i].ChatStr );
			mGuildMsgAy[i].ChatStr.text = string.Empty;

			mGuildMsgAy[i].Background = mGuildMsgAy[i].ChatObj.GetComponent<UISlicedSprite>("TalkFrame");
			mGuildMsgAy[i].bNull = true;

			mGuildMsgAy[i].ChatObj.GetComponent<UIDragPanelContents>().draggablePanel = mGuildDragPanel;
			mGuildMsgAy[i].ChatStr.gameObject.AddComponent<UILabel>();

			mGuildMsgAy[i].Kind = eChatChannel.Guild;
			
			mGuildMsgAy[i].PlusIcon = mGuildMsgAy[i].ChatObj.GetComponent<UISlicedSprite>("PlusBtn/Pic");
			mGuildMsgAy[i].PlusIcon.depth = 17;
		}
	}
	/// <summary>
	/// Only the world button has its UIButtonOffset disabled. Each button's functionName must match
	/// a handler method on this object.
	/// </summary>
	private void BuildChannelBtn()							//按下切換頻道交談鈕
	{
		mWorldBtnEvent = gameObject.AddComponent<UIButtonMessage>("Down/WorldBtn");
		mWorldBtnEvent.functionName = "WorldBtnEvent";
		mWorldBtnEvent.target = gameObject;
		mWorldBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mWorldBtnEvent.GetComponent<UIButtonOffset>().enabled = false;
		mWorldBtnEvent.GetComponent<UILabel>("Word").text = mWorldChannelText;

		mPrivateBtnEvent = gameObject.AddComponent<UIButtonMessage>("Down/SecretBtn");
		mPrivateBtnEvent.functionName = "PrivateBtnEvent";
		mPrivateBtnEvent.target = gameObject;
		mPrivateBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mPrivateBtnEvent.GetComponent<UILabel>("Word").text = mPrivateChannelText;

		mSystemBtnEvent = gameObject.AddComponent<UIButtonMessage>("Down/SystemBtn");
		mSystemBtnEvent.functionName = "SystemBtnEvent";
		mSystemBtnEvent.target = gameObject;
		mSystemBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mSystemBtnEvent.GetComponent<UILabel>("Word").text = mSystemChannelText;

		mGuildBtnEvent = gameObject.AddComponent<UIButtonMessage>("Down/GroupBtn");
		mGuildBtnEvent.functionName = "GuildBtnEvent";
		mGuildBtnEvent.target = gameObject;
		mGuildBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
		mGuildBtnEvent.GetComponent<UILabel>("Word").text = mGuildChannelText;
	}

	/// <summary>
	/// Button 0 is the scene's FriendBtn, and buttons 1 and 2 are clones spaced 152.46 units apart;
	/// button 2 sits at x = -76.45 + 304.92 = 228.47. Cloning copies the MItem added to button 0,
	/// so the later buttons fetch it with GetComponent. Button 0 is hidden before cloning.
	/// </summary>
	private void BuildNameBtn()								//密談名稱鈕與文字
	{

		BoxCollider mBox = gameObject.GetComponent<BoxCollider>("SecretChat/FriendBtn");
		mBox.size = new Vector3(150f,75,1);

		mNameBtnEventAy[0] = gameObject.AddComponent<UIButtonMessage>("SecretChat/FriendBtn");
		mNameBtnEventAy[0].gameObject.LocalPostion(new Vector3(-76.45019f, -449.7356f, -124.4426f));
		mNameBtnEventAy[0].functionName = "NameBtnEvent";
		mNameBtnEventAy[0].target = gameObject;
		mNameBtnEventAy[0].trigger = UIButtonMessage.Trigger.OnClick;
		mNameBtnEventAy[0].GetComponent<UIButtonOffset>().enabled = false;
		mNameBtnEventAy[0].gameObject.SetActive(false);
		mNameBtnTextAy[0] = mNameBtnEventAy[0].gameObject.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont( mNameBtnTextAy[0] );
		mNameBtnTextAy[0].text = string.Empty;
		mNameBtnTextAy[0].gameObject.LocalPostion(new Vector3(3.860481f, 1.198709f, -50));
		mNameBtnTextAy[0].anchor = TextAnchor.MiddleCenter;
		mNameBtnMItemAy[0] = mNameBtnEventAy[0].gameObject.AddComponent<MItem>();
		mNameBtnMItemAy[0].mFuntionName = string.Empty;
		// The flag starts true, so an unused button counts as free to SetNameBtnText.
		mNameBtnMItemAy[0].mIsBool = true;

		for(int i = 1; i < mMaxNameBtnCount; i++)
		{
			mNameBtnEventAy[i] = GBuild.BuildGameObject(mNameBtnEventAy[0].gameObject).GetComponent<UIButtonMessage>();
			mSecretTalkObj.AddChild(mNameBtnEventAy[i].gameObject);
			mNameBtnEventAy[i].gameObject.LocalScale(new Vector3(1,1,1));
			mNameBtnTextAy[i] = mNameBtnEventAy[i].gameObject.GetComponent<TextMesh>("Word");
			TDynamicTextManager.Self.AddFont( mNameBtnTextAy[i] );
			mNameBtnMItemAy[i] = mNameBtnEventAy[i].gameObject.GetComponent<MItem>();
			mNameBtnEventAy[i].gameObject.LocalPostion(new Vector3(-76.45019f + 152.46043f * i, -449.7356f, -124.4426f));
		}
	}

	/// <summary>
	/// Builds the input line. A new InputWord object under Up holds the UIInput and its collider,
	/// and the existing Word_PlayerTitle TextMesh is moved under it to show the text. A UILabel
	/// child is created and parked far off-screen at 10000, 10000, so the only visible text is the
	/// TextMesh that Update rewrites each frame.
	/// </summary>
	private void BuildInputWordObj()
	{
		//=======Check Mobile Text===================//
		TouchScreenKeyboard.hideInput=false;

		GameObject mInputWord = new GameObject("InputWord");		//輸入的文字
		mInputWord.transform.parent = this.FindChild("Up");
		mInputWord.LocalPostion(new Vector3(-57.9469f, 354.5721f, -46.25679f));
		mInputWord.LocalScale(new Vector3(1,1,1));
		
		mInputText = gameObject.GetComponent<TextMesh>("Up/Word_PlayerTitle");
		TDynamicTextManager.Self.AddFont( mInputText );
		mInputText.fontSize = 32;
		mInputText.characterSize = 7.0f;
		mInputWord.AddChild(mInputText.gameObject);
		mInputText.text = string.Empty;
		mInputText.gameObject.LocalPostion(new Vector3(-243.6837f, 0f, 36.88261f));
		mInputText.gameObject.LocalScale(new Vector3(1,1,1));
		TDynamicTextManager.Self.AddFont( mInputText );

		mInput = mInputWord.AddComponent<UIInput>();
		BoxCollider mInputWordCol = mInputWord.AddComponent<BoxCollider>();
		mInputWordCol.size = new Vector3(500.0181f,55.35001f,1);
		GameObject mInputLabel = new GameObject("InputLabel");
		mInputLabel.transform.parent = this.FindChild("Up/InputWord");
		UILabel mInputL = mInputLabel.AddComponent<UILabel>();
		mInputLabel.LocalPostion(new Vector3(-245.6862f, 0f, 36.88261f));
		mInputLabel.LocalScale(new Vector3(50f,50f,1));
		mInputL.font = gameObject.GetComponent<UILabel>("Up/BackBtn/Word").font; 
		mInputL.lineWidth = 500;
		mInputL.maxLineCount = 1;
		mInputL.pivot = UIWidget.Pivot.Left;
		mInputL.LocalPostion(new Vector3(10000f, 10000f, 0f));
	}

	/// <summary>
	/// The plus and lock buttons switch the icon mode of every world row, and the unlock button
	/// opens the unlock list.
	/// </summary>
	private void BuildUpThreeBtnEvent()						//加密刪密
	{
		UIButtonMessage mPlusPrivateE = gameObject.AddComponent<UIButtonMessage>("Up/PlusBtn");
		mPlusPrivateE.functionName = "PlusFriendBtnEvent";
		mPlusPrivateE.target = gameObject;
		mPlusPrivateE.trigger = UIButtonMessage.Trigger.OnClick;
			
		UIButtonMessage mLockPrivateE = gameObject.AddComponent<UIButtonMessage>("Up/LockBtn");
		mLockPrivateE.functionName = "LockFriendBtnEvent";
		mLockPrivateE.target = gameObject;
		mLockPrivateE.trigger = UIButtonMessage.Trigger.OnClick;

		UIButtonMessage mUnlockPrivateE = gameObject.AddComponent<UIButtonMessage>("Up/UnlockBtn");
		mUnlockPrivateE.functionName = "UnlockFriendBtnEvent";
		mUnlockPrivateE.target = gameObject;
		mUnlockPrivateE.trigger = UIButtonMessage.Trigger.OnClick;
	}

	/// <summary>
	/// In the world channel this sends nothing. It switches the icon of every other player's row to
	/// ChatIcon_0001, which HandleFriendEvent later reads as a friend request. In the private
	/// channel it sends the request straight to mManID, but only with a partner open and a non-zero
	/// ID. System and guild channels are ignored.
	/// </summary>
	private void PlusFriendBtnEvent()					//加密
	{
		if(mNowChannel == eChatChannel.System || mNowChannel == eChatChannel.Guild) return;

		if( mWorldDataList == null )
		{
			mWorldDataList = new List<TChatData>();
		}

		if(mNowChannel == eChatChannel.World)
		{
			for(int j =0;j<mWorldDataList.Count;j++)
			{
				if(mWorldMsgAy[j].HeadPicID!=GMHeadPicID&&mWorldMsgAy[j].ManID != GManData.mPlayer.ManID)
					mWorldMsgAy[j].PlusIcon.spriteName = "ChatIcon_0001";
			}
		}
		else if(mNowChannel == eChatChannel.Private && mPrivateTargetName != string.Empty && mManID != 0)
		{
			GMsgFriend.Send_AddFriend_Msg(mManID, 0);
		}
	}

	/// <summary>
	/// Works like the plus button but sets ChatIcon_0002, the icon HandleFriendEvent treats as
	/// adding the speaker to the lock list. It has no effect outside the world channel.
	/// </summary>
	private void LockFriendBtnEvent()					//上鎖
	{
		if(mNowChannel == eChatChannel.System || mNowChannel == eChatChannel.Guild) return;

		if( mWorldDataList == null )
		{
			mWorldDataList = new List<TChatData>();
		}

		if(mNowChannel == eChatChannel.World)
		{
			for(int j =0;j<mWorldDataList.Count;j++)
			{
				if(mWorldMsgAy[j].HeadPicID!=GMHeadPicID&&mWorldMsgAy[j].ManID != GManData.mPlayer.ManID)
					mWorldMsgAy[j].PlusIcon.spriteName = "ChatIcon_0002";
			}
		}
	}

	/// <summary>
	/// Opens the unlock screen on page 0, but only when at least one name is locked. It refuses in
	/// the system and guild channels.
	/// </summary>
	private void UnlockFriendBtnEvent()					//於名單上解鎖
	{
		if(mNowChannel == eChatChannel.System || mNowChannel == eChatChannel.Guild) return;

		if( mLockFriendList == null )
		{
			mLockFriendList = new List<TLockData>();
		}

		if(mLockFriendList.Count>0)
		{
			TChatMgr.Self.mChatUnlockUI.mNowPage = 0;
			TChatMgr.Self.mChatUnlockUI.SetLockName();
			TChatMgr.Self.mChatUnlockUI.ToUnlockUI();
		}
	}

	/// <summary>
	/// Click handler for a row's plus button; iObj is the button, so its parent's name is the slot
	/// index. In world, the sprite set by the top buttons decides whether to send a friend request
	/// or lock the speaker. Locking reports one of three outcomes: already locked, list full, or
	/// added. Only world and guild rows get this handler, so the else branch is the guild case,
	/// which always sends a friend request.
	/// </summary>
	private void HandleFriendEvent(GameObject iObj)			//加密或上鎖
	{
		if(mNowChannel == eChatChannel.World)
		{
			uint mManID = mWorldMsgAy[int.Parse(iObj.transform.parent.gameObject.name)].ManID;
			string mName = mWorldMsgAy[int.Parse(iObj.transform.parent.gameObject.name)].Speaker.text;
			if(mManID == 0) return;
			if(mWorldMsgAy[iObj.transform.parent.gameObject.name.ToInt()].HeadPicID == GMHeadPicID) return;
			if(iObj.GetComponent<UISlicedSprite>("Pic").spriteName == "ChatIcon_0001")
			{
				GMsgFriend.Send_AddFriend_Msg(mManID, 0);
			}
			else if(iObj.GetComponent<UISlicedSprite>("Pic").spriteName == "ChatIcon_0002")
			{
				if(mLockFriendList != null && ChkLockFriend( mName ))
				{
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200277));
				}
				else if(LockNameListFull())
				{
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200280));
				}
				else if(AddLockFriend( mName ))
					MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200278));
			}
		}
		else
		{
			uint mManID = mGuildMsgAy[int.Parse(iObj.transform.parent.gameObject.name)].ManID;
			if(mManID == 0) return;
			GMsgFriend.Send_AddFriend_Msg(mManID, 0);
		}
	}

	/// <summary>
	/// Exact, case-sensitive name match. A null list means nobody is locked.
	/// </summary>
	public static bool ChkLockFriend( string iName )
	{
		bool mIsLock = false;

		if( mLockFriendList == null )
		{
			return mIsLock;
		}

		for( int i = 0; i < mLockFriendList.Count; i++ )
		{		
			if( mLockFriendList[i].Name == iName )
			{
				mIsLock = true;
				break;
			}
		}
		return mIsLock;
	}

	/// <summary>
	/// Adds without checking for duplicates, so callers test ChkLockFriend first. Returns false
	/// once mMaxLockCount names are stored.
	/// </summary>
	private bool AddLockFriend( string iName )
	{
		bool mIsAdd = false;

		if( mLockFriendList == null )
		{
			mLockFriendList = new List<TLockData>();
			TLockData mData = new TLockData( iName );
			mLockFriendList.Add( mData );
			mIsAdd = true;
		}
		else if(mLockFriendList.Count < mMaxLockCount)
		{
			TLockData mData = new TLockData( iName );
			mLockFriendList.Add( mData );
			mIsAdd = true;
		}

		return mIsAdd;
	}

	/// <summary>
	/// Removes only the first matching entry. Expects mLockFriendList to exist, unlike the other
	/// lock helpers.
	/// </summary>
	public bool DelLockFriend( string iName )
	{
		bool mIsDel = false;

		for( int i = 0; i < mLockFriendList.Count; i++ )
		{		
			if( mLockFriendList[i].Name == iName )
			{
				mLockFriendList.RemoveAt( i );
				mIsDel = true;
				break;
			}
		}
		return mIsDel;
	}

	/// <summary>
	/// Returns true only when Count equals mMaxLockCount exactly. A null list counts as not full.
	/// </summary>
	private bool LockNameListFull()
	{
		bool mIsFull = false;
		if( mLockFriendList == null )
		{
			return mIsFull;
		}

		if( mLockFriendList.Count == mMaxLockCount )
		{
			mIsFull = true;
		}
		return mIsFull;
	}

	/// <summary>
	/// Called for a message that is already stored. It redraws only when the message belongs to the
	/// channel on screen; otherwise the message is drawn when the user switches to that channel. A
	/// whisper arriving while the first name button is still empty opens that conversation;
	/// otherwise the new rows are appended.
	/// </summary>
	public void SetChatData(TChatData iData)
	{
		if(mNowChannel == eChatChannel.World)
		{
			if(iData.Channel == eChatChannel.World)
			{
				MGameSys.DoStartCoroutine(SetWorldMsg());//新增聊天訊息
			}
		}
		else if(mNowChannel == eChatChannel.Private)
		{
			if(iData.Channel == eChatChannel.Private)
			{
				if(mNameBtnTextAy[0].text == string.Empty)
				{
					OpenPrivateChatUI(iData.Speaker);
				}
				else
				{
					SetPrivateMsg();                            //新增聊天訊息
				}
			}
		}
		else if(mNowChannel == eChatChannel.System)
		{
			if(iData.Channel == eChatChannel.System)
			{
				SetSystemMsg();
			}
		}
		else if(mNowChannel == eChatChannel.Guild)
		{
			if(iData.Channel == eChatChannel.Guild)
			{
				MGameSys.DoStartCoroutine(SetGuildMsg());//新增聊天訊息
			}
		}
	}

	/// <summary>
	/// Drops messages from locked names before storing and ignores entries of other channels. When
	/// full, it removes the oldest entry and decrements mPreWorldMsgCount. For example, at 100
	/// entries with 100 drawn, the removal leaves 99 and 99 and the add restores 100 entries, so
	/// SetWorldMsg draws exactly index 99, the new one.
	/// </summary>
	public static void AddWorldMsgData(TChatData iData)
	{
		if( ChkLockFriend( iData.Speaker ) )
			return;

		if( mWorldDataList == null )
		{
			mWorldDataList = new List<TChatData>();
		}
		if(iData.Channel == eChatChannel.World)
		{
			if(mWorldDataList.Count >= mMaxWorldChatCount)
			{
				if(mPreWorldMsgCount > 0)
					mPreWorldMsgCount--;
				mWorldDataList.RemoveAt(0);
			}
			mWorldDataList.Add(iData);
		}
	}
	/// <summary>
	/// Same trimming as AddWorldMsgData, but at 50 entries and without the lock filter.
	/// </summary>
	public static void AddSystemMsgData(TChatData iData)
	{
		if( mSystemDataList == null )
		{
			mSystemDataList = new List<TChatData>();
		}
		if(iData.Channel == eChatChannel.System)
		{
			if(mSystemDataList.Count >= mMaxSysChatCount)
			{
				if(mPreSystemMsgCount > 0)
					mPreSystemMsgCount--;
				mSystemDataList.RemoveAt(0);
			}
			mSystemDataList.Add(iData);
		}
	}
	/// <summary>
	/// Also records the entry as mLastPrivateData, which PrivateBtnEvent and LookNewMsg use to pick
	/// the conversation to open.
	/// </summary>
	public static void AddPrivateMsgData(TChatData iData)
	{
		if( ChkLockFriend( iData.Speaker ) )
			return;

		if( mPrivateDataList == null )
		{
			mPrivateDataList = new List<TChatData>();
		}

		if(iData.Channel == eChatChannel.Private)
		{
			if(mPrivateDataList.Count >= mMaxPriChatCount)
			{
				if(mPrePrivateMsgCount > 0)
					mPrePrivateMsgCount--;
				mPrivateDataList.RemoveAt(0);
			}
			mPrivateDataList.Add(iData);
			mLastPrivateData = iData;
		}
	}
	/// <summary>
	/// Guild counterpart of AddWorldMsgData: capped at 100 and not checked against the lock list.
	/// </summary>
	public static void AddGuildMsgData(TChatData iData)
	{
		if( mGuildDataList == null )
		{
			mGuildDataList = new List<TChatData>();
		}
		if(iData.Channel == eChatChannel.Guild)
		{
			if(mGuildDataList.Count >= mMaxGuildChatCount)
			{
				if(mPreGuildMsgCount > 0)
					mPreGuildMsgCount--;
				mGuildDataList.RemoveAt(0);
			}
			mGuildDataList.Add(iData);
		}
	}

	/// <summary>
	/// Draws every world entry from mPreWorldMsgCount to the end into the ring, then lays out the
	/// rows. It runs as a coroutine because a head picture may be loaded for each row.
	/// </summary>
	private IEnumerator SetWorldMsg()
	{
		if(bWorldMsgRunning) yield break;
		bWorldMsgRunning = true;
		for(int i = mPreWorldMsgCount; i < mWorldDataList.Count; i++)
		{
			mWorldMsgEnd = (mWorldMsgEnd + 1) % mMaxWorldChatCount;													//判斷是否區間超出，一輪重後歸0
			// Ring overflow example: after 100 messages End is 99 and Start is 0. The 101st
			// message moves End to 0, which equals Start and is occupied, so Start becomes 1 and
			// the oldest row is reused.
			if(mWorldMsgEnd == mWorldMsgStart && mWorldMsgAy[mWorldMsgStart].bNull == false)
			{
				mWorldMsgStart = (mWorldMsgStart + 1) % mMaxWorldChatCount;											//起始-向前移位數，一輪重後歸0
			}

			// Own messages get the TalkFrame_0002 frame, no click handlers and no plus icon.
			// Handlers are cleared explicitly because a reused slot may still carry another
			// player's handlers.
			if(mWorldDataList[i].ManID == mMyManID)
			{
				mWorldMsgAy[mWorldMsgEnd].Speaker.text = mMyName;
				mWorldMsgAy[mWorldMsgEnd].Background.spriteName = "TalkFrame_0002";
				mWorldMsgAy[mWorldMsgEnd].Kind = eChatChannel.World;
				mWorldMsgAy[mWorldMsgEnd].ManID = GManData.mPlayer.ManID;
				mWorldMsgAy[mWorldMsgEnd].HandleFriendEvent.onClick = null;
				mWorldMsgAy[mWorldMsgEnd].PrivateChatEvent.onClick = null;
				mWorldMsgAy[mWorldMsgEnd].PlusIcon.gameObject.SetActive(false);
			}
			else
			{
				mWorldMsgAy[mWorldMsgEnd].Speaker.text = mWorldDataList[i].Speaker;
				mWorldMsgAy[mWorldMsgEnd].Background.spriteName = "TalkFrame_0001";
				mWorldMsgAy[mWorldMsgEnd].Kind = eChatChannel.World;
				mWorldMsgAy[mWorldMsgEnd].ManID = mWorldDataList[i].ManID;
				mWorldMsgAy[mWorldMsgEnd].HandleFriendEvent.onClick = HandleFriendEvent;
				mWorldMsgAy[mWorldMsgEnd].PrivateChatEvent.onClick = PrivateChatEvent;
				mWorldMsgAy[mWorldMsgEnd].PlusIcon.gameObject.SetActive(true);
			}


			// The wrap width passed to ToNewline depends on the language: 50 for EN and KR, 100
			// for TAI, and 44 otherwise.
			if(CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
			{
				mWorldMsgAy[mWorldMsgEnd].ChatStr.text = Extension.ToHtmlColor(mWorldDataList[i].ChatStr.ToNewline(50),"#ffffff");
			}
			else if(CSystem.cLanguage == "TAI")
			{
				mWorldMsgAy[mWorldMsgEnd].ChatStr.text = Extension.ToHtmlColor(mWorldDataList[i].ChatStr.ToNewline(100),"#ffffff");			
			}
			else	
			{
				mWorldMsgAy[mWorldMsgEnd].ChatStr.text = Extension.ToHtmlColor(mWorldDataList[i].ChatStr.ToNewline(44),"#ffffff");
			}

			mWorldMsgAy[mWorldMsgEnd].Mark = 0;
			mWorldMsgAy[mWorldMsgEnd].ItemID = 0;
			mWorldMsgAy[mWorldMsgEnd].PlayerName = string.Empty;			//防止聊天資料訊息相同時，按下也會發生動作
			mWorldMsgAy[mWorldMsgEnd].Winner = string.Empty;

			// The slot is marked occupied before the possible yield below, so layout and ring
			// checks treat it as live while its picture loads.
			mWorldMsgAy[mWorldMsgEnd].bNull = false;
			
			// A head picture is loaded only at memory level 1 and only when the monster table
			// knows this HeadPicID. Any Soldier child left from the slot's previous use is
			// destroyed first, and the background image is hidden.
			if(MGameSys.Self.mMemoryLevel == 1 && TFileMonster.Self != null && TFileMonster.Self.mMonster != null && TFileMonster.Self.mMonster.IsHave(mWorldDataList[i].HeadPicID) && TSoldierPicManager.Self != null)
			{
				Extension.FindChild(mWorldMsgAy[mWorldMsgEnd].HandleFriendEvent, "Background").gameObject.SetActive(false);
				Transform lOldHeadObj = mWorldMsgAy[mWorldMsgEnd].HandleFriendEvent.transform.Find("Soldier");
				if(lOldHeadObj != null)
					Destroy(lOldHeadObj.gameObject);
				GameObject mPlayerHeadObj = new GameObject("Soldier");
				mPlayerHeadObj.transform.parent = mWorldMsgAy[mWorldMsgEnd].HandleFriendEvent.transform;
				mPlayerHeadObj.LocalScale(new Vector3(0.65f , 0.65f , 0.65f ));
				mPlayerHeadObj.LocalPostion(new Vector3(0, -8 , 75));
				// Waits until the picture is built. Entries added during the wait are still drawn,
				// because the loop rereads Count.
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mPlayerHeadObj , (int)mWorldDataList[i].HeadPicID));
				mWorldMsgAy[mWorldMsgEnd].HeadPicID = mWorldDataList[i].HeadPicID;
				
				if(mWorldMsgAy[mWorldMsgEnd].HeadPicID == GMHeadPicID)
				{ 
					mWorldMsgAy[mWorldMsgEnd].PlusIcon.gameObject.SetActive(false); 
				}
			}

			mWorldMsgAy[mWorldMsgEnd].HandleFriendEvent.gameObject.SetActive(true);
		}
		mPreWorldMsgCount = mWorldDataList.Count;				//紀錄最後個數
		bWorldMsgRunning = false;
		SetWorldMsgPos();										//顯示對話物件
	}

	/// <summary>
	/// Walks back from the newest slot: i = 0 is mWorldMsgEnd at y = -530, and each older row sits
	/// 140 higher. With End at 2, slots 2, 1 and 0 go to -530, -390 and -250. Adding
	/// mMaxWorldChatCount keeps End - i non-negative; End 1 with i 3 gives slot 98.
	/// </summary>
	private void SetWorldMsgPos()								//設置世界頻道對話物件位置
	{
		int mIndexEnd = 0;
		for(int i = 0; i < mWorldMsgAy.Length; i++)
		{
			mIndexEnd = (mWorldMsgEnd - i + mMaxWorldChatCount) % mMaxWorldChatCount;
			if(mWorldMsgAy[mIndexEnd].bNull == false)
			{
				mWorldMsgAy[mIndexEnd].ChatObj.LocalPostion(new Vector3(0,-530 + 140 * (i), 0f));	//依生成順序排列
				mWorldMsgAy[mIndexEnd].ChatObj.SetActive(true);
			}
		}
		// The drag limit is shared by all channels. If it is created here, it hangs under Frame.
		if(mDragLimit == null)
        {
            mDragLimit = new GameObject("DragLimit");
			mDragLimit.transform.parent = this.FindChild("Frame");
			mDragLimit.LocalScale(new Vector3(1,20,1));
			mDragLimit.AddComponent<UILabel>();
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 140 * (mWorldDataList.Count - 1),-10));
		}
		else if(mDragLimit != null)
		{
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 140 * (mWorldDataList.Count - 1),-10));
		}
		
		// Dragging is enabled only after more than four messages have been drawn; with four or
		// fewer, the panel stays fixed.
		if(mPreWorldMsgCount > 4)
		{
			mWorldDragPanel.enabled = true;
		}
		else
			mWorldDragPanel.enabled = false;
	}

	/// <summary>
	/// System rows always show the fixed system caption as the speaker. A row's click opens the
	/// soldier-info screen only when the message's ItemID exists in the monster table. The
	/// Word_Talk whisper collider is enabled only when the message names someone other than the
	/// player, whose name is then stored in Winner.
	/// </summary>
	private void SetSystemMsg()									//設置系統頻道對話物件
	{
		for(int i = mPreSystemMsgCount; i < mSystemDataList.Count; i++)
		{
			mSystemMsgEnd = (mSystemMsgEnd + 1) % mMaxSysChatCount;
			if(mSystemMsgEnd == mSystemMsgStart && mSystemMsgAy[mSystemMsgStart].bNull == false)
			{
				mSystemMsgStart = (mSystemMsgStart + 1) % mMaxSysChatCount;
			}
			mSystemMsgAy[mSystemMsgEnd].Speaker.text = Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200671),"#B9B9FC");
			mSystemMsgAy[mSystemMsgEnd].Background.spriteName = "TalkFrame_0003";
			mSystemMsgAy[mSystemMsgEnd].Kind = eChatChannel.System;
			mSystemMsgAy[mSystemMsgEnd].ManID = 0;
			mSystemMsgAy[mSystemMsgEnd].ItemID = 0;
			mSystemMsgAy[mSystemMsgEnd].Mark = 0;
			mSystemMsgAy[mSystemMsgEnd].Winner = string.Empty;
			mSystemMsgAy[mSystemMsgEnd].PrivateChatEvent.onClick = NothingEvent;
			mSystemMsgAy[mSystemMsgEnd].ChatObj.GetComponent<BoxCollider>("Word_Talk").enabled = false;
			
			if(CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
			{
				mSystemMsgAy[mSystemMsgEnd].ChatStr.text = Extension.ToHtmlColor(mSystemDataList[i].ChatStr.ToNewline(50),"#ffffff");
			}
			else if(CSystem.cLanguage == "TAI")
			{
				mSystemMsgAy[mSystemMsgEnd].ChatStr.text = Extension.ToHtmlColor(mSystemDataList[i].ChatStr.ToNewline(100),"#ffffff");			
			}
			else
			{
				mSystemMsgAy[mSystemMsgEnd].ChatStr.text = Extension.ToHtmlColor(mSystemDataList[i].ChatStr.ToNewline(44),"#ffffff");
			}
			
			// ItemID, Mark and the click handler were reset above and are set here only for known
			// items, so a reused slot cannot keep an old item link.
			if(TFileMonster.Self.mMonster.IsHave(mSystemDataList[i].ItemID))
			{
				mSystemMsgAy[mSystemMsgEnd].ItemID = mSystemDataList[i].ItemID;
				mSystemMsgAy[mSystemMsgEnd].PrivateChatEvent.onClick = OpenSodierInfoListEvent;
				mSystemMsgAy[mSystemMsgEnd].Mark = mSystemDataList[i].Mark;
			}

			if(mSystemDataList[i].Speaker != mMyName)
			{
				mSystemMsgAy[mSystemMsgEnd].Winner = mSystemDataList[i].Speaker;
				mSystemMsgAy[mSystemMsgEnd].ChatObj.GetComponent<BoxCollider>("Word_Talk").enabled = true;
				mSystemMsgAy[mSystemMsgEnd].ManID = mSystemDataList[i].ManID;
			}

			mSystemMsgAy[mSystemMsgEnd].bNull = false;
		}
		mPreSystemMsgCount = mSystemDataList.Count;				//紀錄最後個數
		SetSystemMsgPos();										//顯示對話物件
	}

	/// <summary>
	/// Uses the same back-walk as SetWorldMsgPos but with a 173-unit pitch. The shared drag limit
	/// is created here only once the oldest slot has text, and it is parented to SystemFrame.
	/// </summary>
	private void SetSystemMsgPos()						//設置系統頻道對話物件位置
	{
		int mIndexEnd = 0;
		
		for(int i = 0; i < mSystemMsgAy.Length; i++)
		{
			mIndexEnd = (mSystemMsgEnd - i + mMaxSysChatCount) % mMaxSysChatCount;
			if(mSystemMsgAy[mIndexEnd].bNull == false)
			{
				mSystemMsgAy[mIndexEnd].ChatObj.LocalPostion(new Vector3(0, -530 + 173 * i, 0f));
				mSystemMsgAy[mIndexEnd].ChatObj.SetActive(true);
			}
		}
		if(mDragLimit == null && mSystemMsgAy[mSystemMsgStart].ChatStr.text != string.Empty)
		{
			mDragLimit = new GameObject("DragLimit");
			mDragLimit.transform.parent = this.FindChild("SystemFrame");
			mDragLimit.LocalScale(new Vector3(1,20,1));
			mDragLimit.AddComponent<UILabel>();
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 173 * (mSystemDataList.Count - 1),-10));
		}
		else if(mDragLimit != null)
		{
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 173 * (mSystemDataList.Count - 1),-10));
		}
			
		if(mPreSystemMsgCount > 4)
		{
			mSystemDragPanel.enabled = true;
		}
		else
			mSystemDragPanel.enabled = false;
	}

	/// <summary>
	/// Appends whispers to the private ring. PlayerName holds the conversation partner: the target
	/// for the player's own messages and the speaker otherwise. This lets SetPrivateMsgPos filter
	/// by mPrivateTargetName. Own rows hide the speaker label.
	/// </summary>
	private void SetPrivateMsg()								//設置私密頻道對話物件
	{
		for(int i = mPrePrivateMsgCount; i < mPrivateDataList.Count; i++)
		{
			mPrivateMsgAyEnd = (mPrivateMsgAyEnd + 1) % mMaxPriChatCount;
			if(mPrivateMsgAyEnd == mPrivateMsgAyStart && mPrivateMsgAy[mPrivateMsgAyStart].bNull == false)
			{
				mPrivateMsgAyStart = (mPrivateMsgAyStart + 1) % mMaxPriChatCount;
			}
			if(mPrivateDataList[i].ManID == mMyManID)
			{
				mPrivateMsgAy[mPrivateMsgAyEnd].Speaker.text = string.Empty;
				mPrivateMsgAy[mPrivateMsgAyEnd].Speaker.gameObject.SetActive(false);
				mPrivateMsgAy[mPrivateMsgAyEnd].Background.spriteName = "TalkFrame_0002";
				mPrivateMsgAy[mPrivateMsgAyEnd].PlayerName = mPrivateDataList[i].Target;
				mPrivateMsgAy[mPrivateMsgAyEnd].ManID = GManData.mPlayer.ManID;
			}
			else
			{
                mPrivateMsgAy[mPrivateMsgAyEnd].Speaker.text = mPrivateDataList[i].Speaker;
				mPrivateMsgAy[mPrivateMsgAyEnd].Speaker.gameObject.SetActive(true);
				mPrivateMsgAy[mPrivateMsgAyEnd].Background.spriteName = "TalkFrame_0001";
				mPrivateMsgAy[mPrivateMsgAyEnd].PlayerName = mPrivateDataList[i].Speaker;
				mPrivateMsgAy[mPrivateMsgAyEnd].ManID = mPrivateDataList[i].ManID;
			}

			if(CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
			{
				mPrivateMsgAy[mPrivateMsgAyEnd].ChatStr.text = Extension.ToHtmlColor(mPrivateDataList[i].ChatStr.ToNewline(50),"#ffffff");
			}
			else if(CSystem.cLanguage == "TAI")
			{
				mPrivateMsgAy[mPrivateMsgAyEnd].ChatStr.text = Extension.ToHtmlColor(mPrivateDataList[i].ChatStr.ToNewline(100),"#ffffff");			
			}
			else
			{
				mPrivateMsgAy[mPrivateMsgAyEnd].ChatStr.text = Extension.ToHtmlColor(mPrivateDataList[i].ChatStr.ToNewline(44),"#ffffff");
			}

			mPrivateMsgAy[mPrivateMsgAyEnd].bNull = false;
			mPrivateMsgAy[mPrivateMsgAyEnd].Mark = 0;
			mPrivateMsgAy[mPrivateMsgAyEnd].ItemID = 0;
			mPrivateMsgAy[mPrivateMsgAyEnd].Winner = string.Empty;
			mPrivateMsgAy[mPrivateMsgAyEnd].Kind = eChatChannel.Private;
		}
		mPrePrivateMsgCount = mPrivateDataList.Count;				//紀錄最後個數
		SetPrivateMsgPos();											//顯示對話物件
	}

	/// <summary>
	/// Places only the current partner's rows, oldest at the top. The first loop counts them; the
	/// second walks from mPrivateMsgAyStart and puts the k-th match at -530 + 140 × (count - k).
	/// With three matches they land at -250, -390 and -530. Shown entries are marked bLook, which
	/// is what clears HaveNewMsg.
	/// </summary>
	private void SetPrivateMsgPos()														//設置私密頻道對話物件位置
	{
		int mMsgCount = 0;
		int mSequence = 1;
		for(int i = 0; i < mPrivateDataList.Count; i++)
		{
			if(mPrivateMsgAy[(mPrivateMsgAyStart + i) % mMaxPriChatCount].bNull == false && mPrivateMsgAy[(mPrivateMsgAyStart + i) % mMaxPriChatCount].PlayerName == mPrivateTargetName)
			{
				mMsgCount++;
			}
		}

		for(int i = 0; i < mPrivateMsgAy.Length; i++)
		{
			if(mPrivateMsgAy[(mPrivateMsgAyStart + i) % mMaxPriChatCount].bNull == false && mPrivateMsgAy[(mPrivateMsgAyStart + i) % mMaxPriChatCount].PlayerName == mPrivateTargetName)
			{
				mPrivateMsgAy[(mPrivateMsgAyStart + i) % mMaxPriChatCount].ChatObj.LocalPostion(new Vector3(0, -530 + 140 * (mMsgCount - mSequence), 0f));
				mPrivateMsgAy[(mPrivateMsgAyStart + i) % mMaxPriChatCount].ChatObj.SetActive(true);
				mPrivateDataList[i].bLook = true;
				mSequence++;
			}
		}

		if(mDragLimit == null && mPrivateMsgAy[mPrivateMsgAyStart].ChatStr.text != string.Empty)
		{
			mDragLimit = new GameObject("DragLimit");
			mDragLimit.transform.parent = this.FindChild("Frame");
			mDragLimit.LocalScale(new Vector3(1,20,1));
			mDragLimit.AddComponent<UILabel>();
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 140 * (mMsgCount - 1),-10));
		}
		else if(mDragLimit != null)
		{
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 140 * (mMsgCount - 1),-10));
		}
		if(mMsgCount > 4)
		{
			mPrivateDragPanel.enabled = true;
		}
		else
			mPrivateDragPanel.enabled = false;
	}

	/// <summary>
	/// Guild version of SetWorldMsg with its own reentry flag and ring. Other players' rows route
	/// clicks to PrivateChatEventForGuild and the plus-button handler.
	/// </summary>
	private IEnumerator SetGuildMsg()													//公會
	{
		if(bGuildMsgRunning) yield break;
		bGuildMsgRunning = true;
		for(int i = mPreGuildMsgCount; i < mGuildDataList.Count; i++)
		{
			mGuildMsgEnd = (mGuildMsgEnd + 1) % mMaxGuildChatCount;													//判斷是否區間超出，一輪重後歸0
			if(mGuildMsgEnd == mGuildMsgStart && mGuildMsgAy[mGuildMsgStart].bNull == false)
			{
				mGuildMsgStart = (mGuildMsgStart + 1) % mMaxGuildChatCount;											//起始-向前移位數，一輪重後歸0
			}
			if(mGuildDataList[i].ManID == mMyManID)
			{
				mGuildMsgAy[mGuildMsgEnd].Speaker.text = mMyName;
				mGuildMsgAy[mGuildMsgEnd].Background.spriteName = "TalkFrame_0002";
				mGuildMsgAy[mGuildMsgEnd].Kind = eChatChannel.Guild;
				mGuildMsgAy[mGuildMsgEnd].ManID = GManData.mPlayer.ManID;
				mGuildMsgAy[mGuildMsgEnd].HandleFriendEvent.onClick = null;
				mGuildMsgAy[mGuildMsgEnd].PrivateChatEvent.onClick = null;
				mGuildMsgAy[mGuildMsgEnd].PlusIcon.gameObject.SetActive(false);
			}
			else
			{
				mGuildMsgAy[mGuildMsgEnd].Speaker.text = mGuildDataList[i].Speaker;
				mGuildMsgAy[mGuildMsgEnd].Background.spriteName = "TalkFrame_0001";
				mGuildMsgAy[mGuildMsgEnd].Kind = eChatChannel.Guild;
				mGuildMsgAy[mGuildMsgEnd].ManID = mGuildDataList[i].ManID;
				mGuildMsgAy[mGuildMsgEnd].HandleFriendEvent.onClick = HandleFriendEvent;
				mGuildMsgAy[mGuildMsgEnd].PrivateChatEvent.onClick = PrivateChatEventForGuild;
				mGuildMsgAy[mGuildMsgEnd].PlusIcon.gameObject.SetActive(true);
			}

			if(CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
			{
				mGuildMsgAy[mGuildMsgEnd].ChatStr.text = Extension.ToHtmlColor(mGuildDataList[i].ChatStr.ToNewline(50),"#ffffff");
			}
			else if(CSystem.cLanguage == "TAI")
			{
				mGuildMsgAy[mGuildMsgEnd].ChatStr.text = Extension.ToHtmlColor(mGuildDataList[i].ChatStr.ToNewline(100),"#ffffff");			
			}
			else
			{
				mGuildMsgAy[mGuildMsgEnd].ChatStr.text = Extension.ToHtmlColor(mGuildDataList[i].ChatStr.ToNewline(44),"#ffffff");
			}

			mGuildMsgAy[mGuildMsgEnd].Mark = 0;
			mGuildMsgAy[mGuildMsgEnd].ItemID = 0;
			mGuildMsgAy[mGuildMsgEnd].PlayerName = string.Empty;			//防止聊天資料訊息相同時，按下也會發生動作
			mGuildMsgAy[mGuildMsgEnd].Winner = string.Empty;

			mGuildMsgAy[mGuildMsgEnd].bNull = false;
			
			if(MGameSys.Self.mMemoryLevel == 1 && TFileMonster.Self != null && TFileMonster.Self.mMonster != null && TFileMonster.Self.mMonster.IsHave(mGuildDataList[i].HeadPicID) && TSoldierPicManager.Self != null)
			{
				Extension.FindChild(mGuildMsgAy[mGuildMsgEnd].HandleFriendEvent, "Background").gameObject.SetActive(false);
				Transform lOldHeadObj = mGuildMsgAy[mGuildMsgEnd].HandleFriendEvent.transform.Find("Soldier");
				if(lOldHeadObj != null)
					Destroy(lOldHeadObj.gameObject);
				GameObject mPlayerHeadObj = new GameObject("Soldier");
				mPlayerHeadObj.transform.parent = mGuildMsgAy[mGuildMsgEnd].HandleFriendEvent.transform;
				mPlayerHeadObj.LocalScale(new Vector3(0.65f , 0.65f , 0.65f ));
				mPlayerHeadObj.LocalPostion(new Vector3(0, -8 , 75));
				yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(mPlayerHeadObj , (int)mGuildDataList[i].HeadPicID));
				mGuildMsgAy[mGuildMsgEnd].HeadPicID = mGuildDataList[i].HeadPicID;
			}
			mGuildMsgAy[mGuildMsgEnd].HandleFriendEvent.gameObject.SetActive(true);
		}
		mPreGuildMsgCount = mGuildDataList.Count;				//紀錄最後個數
		bGuildMsgRunning = false;
		SetGuildMsgPos();										//顯示對話物件
	}
	/// <summary>
	/// Applies the same back-walk layout and drag-limit placement as SetWorldMsgPos to the guild
	/// ring, counting the guild list.
	/// </summary>
	private void SetGuildMsgPos()														//設置公會頻道對話物件位置
	{
		int mIndexEnd = 0;
		for(int i = 0; i < mGuildMsgAy.Length; i++)
		{
			mIndexEnd = (mGuildMsgEnd - i + mMaxGuildChatCount) % mMaxGuildChatCount;
			if(mGuildMsgAy[mIndexEnd].bNull == false)
			{
				mGuildMsgAy[mIndexEnd].ChatObj.LocalPostion(new Vector3(0,-530 + 140 * (i), 0f));	//依生成順序排列
				mGuildMsgAy[mIndexEnd].ChatObj.SetActive(true);
			}
		}
		if(mDragLimit == null)
        {
            mDragLimit = new GameObject("DragLimit");
			mDragLimit.transform.parent = this.FindChild("Frame");
			mDragLimit.LocalScale(new Vector3(1,20,1));
			mDragLimit.AddComponent<UILabel>();
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 140 * (mGuildDataList.Count - 1),-10));
		}
		else if(mDragLimit != null)
		{
			mDragLimit.LocalPostion(new Vector3(-259.2575f,-530 + 140 * (mGuildDataList.Count - 1),-10));
		}
		
		if(mPreGuildMsgCount > 4)
		{
			mGuildDragPanel.enabled = true;
		}
		else
			mGuildDragPanel.enabled = false;
	}

	/// <summary>
	/// Activates only the panel of mNowChannel, so callers must set mNowChannel first.
	/// </summary>
	private void ChangeChannelMsg()										//更換頻道文字
	{
		if(mNowChannel == eChatChannel.World)
		{
			mWorldDragPanel.gameObject.SetActive(true);
			mSystemDragPanel.gameObject.SetActive(false);
			mPrivateDragPanel.gameObject.SetActive(false);
			mGuildDragPanel.gameObject.SetActive(false);
		}
		else if(mNowChannel == eChatChannel.System)
		{
			mWorldDragPanel.gameObject.SetActive(false);
			mSystemDragPanel.gameObject.SetActive(true);
			mPrivateDragPanel.gameObject.SetActive(false);
			mGuildDragPanel.gameObject.SetActive(false);
		}
		else if(mNowChannel == eChatChannel.Private)
		{
			mWorldDragPanel.gameObject.SetActive(false);
			mSystemDragPanel.gameObject.SetActive(false);
			mPrivateDragPanel.gameObject.SetActive(true);
			mGuildDragPanel.gameObject.SetActive(false);
		}
		else if(mNowChannel == eChatChannel.Guild)
		{
			mWorldDragPanel.gameObject.SetActive(false);
			mSystemDragPanel.gameObject.SetActive(false);
			mPrivateDragPanel.gameObject.SetActive(false);
			mGuildDragPanel.gameObject.SetActive(true);
		}
	}

	public TChatData GetTmpChatData()		//取得尚未上傳至資料庫的資料
	{
		return mTmpChatData;
	}

	/// <summary>
	/// Builds the shortened display text for the name buttons. Characters are copied while the
	/// measured length stays under iLength, then "..." is appended. With iLength 8, "ABCDEFG"
	/// reaches 2, 4, 6 and 8 after A to D, so E triggers the cut and the result is "ABCD...". NUL
	/// characters are skipped, and a name that never reaches the limit is returned without the
	/// ellipsis.
	/// </summary>
	private string ChangeStringLength(string iStr,int iLength)			//依照字串的大小(Ex:大寫25mm/散彈25mm)以及字母間距，而縮短字串當作密談名稱的顯示文字
	{
		char[] mCset = iStr.ToCharArray();
		string mStr = string.Empty;
		
		for(int i = 0; i < mCset.Length; i++)
		{
			if(mCset[i] != 0)
			{
				if(GetStringLength(mStr) >= iLength)
				{
					mStr += "...";
					break;
				}
				mStr += mCset[i].ToString();
			}
		}
		return mStr;
	}

	/// <summary>
	/// Copies characters until the measured length reaches iLength, keeping the character that
	/// crosses it. With "ABCDEFGHIJ", a limit of 16 stops after H at exactly 16. A limit of 15 also
	/// stops after H, because G leaves 14.
	/// </summary>
	private string LimitStringLength(string iStr,int iLength)		//依照字串的大小(Ex:大寫10mm/散彈10mm)以及字母間距，限制字數
	{
		char[] mCset = iStr.ToCharArray();
		string mStr = string.Empty;
		
		for(int i = 0; i < mCset.Length; i++)
		{
			mStr += mCset[i].ToString();
			if(GetStringLength(mStr) >= iLength)
			{
				break;
			}
		}
		return mStr;
	}

	/// <summary>
	/// Uppercase letters count two units each. Every other character counts whatever GetBig5Len
	/// returns for it.
	/// </summary>
	private int GetStringLength(string iStr)						//依照字串的大小與字母間距推算文字的實際長度
	{
		char[] mCset = iStr.ToCharArray();
		int mLength = 0;

		for(int i = 0; i < mCset.Length; i++)
		{
			if(Char.IsLetter(mCset[i]) && Char.IsUpper(mCset[i]))
			{
				mLength += 2;
			}
			else
			{
				mLength += mCset[i].ToString().GetBig5Len();
			}
		}
		return mLength;
	}

	/// <summary>
	/// Sends the typed text. Input made only of spaces is dropped, but the original spacing is kept
	/// in what is sent. The third argument is the player's own name for world and guild and the
	/// partner's name for private. Nothing is added to the local lists here.
	/// </summary>
	private void SendBtnEvent()																	//點擊右下角送出按鈕
	{
		string mStr = null;
		mStr = mInput.text;
		if(mStr == null) return;

		string mStr2 = mStr;
		mStr2 = mStr2.Replace( " " , string.Empty );	//把字串空格符號去掉
		
		if(mStr2==string.Empty||mStr2==null) return;	
		mStr = LimitStringLength(mStr ,mLimitWordNum);
		string mName = string.Empty;
		eChatChannel mChannel = eChatChannel.World;
		if(mNowChannel == eChatChannel.World)
		{
			mName = mMyName;
			mChannel = eChatChannel.World;
		}
		else if(mNowChannel == eChatChannel.Guild)
		{
			mName = mMyName;
			mChannel = eChatChannel.Guild;
		}
		else if(mNowChannel == eChatChannel.Private)
		{
			if(mPrivateTargetName == string.Empty)
			{
				return;
			}
			mName = mPrivateTargetName;
			// Keeps a local copy of the outgoing whisper, which GetTmpChatData hands out.
			mTmpChatData = new TChatData(eChatChannel.Private,mMyName,mStr,mPrivateTargetName,mMyManID,0,0,0);
			mChannel = eChatChannel.Private;
		}

		GMsgChat.Send_Chat_Msg(mStr,(byte)mChannel,mName);
		// Clears both the input and its display copy. Update rebuilds the display on the next
		// frame.
		mInput.text = null;
		mInputText.text = null;
	}

	/// <summary>
	/// Returns early when the world channel is already shown, so rows are not redrawn. The title
	/// takes the colour of the world button's label.
	/// </summary>
	private void WorldBtnEvent()																//點擊世界頻道
	{
		if(mNowChannel == eChatChannel.World) return;
		mChannelName.text = mWorldChannelText;
		mChannelName.color = this.FindChild("Down/WorldBtn/Word").GetComponent<UILabel>().color;
		mNowChannel = eChatChannel.World;
		mSecretTalkObj.SetActive(false);
		ShowChannelBtn(true);
		ChangeChannelMsg();
		MGameSys.DoStartCoroutine(SetWorldMsg());
	}
	private void SystemBtnEvent()															//點擊系統頻道
	{
		if(mNowChannel == eChatChannel.System) return;
		mNowChannel = eChatChannel.System;
		mChannelName.text = mSystemChannelText;
		mChannelName.color = this.FindChild("Down/SystemBtn/Word").GetComponent<UILabel>().color;
		mSecretTalkObj.SetActive(false);
		ChangeChannelMsg();
		SetSystemMsg();
	}
	/// <summary>
	/// Has three outcomes. An unread whisper whose last speaker is someone else opens that
	/// conversation. With no earlier pick, the name bar is rebuilt from unread names and the first
	/// button's partner is opened. Otherwise, the last picked partner is reopened. The channel
	/// buttons are hidden while the private channel is shown.
	/// </summary>
	private void PrivateBtnEvent()															//點擊私密頻道
	{
		if(mNowChannel == eChatChannel.Private) return;
		mNowChannel = eChatChannel.Private;
		mChannelName.text = mPrivateChannelText;
		mChannelName.color = this.FindChild("Down/SecretBtn/Word").GetComponent<UILabel>().color;
		ChangeChannelMsg();
		ShowChannelBtn(false);
		if(HaveNewMsg() == true && mLastPrivateData!=null)
		{
			if(mLastPrivateData.Speaker != mMyName)
				OpenPrivateChatUI( mLastPrivateData.Speaker );
		}
		else if(mLastBtnName == string.Empty)
		{
			SetPrivateNameCount();
			SetNameBtnText();
			if(mNameBtnTextAy[0].text != string.Empty)
			{
				mTitleName.text = ( LimitStringLength(mNameBtnMItemAy[0].mFuntionName,16) ).ToHtmlColor("#000000");
				mSecretTalkObj.SetActive(true);
				mPrivateTargetName = mNameBtnMItemAy[0].mFuntionName;
				SetPrivateMsg();
				mNameBtnMItemAy[0].mIsBool =true;
				if(TMainUIManger.Self != null)
					TMainUIManger.Self.mUI.CheckNewSecretMsg();
				mLastBtnName = mNameBtnMItemAy[0].mFuntionName;
			}
		}
		else
		{
			OpenPrivateChatUI( mLastBtnName );
		}

	}

	private void GuildBtnEvent()															//點擊公會頻道
	{
		if(mNowChannel == eChatChannel.Guild) return;
		mChannelName.text = mGuildChannelText;
		mChannelName.color = this.FindChild("Down/GroupBtn/Word").GetComponent<UILabel>().color;
		mNowChannel = eChatChannel.Guild;
		mSecretTalkObj.SetActive(false);
		ShowChannelBtn(true);
		ChangeChannelMsg();
		MGameSys.DoStartCoroutine(SetGuildMsg());
	}

	/// <summary>
	/// Clicking the partner already shown does nothing. Otherwise it switches mPrivateTargetName,
	/// refreshes the name bar and redraws the rows for the new partner. mManID is taken from the
	/// button's MItem, so the plus button then targets this partner.
	/// </summary>
	private void NameBtnEvent(GameObject iObj)												//點擊私密頻道玩家
	{
		MItem mMItem = iObj.GetComponent<MItem>();

		if(mPrivateTargetName == mMItem.mFuntionName)
		{
			return;
		}

		mTitleName.text = ( LimitStringLength(mMItem.mFuntionName,16) ).ToHtmlColor("#000000");
		mSecretTalkObj.SetActive(true);
		mPrivateTargetName = mMItem.mFuntionName;
		ChangeChannelMsg();
		SetPrivateNameCount();
		SetNameBtnText();
		SetPrivateMsg();
		mLastBtnName = mMItem.mFuntionName;
		mMItem.mIsBool = true;
		if(TMainUIManger.Self != null)
			TMainUIManger.Self.mUI.CheckNewSecretMsg();
		mManID = (uint)mMItem.mID;
	}
	/// <summary>
	/// Closes the chat by hiding this object and the chat root. NPCs are shown again only in the
	/// normal lobby state outside the Boss and GuildBoss maps. In the Lobby scene it also sends a
	/// player action of StatusIcon.None.
	/// </summary>
	private void BackBtnEvent()																		//點擊回上一頁鈕
	{
		gameObject.SetActive(false);
		MGameSys.Self.mChatRoot.SetActive(false);
		MGameSys.Self.SetInfoBox();
		if(TMainUIManger.Self != null)
		{
			if(TMainUIManger.sLobbyState == eLobbyState.Normal )
			{
				if (MNpcManager.Self != null)
				{
					if((MLobbyMap.sNowMapState != eMap.Boss) &&(MLobbyMap.sNowMapState != eMap.GuildBoss)) {
						MNpcManager.Self.Visible(true);
					}
				}
			}
			TMainUIManger.Self.mUI.CheckNewSecretMsg();
		}

		if(Puzzle.Self != null)
		{
			Puzzle.Self.CheckNewMsg();
		}
		
		if( MMapChanSys.Self.mScene == EScene.Lobby )
		{ 
			GMsgCommon.Send_PlayerAction_Msg( StatusIcon.None ) ;
		}
	}

	/// <summary>
	/// iObj is the row itself, so its name is the slot index. Rows with ManID 0 or the GMHeadPicID
	/// picture are ignored. Otherwise mManID is set to the speaker and a whisper with them opens.
	/// </summary>
	private void PrivateChatEventForGuild(GameObject iObj)
	{
		if(iObj == null)
			return;

		if(mGuildMsgAy[int.Parse(iObj.name)].ManID == 0) return;
		if(mGuildMsgAy[iObj.name.ToInt()].HeadPicID == GMHeadPicID) return;

		string mPlayerName = mGuildMsgAy[int.Parse(iObj.name)].Speaker.text;
		if(mPlayerName != string.Empty || mPlayerName != Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200671),"#B9B9FC"))
		{
			mManID = mGuildMsgAy[int.Parse(iObj.name)].ManID;
			OpenPrivateChatUI(mPlayerName);
		}
	}

	/// <summary>
	/// iObj is the Word_Talk child, so its parent's name is the slot index. Opens a whisper with
	/// the Winner name stored by SetSystemMsg and skips rows that have none.
	/// </summary>
	private void PrivateChatEventSys(GameObject iObj)	//通知私訊中的玩家名稱是送錯位置
	{
		if(iObj == null)
			return;

		string mPlayerName = mSystemMsgAy[int.Parse(iObj.transform.parent.gameObject.name)].Winner;

		if(mPlayerName == string.Empty)
			return;

		mManID = mSystemMsgAy[int.Parse(iObj.transform.parent.gameObject.name)].ManID;
		
		OpenPrivateChatUI(mPlayerName);
	}

	/// <summary>
	/// World-row version of PrivateChatEventForGuild. It reads mWorldMsgAy and sets mManID before
	/// opening the conversation.
	/// </summary>
	private void PrivateChatEvent(GameObject iObj)
	{
		if(iObj == null)
			return;

		if(mWorldMsgAy[int.Parse(iObj.name)].ManID == 0) return;
		if(mWorldMsgAy[iObj.name.ToInt()].HeadPicID == GMHeadPicID) return;

		string mPlayerName = mWorldMsgAy[int.Parse(iObj.name)].Speaker.text;
		if(mPlayerName != string.Empty || mPlayerName != Extension.ToHtmlColor(TUITextManager.Self.GetUIText(200671),"#B9B9FC"))
		{
			mManID = mWorldMsgAy[int.Parse(iObj.name)].ManID;
			OpenPrivateChatUI(mPlayerName);
		}
	}

	/// <summary>
	/// Empty handler given to every system row by default, replacing whatever a reused row held.
	/// SetSystemMsg swaps in OpenSodierInfoListEvent for item messages.
	/// </summary>
	private void NothingEvent(GameObject iObj)
	{
	}

	/// <summary>
	/// Switches to the private channel with iPlayerName and picks a name button in this order: one
	/// already showing the shortened name, the first empty one, the first whose MItem flag is
	/// false, and finally button 0 is overwritten. The chosen button gets mIsBool set true and mID
	/// from mManID, so callers set mManID first. Null or empty names are ignored.
	/// </summary>
	public void OpenPrivateChatUI(string iPlayerName)
	{
		if(iPlayerName == null || iPlayerName == string.Empty) return;

		mNowChannel = eChatChannel.Private;
		mChannelName.text = mPrivateChannelText;
		mChannelName.color = this.FindChild("Down/SecretBtn/Word").GetComponent<UILabel>().color;
		mPrivateTargetName = iPlayerName;
		mTitleName.text = ( LimitStringLength(iPlayerName,16) ).ToHtmlColor("#000000");
		ChangeChannelMsg();

		string mStr = ChangeStringLength(iPlayerName,8);
		bool mAlwaysExit = false;
		SetPrivateNameCount();
		SetNameBtnText();
		for(int i = 0; i < mMaxNameBtnCount; i++)
		{
			if(mNameBtnTextAy[i].gameObject == null) break;
			if(mNameBtnTextAy[i].text == mStr)
			{
				SetPrivateMsg();
				mNameBtnMItemAy[i].mIsBool = true;
				mNameBtnMItemAy[i].mID = (int)mManID;
				mAlwaysExit = true;
				break;
			}
		}
		for(int i = 0; i < mMaxNameBtnCount; i++)
		{
			if(mNameBtnTextAy[i].gameObject == null) break;
			if(mNameBtnTextAy[i].text == string.Empty && mAlwaysExit == false)
			{
				SetPrivateMsg();
				mNameBtnTextAy[i].text = mStr;
				mNameBtnMItemAy[i].mFuntionName = iPlayerName;
				mNameBtnMItemAy[i].mIsBool = true;
				mNameBtnMItemAy[i].mID = (int)mManID;
				mAlwaysExit = true;
				break;
			}
		}

		for(int i = 0; i < mMaxNameBtnCount; i++)
		{
			if(mNameBtnTextAy[i].gameObject == null) break;
			if(mNameBtnMItemAy[i].mIsBool == false && mAlwaysExit == false)
			{
				SetPrivateMsg();
				mNameBtnTextAy[i].text = mStr;
				mNameBtnMItemAy[i].mFuntionName = iPlayerName;
				mNameBtnMItemAy[i].mIsBool = true;
				mNameBtnMItemAy[i].mID = (int)mManID;
				mAlwaysExit = true;
				break;
			}
		}

		if(mAlwaysExit == false)
		{
			SetPrivateMsg();
			mNameBtnTextAy[0].text = mStr;
			mNameBtnMItemAy[0].mFuntionName = iPlayerName;
			mNameBtnMItemAy[0].mIsBool = true;
			mNameBtnMItemAy[0].mID = (int)mManID;
		}
		
		ShowNameBtn();

		mLastBtnName = iPlayerName;
		ShowChannelBtn(false);
		mSecretTalkObj.SetActive(true);
		if(TMainUIManger.Self != null)
			TMainUIManger.Self.mUI.CheckNewSecretMsg();
	}

	/// <summary>
	/// Opens the soldier-info screen for the item in a system row. It works only in the Lobby scene
	/// with the map state Lobby, and rows with ItemID 0 do nothing. The screen open at the time is
	/// saved and hidden so ToOriginalUIandChatUI can restore it; with no screen open, the three
	/// top-right buttons are hidden instead.
	/// </summary>
	private void OpenSodierInfoListEvent(GameObject iObj)
	{
		if(iObj == null || mSystemMsgAy[int.Parse(iObj.name)].ItemID == 0) return;		//若該物件的ItemID=0則為系統公告，文字非黃色
		
		if(MMapChanSys.Self.mScene != EScene.Lobby || MLobbyMap.sNowMapState != eMap.Lobby)
			return;

		if (MLobbyMap.sNowMapState == eMap.Boss || MLobbyMap.sNowMapState == eMap.Guild)
			return;
		gameObject.SetActive(false);
		if(MMapChanSys.Self.mScene == EScene.Lobby)
		{
			mMainUiBtn.SetActive(false);
			mMainUiSystem.SetActive(false);
		}
		if( TMainUIManger.Self.mUI.mNowUI != null)
		{
			mOriginalUI = TMainUIManger.Self.mUI.mNowUI;
			mOriTitle = TMainUIManger.Self.mUI.mTilte.text;
			mOriginalBackTarget = TMainUIManger.Self.mUI.mBackBtnEvent.target;
			mOriginalBackFunction = TMainUIManger.Self.mUI.mBackBtnEvent.functionName;

			mOriginalUI.UnShow();
		}
		else
		{
			TMainUIManger.Self.mUI.RightTopThreeBtn(false);
		}
		mData = TFileMonster.Self.mMonster.FindData(mSystemMsgAy[int.Parse(iObj.name)].ItemID);
		// Builds a level-1 soldier with all other fields 0. Mark is copied only when it is 2.
		mTFMonsterData = new TFMonsterData(mData.ID,1,0,0,0,0,0,0,0);
		if(mSystemMsgAy[int.Parse(iObj.name)].Mark == 2)
		{
			mTFMonsterData.Mark = 2;
		}
		// The info manager is built on first use. BuildSoldierInfoList then chains into
		// OpenSoldierInfoList, so both paths end in ChatUIToSoldierInfoList.
		if(TSoldierInfoListManager.Self == null)
		{
			MGameSys.DoStartCoroutine(BuildSoldierInfoList());
		}
		else
		{
			MGameSys.DoStartCoroutine(OpenSoldierInfoList());
		}
	}

	/// <summary>
	/// Shows the connecting overlay while the content loads, then hands the screen over to the info
	/// list.
	/// </summary>
	private IEnumerator OpenSoldierInfoList( )
	{
		TConnectManager.Self.Open(true);
		TSoldierInfoListManager.Self.mUI.gameObject.SetActive(true);
		yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Self.mUI.SetContent(mTFMonsterData));
		TConnectManager.Self.Open(false);
		ChatUIToSoldierInfoList();				
	}

	private IEnumerator BuildSoldierInfoList( )
	{
		TConnectManager.Self.Open(true);
		yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Init());
		TConnectManager.Self.Open(false);
		MGameSys.DoStartCoroutine(OpenSoldierInfoList());
	}

	/// <summary>
	/// Makes the info list the main UI's current screen and shows the green bar. It sets the back
	/// button to the function name ToChatUI, aimed at the main UI object, and passes mData's STAR
	/// and MCN. The chat root is then hidden.
	/// </summary>
	private void ChatUIToSoldierInfoList()
	{
		TMainUIManger.Self.mUI.mNowUI = TSoldierInfoListManager.Self.mUI;
		TSoldierInfoListManager.Self.mUI.Show(TSoldierInfoListManager.Self.mUI.gameObject, "MoveToSoldier");
		TMainUIManger.Self.mUI.mGreenBar.gameObject.SetActive(true);
		TMainUIManger.Self.BackBtn("ToChatUI", TMainUIManger.Self.mUI.gameObject, string.Empty, mData.STAR, 0, mData.MCN, string.Empty,
		                           null, string.Empty, 0);
		MGameSys.Self.mChatRoot.SetActive(false);
		MGameSys.Self.SetInfoBox();
	}

	/// <summary>
	/// Returns from the info screen to the chat. It then sets the main UI's return action to
	/// ToOriginalUIandChatUI on this object, so the next back restores the saved screen.
	/// </summary>
	public void ToChatUI()
	{
		TSoldierInfoListManager.Self.mUI.UnShow();
		MGameSys.Self.mChatRoot.SetActive(true);
		MGameSys.Self.SetInfoBox();
		gameObject.SetActive(true);
		TMainUIManger.Self.mUI.RetrunBack( gameObject, "ToOriginalUIandChatUI");
	}

	/// <summary>
	/// Restores the screen saved by OpenSodierInfoListEvent, or the top-right buttons if none was
	/// saved. It then clears the saved state so a later visit starts fresh.
	/// </summary>
	private void ToOriginalUIandChatUI()
	{
		if(mOriginalUI == null)
		{
			TMainUIManger.Self.mUI.mNowUI = null;
			TMainUIManger.Self.mUI.RightTopThreeBtn(true);
		}
		else
		{
			TMainUIManger.Self.mUI.mNowUI = mOriginalUI;
			TMainUIManger.Self.BackBtn(mOriginalBackFunction,mOriginalBackTarget,mOriTitle);
			mOriginalUI.Show();
		}
		
		if(MMapChanSys.Self.mScene == EScene.Lobby)
		{
			mMainUiBtn.SetActive(true);
			mMainUiSystem.SetActive(true);
		}
		mOriginalUI = null;
		mOriTitle = string.Empty;
		mOriginalBackTarget = null;
		mOriginalBackFunction = string.Empty;
	}
	
	//傳資料個數
	private void SetPrivateNameCount()																	//設置私密頻道密談玩家名稱陣列長度
	{
		// Collects distinct partner names from unread whispers: the Target for the player's own
		// messages and the Speaker for others. The array grows by one slot for each new name, so
		// its length always equals the number of names collected.
		mPrivateNameAy = null;
		mPrivateNameAy = new string[0];
		byte mArrayCount = 0;
		for(int i = 0; i < mPrivateDataList.Count; i++)
		{
			if(mPrivateDataList[i].bLook == false)
			{
				bool mIsSame = false;
				bool mIsMe = false;
				//是自己發的密談，判定收話對象
				if(mPrivateDataList[i].ManID == mMyManID)
				{
					for(int j = 0; j < mArrayCount; j++)
					{
						if(mPrivateNameAy[j] == mPrivateDataList[i].Target)
						{
							mIsSame = true;
							break;
						}
					}
					if(mIsSame == false)
					{
						mIsMe = true;
					}
				}
				//是傳給自己的密談，判定發話對象
				else
				{
					if(mPrivateDataList[i].Speaker != string.Empty)
                    {
						for(int j = 0; j < mArrayCount; j++)
						{
							if(mPrivateNameAy[j] == mPrivateDataList[i].Speaker)
							{
								mIsSame = true;
								break;
							}
						}
					}
				}

				if(mIsSame == false && (mIsMe ? mPrivateDataList[i].Target : mPrivateDataList[i].Speaker) != string.Empty)
				{
					ReSizePrivateNameAy();
					// Entries with an empty name are skipped before the array is grown.
					if(mIsMe &&mPrivateDataList[i].Target!=string.Empty)
						mPrivateNameAy[mArrayCount] = mPrivateDataList[i].Target;
					else if(!mIsMe&&mPrivateDataList[i].Speaker!=string.Empty)
						mPrivateNameAy[mArrayCount] = mPrivateDataList[i].Speaker;
					mArrayCount++;
				}
			}
		}
	}
	
	/// <summary>
	/// For each of the first three collected names, activates button i. If no button already shows
	/// the shortened name, it writes the name into the first button whose flag is true and clears
	/// that flag. It then sets mID from the last private entry spoken by that name. Names beyond
	/// three are not shown.
	/// </summary>
	private void SetNameBtnText()							//設置密談玩家名稱
	{
		for(int i = 0; i < (mPrivateNameAy.Length < mMaxNameBtnCount ? mPrivateNameAy.Length : mMaxNameBtnCount); i++)
		{
			if(mNameBtnEventAy[i].gameObject.activeSelf == false)
			{
				mNameBtnEventAy[i].gameObject.SetActive(true);

			}
			
			string mName = ChangeStringLength(mPrivateNameAy[i],8);
			bool mAlwaysExit = false;
			for(int j = 0; j < mMaxNameBtnCount; j++)
			{
				if(mName == mNameBtnTextAy[j].text)
				{
					mAlwaysExit = true;
					break;
				}
			}
			if(mAlwaysExit == false)
			{
				for(int j = 0; j < mMaxNameBtnCount; j++)
				{
					if(mName != mNameBtnTextAy[j].text && mNameBtnMItemAy[j].mIsBool == true)
					{
						mNameBtnTextAy[j].text = mName;
						mNameBtnMItemAy[j].mFuntionName = mPrivateNameAy[i];
						mNameBtnMItemAy[j].mIsBool = false;
                        for(int k = 0; k < mPrivateDataList.Count; k++)
						{
							if(mNameBtnMItemAy[j].mFuntionName == mPrivateDataList[k].Speaker)
							{
								mNameBtnMItemAy[j].mID = (int)mPrivateDataList[k].ManID;
							}
						}
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Activates every button that has text; it never hides any.
	/// </summary>
	private void ShowNameBtn()							//開啟密談玩家名稱鈕
	{
		for(int i = 0; i < mMaxNameBtnCount; i++)
		{
			if(mNameBtnTextAy[i].gameObject == null) break;
			if(mNameBtnTextAy[i].text != string.Empty)
			{
				mNameBtnEventAy[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Hides or shows the private, system and guild buttons together. The world button is left
	/// unchanged.
	/// </summary>
	private void ShowChannelBtn(bool iShow)
	{
		mPrivateBtnEvent.gameObject.SetActive(iShow);
		mSystemBtnEvent.gameObject.SetActive(iShow);
		mGuildBtnEvent.gameObject.SetActive(iShow);
	}
	
	/// <summary>
	/// Grows mPrivateNameAy by exactly one slot per call and keeps the existing names.
	/// </summary>
	private void ReSizePrivateNameAy()					//解除後密談個數會增加
	{
		int mArrayCount = mPrivateNameAy.Length + 1;
		if(mPrivateNameAy.Length < mArrayCount)
		{
			Array.Resize<string>(ref mPrivateNameAy, mArrayCount);
		}
	}
	
	//存檔+讀檔
	public static void SaveDataToXml()
	{
		// Writes the private history and the lock list to files named with the player's ManID. The
		// private file goes through the EXMLKind.Player overload, and the lock file through the
		// plain one.
		XmlSaveLoad<List<TChatData>>.SaveXML(EXMLKind.Player, GManData.mPlayer.ManID.ToString() + mXmlPath,mPrivateDataList, 0);
		XmlSaveLoad<List<TLockData>>.SaveXML(GManData.mPlayer.ManID.ToString() + mLockXmlPath,mLockFriendList);
	}

	/// <summary>
	/// Replaces the private history with the saved file in every branch. When the list already held
	/// entries, it also picks mLastPrivateData: the first unread entry, or else the newest entry
	/// not spoken by mMyName. The lock list is always replaced by its file.
	/// </summary>
	public static void LoadDataFromXml()
	{
		if( mPrivateDataList == null )
		{
			mPrivateDataList = new List<TChatData>();
			mPrivateDataList = XmlSaveLoad<List<TChatData>>.LoadXml(EXMLKind.Player, GManData.mPlayer.ManID.ToString() + mXmlPath, 0);
		}
		else if(mPrivateDataList.Count > 0)
		{
			mPrivateDataList = XmlSaveLoad<List<TChatData>>.LoadXml(EXMLKind.Player, GManData.mPlayer.ManID.ToString() + mXmlPath, 0);
			bool mIsNotLook = false;
			for(int i = 0; i < mPrivateDataList.Count; i++)
			{
				if(mPrivateDataList[i].bLook == false)
				{
					mLastPrivateData = mPrivateDataList[i];
					mIsNotLook = true;
					break;
				}
			}
			
			if(mIsNotLook == false)
			{
				for(int i = mPrivateDataList.Count - 1; i > -1; i--)
				{
					if(mPrivateDataList[i].Speaker != mMyName)
					{
						mLastPrivateData = mPrivateDataList[i];
						break;
					}
				}
			}
		}
		else
		{
			mPrivateDataList = XmlSaveLoad<List<TChatData>>.LoadXml(EXMLKind.Player, GManData.mPlayer.ManID.ToString() + mXmlPath, 0);
		}

		if( mLockFriendList == null )
		{
			mLockFriendList = new List<TLockData>();
		}
		mLockFriendList = XmlSaveLoad<List<TLockData>>.LoadXml(GManData.mPlayer.ManID.ToString() + mLockXmlPath);
	}

	/// <summary>
	/// Sets bNewPrivateMsg to true if any private entry still has bLook false. Creates the list if
	/// it is missing, so it can run before LoadDataFromXml.
	/// </summary>
	public static bool HaveNewMsg()														//是否有最新密談訊息
	{
		if( mPrivateDataList == null )
		{
			mPrivateDataList = new List<TChatData>();
		}
		bNewPrivateMsg = false;
		for(int i = 0; i < mPrivateDataList.Count; i++)
		{
			if(mPrivateDataList[i].bLook == false)
			{
				bNewPrivateMsg = true;
				break;
			}
		}
		return bNewPrivateMsg;
	}

	//觀看最新密談訊息
	public void LookNewMsg()
	{
		// With unread whispers, first sets mManID from the last list entry by the last whisperer,
		// then opens that conversation. Otherwise it redraws whichever channel is on screen.
		if(HaveNewMsg() == true && mLastPrivateData!=null)
		{
			for(int i = 0; i < mPrivateDataList.Count; i++)
			{
				if(mLastPrivateData.Speaker == mPrivateDataList[i].Speaker)
				{
					mManID = mPrivateDataList[i].ManID;
				}
			}
			OpenPrivateChatUI( mLastPrivateData.Speaker );
		}
		else if(mNowChannel == eChatChannel.World)
		{
			MGameSys.DoStartCoroutine(SetWorldMsg());
		}
		else if(mNowChannel == eChatChannel.Guild)
		{
			MGameSys.DoStartCoroutine(SetGuildMsg());
		}
		else if(mNowChannel == eChatChannel.Private)
		{
			if(mLastBtnName != string.Empty)
			{
				OpenPrivateChatUI( mLastBtnName );
			}
		}
		else if(mNowChannel == eChatChannel.System)
		{
			SetSystemMsg();
		}
	}

	/// <summary>
	/// Every frame: cleans the input text, refreshes the display copy with a blinking cursor, then
	/// toggles row visibility for the current channel.
	/// </summary>
	void Update () 
	{
		if(mInput == null)
			return;
		if(mInputText == null)
			return;
		string mStr = string.Empty;

		// Illegal words are filtered and angle brackets are replaced with full-width forms, so
		// typed text cannot form tags in the colour-marked TextMesh.
		mStr = mStr + Extension.FilterIllegal(mInput.text);

		mStr= mStr.Replace("<","＜").Replace(">","＞");
		
		char[] mCSet = mStr.ToCharArray();
		
		// Cut back to mLimitWordNum units and written into mInput, so the stored text never grows
		// past the limit by more than one character.
		if(GetStringLength(mStr) >= mLimitWordNum)
		{
			mStr = LimitStringLength(mStr,mLimitWordNum);
		}
		mInput.text = mStr;
		
		// Shows only the tail of the text: the reversed string is taken character by character
		// until it passes 32 units. With 40 uppercase letters (80 units), the last 17 are shown,
		// because 17 × 2 = 34 is the first total above 32.
		if(GetStringLength(mStr) > mWordNum)
		{
			mCSet = Extension.Reverse(mStr).ToCharArray();		//反轉字串
			string mStr2 = string.Empty;
			for(int i = 0; i < mCSet.Length; i++)
			{
				mStr2 += mCSet[i].ToString();
				if(GetStringLength(mStr2) > mWordNum)
				{
					break;
				}
			}
			mStr = Extension.Reverse(mStr2);						//反轉回原始字串
		}
		//光標閃爍
		mCursorBlinkTime+=Time.deltaTime;
		// The timer cycles between about -0.5 and 0.5. Passing 0.5 subtracts 1, so 0.52 becomes
		// -0.48, and the bar shows only while the timer is at or above 0. That gives roughly half
		// a second on and half a second off.
		if(mCursorBlinkTime > 0.5f)
		{
			mCursorBlinkTime-=1;
		}
		if( mInput.selected == true && mCursorBlinkTime >= 0 )
		{
			mStr += "|";
		}
		mInputText.text = mStr.ToHtmlColor("#000000");
		if(mNowChannel == eChatChannel.World)
		{
			if(mWorldDataList==null)
				return;
			// With more than five rows, the culling pass is skipped once the Frame has scrolled
			// outside a band that widens by 140 per extra row. With 10 messages, the Frame's y
			// must lie between 228.97 - 560 = -331.03 and 270.97.
			if(mWorldDataList.Count>5)
			if(this.FindChild("Frame").localPosition.y<228.9666f-140*(mWorldDataList.Count-6) || this.FindChild("Frame").localPosition.y > 270.9664f)
			{
				return;
			}
			// Rows whose world-space y falls outside -1.25 to 1.5 are deactivated, and the rest
			// are activated.
			for(int i = 0; i < mWorldDataList.Count; i++)
			{
				if(mWorldMsgAy[i].ChatObj.transform.position.y < -1.25f || mWorldMsgAy[i].ChatObj.transform.position.y > 1.5f)
				{
					mWorldMsgAy[i].ChatObj.SetActive(false);
				}
				else
				{
					mWorldMsgAy[i].ChatObj.SetActive(true);
				}
			}
		}
		else if(mNowChannel == eChatChannel.Guild)
		{
			// Applies the same band check and culling to the guild rows as the world branch does.
			if(mGuildDataList==null)
				return;
			if(mGuildDataList.Count>5)
			if(this.FindChild("Frame").localPosition.y<228.9666f-140*(mGuildDataList.Count-6) || this.FindChild("Frame").localPosition.y > 270.9664f)
			{
				return;
			}
			for(int i = 0; i < mGuildDataList.Count; i++)
			{
				if(mGuildMsgAy[i].ChatObj.transform.position.y < -1.25f || mGuildMsgAy[i].ChatObj.transform.position.y > 1.5f)
				{
					mGuildMsgAy[i].ChatObj.SetActive(false);
				}
				else
				{
					mGuildMsgAy[i].ChatObj.SetActive(true);
				}
			}
		}
		else if(mNowChannel == eChatChannel.System)
		{
			if(mSystemDataList==null)
				return;
			if(mSystemDataList.Count>5)
			if(this.FindChild("Frame").localPosition.y<228.9666f-140*(mSystemDataList.Count-6) || this.FindChild("Frame").localPosition.y > 270.9664f)
			{
				return;
			}
			for(int i = 0; i < mSystemDataList.Count; i++)
			{
				if(mSystemMsgAy[i].ChatObj.transform.position.y < -1.25f || mSystemMsgAy[i].ChatObj.transform.position.y > 1.5f)
				{
					mSystemMsgAy[i].ChatObj.SetActive(false);
				}
				else
				{
					mSystemMsgAy[i].ChatObj.SetActive(true);
				}
			}
		}
	}
}
