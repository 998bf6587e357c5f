using UnityEngine;
using System.Collections;
using System;

//遊戲系統：初始化、資源更新、計時系統與本地通知
public class MGameSys : MonoBehaviour
{
	public static MGameSys Self = null;
	//UI系統        
	public FPS mFPS = null;                 //FPS 計算
	public UICamera mCamera = null;     //主要觀看 3D 世界的 Camera    
	public Camera mCamera3D;            //主要觀看 3D 世界的 Camera    
	public Camera mCamera2D;            //主要觀看 2D 世界的 Camera    
	public UICamera mUICamera;          //主要觀看 2D 世界的 Camera    
	public Camera mChatCamera;          //人物聊天框的Camera    
	public Transform Anchor2D;          //UI2D Anchor
	public Transform mChatAnchor2D;     //人物對話框 2D Anchor
	public GameObject mChatRoot;        //人物對話框UIRoot
	public MMusic mMusic;				//音樂播放撥放器
	public MMapChanSys mMapChan;		//場景切换系統    
	public MMessageBox mMessageBox;		//滑鼠游標所要呈現的說明系統

	public TTimeEventMgr mTimeEvent;	//時間系統
	public MTouchOutMgr mTouchPlane;	//全域性點晨碰撞管理

	public int mMemoryLevel;		//目前應用程式的 Memory

	public int mScreenWidth;        //螢幕寬度    
	public int mScreenHeight;       //螢幕高度    

	public TEngeryTime mEngeryTime; //戰力時間刷新系統
	public GameObject mMaskObj;     //修改相機掉mask會把 2d 物件吸走
	float mMaskTimeCount = 0.0f;
	bool mIsCollect = false;
	float mCollectCount = 0f;

	public TPVPTime mPVPTime = null;	//PVP時間刷新
	public TCrossServerPVPTime mCrossServerTime = null;
	public float FlashTime = 1f;		//PVP 頁面 Icon 閃爍時間

	TBossTime mBossTime = null;
	TGuildBossTime mGuildBossTime = null;
	bool IsDownloadCheck = false;

	public TActivityGiftTime mActivityGiftTime = null;

	public bool IsDefaultQualityHigh = false;

	string mUpdateUrl;

	public static bool isUnknownPad = false;

	public bool IsFacebookNeedComfirm
	{
		get
		{
			return GMark.Is(mSystemSwitch, 0);
		}
	}

	public byte mSystemSwitch;
	public bool IsFacebookAccount = false;

	void Awake()
	{
		Self = this;
        name = GetType().Name.ToString();
        DontDestroyOnLoad(this);

#if UNITY_ANDROID
		if (!DefineCenter.sCloseFB)
		{
			FacebookAndroid.init(true);
		}
#endif
		Anchor2D = GameObject.Find("UIRoot/Camera/Anchor").transform;

		mChatRoot = GameObject.Find("Chat Root");
		UISizeAdj asizeadj = mChatRoot.AddComponent<UISizeAdj>();
		mChatAnchor2D = GameObject.Find("Chat Root/Camera/Anchor").transform;
		mChatCamera = GameObject.Find("Chat Root/Camera").GetComponent<Camera>();
		mChatCamera.aspect = (float)2.0f / (float)3.0f;
		mChatCamera.depth = 12f;
		mChatRoot.SetActive(false);

		MLoadUI.Init();

		GAssetDLoad.sMono = this as MonoBehaviour;
		GAltasManger.sMono = this;

		mMaskObj = new GameObject("Mask");
		mMaskObj.AddComponent<BoxCollider>().size = new Vector3(3, 4, 0);
		mMaskObj.transform.position = new Vector3(0f, 0f, -1.164192f);
		mMaskObj.gameObject.SetActive(false);
		mMaskTimeCount = 0.0f;

		GMark.Is(ref mSystemSwitch, 0, true);

		mNotificationCount = 27;
		mSchedule = new ScheduleNotification[mNotificationCount];

		mSchedule[0].FullEnergy = false;
        if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_Korealocal)
        {
	        new GameObject("AndroidBridge").AddComponent<MTstoreManager>();
	    }
	}

    IEnumerator Start()
    {

		if (DefineCenter.sTalkingGame)
		{
			string appid = "";
			TalkingDataSDK.onStart(appid, "Game");
		}

        Time.fixedDeltaTime = CSystem.OrigFixedUpdateTime;
        mScreenWidth = Screen.width;
        mScreenHeight = Screen.height;

        yield return StartCoroutine(InitDebug());        
        yield return StartCoroutine(InitMachineSystem());
        yield return StartCoroutine(InitBase());
        yield return StartCoroutine(TUITextManager.Init());
        MLoadUI.Self.mPercentText.text = TUITextManager.Self.GetUIText(200653);
		yield return StartCoroutine(InitMusic());                

		yield return StartCoroutine(TSettingManager.Init());
		yield return StartCoroutine(TGameSettingManager.Init());
		yield return StartCoroutine(TWarSettingManager.Init());
		yield return StartCoroutine(TDownloadSettingManager.Init());
		yield return Resources.UnloadUnusedAssets();

		MLoadUI.Self.mPercentText.text = TUITextManager.Self.GetUIText(200656);

		if (DefineCenter.sNODecompress == false)
		{
			yield return StartCoroutine(GAssetDLoad.StartFirstDecompress());
		}        

		yield return StartCoroutine(TDynamicTextManager.Init());

		GEtcetraMgr.Instance.Init();

		yield return Self.mMusic.StartCoroutine(Self.mMusic.PlayBackFormBundle("BgSound/bgm_1"));

		if (DefineCenter.sEditorMode == false && DefineCenter.sNODecompress == false)
		{
			yield return StartCoroutine(GAssetDLoad.StartDecompress());
		}

		yield return DoStartCoroutine(GAssetDLoad.FreeBundle());

		MLoadUI.Self.mPercentText.text = TUITextManager.Self.GetUIText(200654);
		yield return DoStartCoroutine(StartUpdate());

		yield return Resources.UnloadUnusedAssets();

		yield return StartCoroutine(InitFinish());
    }

    void FlurryInit()    
    {
    }    
	void OnGUI()
	{
		if (CSystem.sDebugFlag)
		{			
			if(GUI.Button(new Rect(100, 100, 200, 30), "Reset"))
			{
				CSystem.sDebugFlag = false;
				GMsgCommon.Send_ExitLobby_Msg();
				GMsgCommon.Send_Reset_Msg();
			}
		}
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
		{
			if (WebViewMgr.mIsWebViewOpen)
			{
				if (WebViewMgr.instance != null)
				{
					WebViewMgr.instance.CloseWebView();
				}
			}
			else
			{
				if (MInfoBox.Self != null && TUITextManager.Self != null)
				{
					MInfoBox.Self.ShowBox(
				TUITextManager.Self.GetUIText(200410),
				TUITextManager.Self.GetUIText(200409),
				TUITextManager.Self.GetUIText(100001),
				GameClose);
				}
			}
		}
		if (TSoldierPicManager.Self != null)
		{
			TSoldierPicManager.Self.Update();
			TSoldierPicManager.Self.mStateFlashTime = FlashTime;
		}

		if (mMaskObj.activeSelf)
		{
			mMaskTimeCount += Time.deltaTime;
			if (mMaskTimeCount > 0.5f)
			{
				mMaskObj.gameObject.SetActive(false);
				mMaskTimeCount = 0.0f;
			}
		}

		mCollectCount += Time.deltaTime;
		if (mCollectCount > 30.0f)
		{
			GC.Collect();
			mCollectCount = 0f;
		}

		GSocket.Update();

		if (mTimeEvent != null)
		{
			mTimeEvent.Update();
		}
		if (mEngeryTime != null)
		{
			mEngeryTime.Update();
		}
		if (mPVPTime != null)
		{
			mPVPTime.Update();
		}
		if (mCrossServerTime != null)
		{
			mCrossServerTime.Update();
		}
		if (mActivityGiftTime != null)
		{
			mActivityGiftTime.Update();
		}
		if (mBossTime != null)
		{
			mBossTime.Update();
		}
		if (mGuildBossTime != null)
		{
			mGuildBossTime.Update();
		}
	}

	void OnDestroy()
	{
		Debug.Log("OutGame");
		if (DefineCenter.sTalkingGame)
		{
			TalkingDataSDK.onEnd();
		}

		GSocket.Disconnect();
		GSocket.Finalization();

		GGameMark.Save();
		GGameSysData.Save();
		MChatUI.SaveDataToXml();
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			SetScheduleNotification();
		}
		else
		{
			CancelScheduleNotification();
		}

		if (DefineCenter.sTalkingGame)
		{
			TalkingDataSDK.onEnd();
		}
	}
	#region Function Section

	//提示更新時，按下按鈕即關閉遊戲
	public void ShowUpadteMsg()    
	{        
		MsgBox.mOnAlertBtnClick += GameClose;
	}    

	//此方法會把該 Scrip 上掛載的東西執行    
	public static Coroutine DoStartCoroutine(IEnumerator iRoutine)    
	{        
		if (Self != null)        
		{            
			return Self.StartCoroutine(iRoutine);        
		}        
		return null;    
	}    
	#endregion

	#region InitStep    
	IEnumerator InitDebug()    
	{
		yield return true;
		mFPS = GBuild.BuildPrefab("FPS").GetComponent<FPS>();
		mFPS.gameObject.SetActive(false);
	}    
	IEnumerator InitBase()    
	{        
		yield return true;

		mEngeryTime = new TEngeryTime();
		mPVPTime = new TPVPTime();
		mCrossServerTime = new TCrossServerPVPTime();
		mActivityGiftTime = new TActivityGiftTime();
		mBossTime = new TBossTime();
		mGuildBossTime = new TGuildBossTime();

		//讀取並建立地圖支線而轉換系統
		mMapChan = new GameObject().AddComponent<MMapChanSys>();

		//讀取游標滑鼠說明
		mMessageBox = new GameObject().AddComponent<MMessageBox>();

		//初始化誘明 UI 切換系統
		mTouchPlane = new GameObject("TouchPlaneManger").AddComponent<MTouchOutMgr>();
		mTouchPlane.Init("Plane/TouchPlane");

		mTimeEvent = new TTimeEventMgr();	//時間設定

		//讀取機器系統
		GMachineSys.Init();

		//轉換語系
		GBig5Fun.Init();

        //讀取存檔位置
        XmlSaveLoadSet.mPath = CSystem.SaveLoadPath;

        //讀取資源位置
        GResources.mLoadPathAy = CSystem.LoadResourcesPathAy;

		//讀取伺服器位置
		GWebMsg.WebServiceURL = CSystem.WebServiceURL;

			GAssetDLoad.eCountry = CSystem.GAssetDLoadCountry;
			GAssetDLoad.sSavePath = CSystem.SaveLoadPath;
			GAssetDLoad.sDownLoadPath = CSystem.DownloadURLV2;
			GAssetDLoad.sCountryFileAy = CSystem.CountryAy;
			GAssetDLoad.sSeverListPath = CSystem.SeverListURLV2;
	        
			if (DefineCenter.IsServerLanguageUTF8)
			{
				THandleMsg.sLanguage = EExtLanguage.UTF8;
			}
			else
			{
				THandleMsg.sLanguage = EExtLanguage.ASCII;
			}

		mCamera = GameObject.Find("Camera").AddComponent<UICamera>();
		mCamera.gameObject.name = "MCamera";
		mCamera3D = mCamera.GetComponent<Camera>();
		mCamera2D = GameObject.Find("UIRoot/Camera").GetComponent<Camera>();

		mUICamera = mCamera2D.GetComponent<UICamera>();

		GSocket.Initialization();
		GSocketMsg.Init();

		GMsgLogin.SetAccountPassword(CSystem.cDeviceUniqueIdentifier, CSystem.cDeviceUniqueIdentifier.Reverse());

		if (DefineCenter.sDefineKind == eDefineKind.Puzle_IOS_TW)
		{
			Debug.Log("start party");
			Partytrack.start(1020, "PARTYTRACK_APP_KEY_IOS");
		}
		else if (DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWGooglePlay)
		{
			Debug.Log("start party");
			Partytrack.start(1021, "PARTYTRACK_APP_KEY_ANDROID");
		}

		if (!DefineCenter.sCloseIAB)
		{
			TStoreKitManager.Init();
		}

		if (DefineCenter.sOpenTapjoy)
		{
			TapjoyAndroid.init(CSystem.TapjoyAppID, CSystem.TapjoyAppKey, false);
		}

		CancelScheduleNotification();
	}

	public int OffLineNoitification(int iSecond, int iTitleTextID, int iSubTitleTextID , int iFirstShowTextID)
	{
		int aID = 0;
        aID = EtceteraAndroid.scheduleNotification(iSecond,
                                                     TUITextManager.Self.GetUIText(iTitleTextID),
                                                     TUITextManager.Self.GetUIText(iSubTitleTextID),
                                                     TUITextManager.Self.GetUIText(iFirstShowTextID),
                                                     string.Empty);

        return aID;
	}
		    
	void CancelScheduleNotification()
	{
		if (mSchedule == null)
		{
			mSchedule = new ScheduleNotification[mNotificationCount];
		}
		mSchedule = XmlSaveLoad<ScheduleNotification[]>.LoadXml(EXMLKind.Refer, mScheduleNotificationXmlPath, 0 );
		
		if (mSchedule != null)
		{
			int aStart = 0;
			if (mSchedule[0].FullEnergy == true)
			{
				aStart = 1;
			}
			else
			{
				aStart = 0;
			}
			for (int i = aStart, imax = mSchedule.Length; i < imax; i++)
			{
				EtceteraAndroid.cancelNotification(mSchedule[i].NotificationID);
			}
		}
	}

	int GetScheduleNotificationTime()
	{
		if (Self.mEngeryTime == null)
		{
			return 0;
		}

		if (GManData.mPlayer.ManID == 0)
		{
			return 0;
		}

		int aTimeCount = 300 * (GManData.mPlayer.MaxEnergy - GManData.mPlayer.Energy - 1) + (int)Self.mEngeryTime.mNowShowTime.TotalSeconds;

		if (aTimeCount <= 0)
		{
			return 0;
		}

		DateTime aDT = DateTime.Now.AddSeconds(aTimeCount);

		if (aDT.Hour <= 7 && aDT.Minute <= 59 && aDT.Second <= 59)
		{
			aDT = new DateTime(aDT.Year, aDT.Month, aDT.Day, 8, 0, 0);
			aTimeCount = (int)aDT.Subtract(DateTime.Now).TotalSeconds;
		} 

		return aTimeCount;
	}

	int GetSaturdayNotificationTime()
	{
		DateTime aDT = DateTime.Now;
		int aTimeCount = 6 - (int)aDT.DayOfWeek;

		if (aDT.DayOfWeek == DayOfWeek.Saturday && aDT.Hour >=20)
		{
			aTimeCount = 7;
		}
		aDT = aDT.AddDays(aTimeCount);
		aDT = new DateTime(aDT.Year, aDT.Month, aDT.Day, 20, 0, 0);

		return (int)aDT.Subtract(DateTime.Now).TotalSeconds;
	}

	int GetSundayNotificationTime()
	{
		DateTime aDT = DateTime.Now;
		int aTimeCount = 7 - (int)aDT.DayOfWeek;

		if (aDT.DayOfWeek == DayOfWeek.Sunday && aDT.Hour < 12)
		{
			aTimeCount = 0;
		}
		aDT = aDT.AddDays(aTimeCount);
		aDT = new DateTime(aDT.Year, aDT.Month, aDT.Day, 12, 0, 0);

		return (int)aDT.Subtract(DateTime.Now).TotalSeconds;
	}

	public int GetNotificationTime(int iYear , int iMonth , int iDay , int iHour , int iMinute , int iSecond)
	{
		DateTime aDT = new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond);

		int aSecondTime = (int)aDT.Subtract(DateTime.Now).TotalSeconds;
		if (aSecondTime < 0)
		{
			return 0;
		}
		return aSecondTime;
	}

	void EnergyNotification()
	{
		if (GetScheduleNotificationTime() == 0)
		{
			mSchedule[0].NotificationID = 0;
			mSchedule[0].FullEnergy = true;
		}
		else
		{
			mSchedule[0].FullEnergy = false;
			mSchedule[0].NotificationID = OffLineNoitification(GetScheduleNotificationTime() , 200585, 200586 , 200614);
		}
	}

	void HolidayNotification()
	{
		for (int i = 0; i < 4; i++)
		{
			mSchedule[i + 1].NotificationID = OffLineNoitification(GetSaturdayNotificationTime() + (7 * 24 * 60 * 60 * i), 200585 , 200613 , 200613);
			mSchedule[i + 5].NotificationID = OffLineNoitification(GetSundayNotificationTime() + (7 * 24 * 60 * 60 * i) , 200585 , 200613  , 200613);
		}
	}

	void WorldBossNotification()
	{		
		DateTime aDateTime = DateTime.Now;

		if (DateTime.Now.Hour < 12)
		{
			mSchedule[9].NotificationID = OffLineNoitification(GetNotificationTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, 12, 0, 0), 200585, 200613, 200613);

			mSchedule[10].NotificationID = OffLineNoitification(GetNotificationTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, 20, 0, 0), 200585, 200613, 200613);			
		}
		else if (DateTime.Now.Hour > 19)                 
		{			
			aDateTime = aDateTime.AddDays( 1.0d );
			mSchedule[9].NotificationID = OffLineNoitification(GetNotificationTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, 12, 0, 0), 200585, 200613, 200613);

			mSchedule[10].NotificationID = OffLineNoitification(GetNotificationTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, 20, 0, 0), 200585, 200613, 200613);
		}
		else
		{
			mSchedule[9].NotificationID = OffLineNoitification(GetNotificationTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, 20, 0, 0), 200585, 200613, 200613);

			aDateTime = aDateTime.AddDays(1.0d);
			mSchedule[10].NotificationID = OffLineNoitification(GetNotificationTime(aDateTime.Year, aDateTime.Month, aDateTime.Day, 12, 0, 0), 200585, 200613, 200613);
		}
	}

	void FestivalNotification()
	{
		int aTimeCount = 0;
		aTimeCount = GetNotificationTime(2014, 1, 30, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[11].NotificationID = OffLineNoitification(aTimeCount, 200585, 200664, 200664);
		}
		aTimeCount = GetNotificationTime(2014, 1, 30, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[12].NotificationID = OffLineNoitification(aTimeCount, 200585, 200665, 200665);
		}
		aTimeCount = GetNotificationTime(2014, 1, 31, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[13].NotificationID = OffLineNoitification(aTimeCount, 200585, 200664, 200664);
		}

		aTimeCount = GetNotificationTime(2014, 1, 31, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[14].NotificationID = OffLineNoitification(aTimeCount, 200585, 200665, 200665);
		}

		aTimeCount = GetNotificationTime(2014, 2, 1, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[15].NotificationID = OffLineNoitification(aTimeCount, 200585, 200664, 200664);
		}

		aTimeCount = GetNotificationTime(2014, 2, 1, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[16].NotificationID = OffLineNoitification(aTimeCount, 200585, 200665, 200665);
		}

		aTimeCount = GetNotificationTime(2014, 2, 2, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[17].NotificationID = OffLineNoitification(aTimeCount, 200585, 200664, 200664);
		}

		aTimeCount = GetNotificationTime(2014, 2, 2, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[18].NotificationID = OffLineNoitification(aTimeCount, 200585, 200665, 200665);
		}

		aTimeCount = GetNotificationTime(2014, 2, 3, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[19].NotificationID = OffLineNoitification(aTimeCount, 200585, 200664, 200664);
		}

		aTimeCount = GetNotificationTime(2014, 2, 3, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[20].NotificationID = OffLineNoitification(aTimeCount, 200585, 200665, 200665);
		}

		aTimeCount = GetNotificationTime(2014, 2, 4, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[21].NotificationID = OffLineNoitification(aTimeCount, 200585, 200664, 200664);
		}

		aTimeCount = GetNotificationTime(2014, 2, 4, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[22].NotificationID = OffLineNoitification(aTimeCount, 200585, 200665, 200665);
		}


		aTimeCount = GetNotificationTime(2014, 2, 14, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[23].NotificationID = OffLineNoitification(aTimeCount, 200585, 200666, 200666);
		}

		aTimeCount = GetNotificationTime(2014, 2, 14, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[24].NotificationID = OffLineNoitification(aTimeCount, 200585, 200667, 200667);
		}

		aTimeCount = GetNotificationTime(2014, 3, 14, 12, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[25].NotificationID = OffLineNoitification(aTimeCount, 200585, 200668, 200668);
		}

		aTimeCount = GetNotificationTime(2014, 3, 14, 20, 0, 0);
		if (aTimeCount > 0)
		{
			mSchedule[26].NotificationID = OffLineNoitification(aTimeCount, 200585, 200669, 200669);
		}
	}
	public void SetInfoBox()
	{
		if (mChatRoot.activeSelf)
		{
			MInfoBox.Self.transform.parent = Self.mChatAnchor2D.transform;
			MInfoBox.Self.LocalPostion(new Vector3(0f, 0f, -528.3605f));
			MInfoBox.Self.LocalScale(new Vector3(1f, 1f, 1f));
		}
		else
		{
			MInfoBox.Self.transform.parent = Self.Anchor2D.transform;
			MInfoBox.Self.LocalPostion(new Vector3(0f, 0f, -528.3605f));
			MInfoBox.Self.LocalScale(new Vector3(1f, 1f, 1f));
		}
	}

	#endregion

	#region OptionSetting
	IEnumerator InitMachineSystem()
	{
		yield return true;

		Application.targetFrameRate = CSystem.TargetFrameRate.ToInt();

		//不會自動鍵上
		Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
        
        //開啟輸入法組字模式
        Input.imeCompositionMode = IMECompositionMode.On;

		switch (MPlatformDefine.mPlatform)
		{
			case ePlatform.iPad1:
			case ePlatform.iPhone4:
			case ePlatform.iPhone3GS:
			case ePlatform.iPhone3G:
			case ePlatform.iPodTouch3Gen:
			case ePlatform.iPodTouch4Gen:
				QualitySettings.SetQualityLevel(0);
				IsDefaultQualityHigh = false;
				break;
			case ePlatform.Android:
				if ( GAndroidSystem.AndroidQuilty() == true )
				{
					QualitySettings.SetQualityLevel(1);
					IsDefaultQualityHigh = true;
				}
				else
				{
					QualitySettings.SetQualityLevel(0);
					IsDefaultQualityHigh = false;
				}
				break;
			default:
				QualitySettings.SetQualityLevel(1);
				IsDefaultQualityHigh = true;
				break;
		}

		//依平台判斷記憶體等級
		switch (MPlatformDefine.mPlatform)
		{
			case ePlatform.iPhone3GS:
			case ePlatform.iPhone3G:
			case ePlatform.iPodTouch3Gen:
			case ePlatform.iPodTouch4Gen:
			case ePlatform.iPad1:
				mMemoryLevel = 0;
				break;
			case ePlatform.Android:
				if (SystemInfo.systemMemorySize >= 500)
				{
					//Android 的記憶體 < 500 , 用 Basic
					mMemoryLevel = 1;
				}
				else
				{
					mMemoryLevel = 0;
				}
				break;
			default:
				mMemoryLevel = 1;
				break;
		}

		mMemoryLevel = 1;
		if (mMemoryLevel == 0)
		{
			QualitySettings.masterTextureLimit = 1;
		}

	}
	IEnumerator InitMusic()    
	{        
		yield return true;

		//讀取起始語法
		mMusic = mCamera.AddComponent<MMusic>();
		mMusic.mAudioBaseName = "Audio_";

		AudioClip[] aTmpClipAy = null;
		GLoad.LoadSound( ref aTmpClipAy, "Audio" );
		yield return true;

		int aCount = aTmpClipAy.Length;
		TAudioDataType[] aTmpDataAy = new TAudioDataType[aCount];
		for (int i = 0; i < aCount; i++)
		{
			aTmpDataAy[i].Name = aTmpClipAy[i].name;
			aTmpDataAy[i].Audio = aTmpClipAy[i];
			yield return true;
		}

		mMusic.AddAudio(aTmpDataAy);
	}
	#endregion
	#region  Update  Func
    public IEnumerator StartUpdate()    
    {
		yield return StartCoroutine(TDataManger.Init());
		yield return StartCoroutine(MInfoBox.Init());
		yield return StartCoroutine(TFTPUIMgr.Init());

		GAssetDLoad.sOnStartLoad      = MLoadUI.Self.AddUpdateLoad;
		GAssetDLoad.sOnLoadOneOK      = MLoadUI.Self.UpdateLoadFin;
		GAssetDLoad.sOnLoadSize		  = MLoadUI.Self.UpdateLoadSize;
		GAssetDLoad.sOnLoadOneStart   = MLoadUI.Self.UpdateStartOne;
		GAssetDLoad.sOnDownloadErrorEvent = ConnectError;
		GAssetDLoad.sOnCheckKindSize = CheckSizeKind;
		GAssetDLoad.sOnSeverErrorEvent = SeverError;
		GAssetDLoad.sOnCheckReminder = ShowReminder;

		if (DefineCenter.sIsFTPDownload == true || DefineCenter.sEditorMode == false)
		{
			yield return StartCoroutine(GAssetDLoad.StartUpdate(UpdateAssetsFail));
		}

		yield return StartCoroutine(TDefineParmMgr.Init());
		GAssetDLoad.sSeverListPath = CSystem.SeverListURLV2;
		if (DefineCenter.sDebugMode == false)
		{
			yield return StartCoroutine(GAssetDLoad.GetSeverList());
		}

		GAssetDLoad.sOnStartLoad = null;
		GAssetDLoad.sOnLoadOneOK = null;
		GAssetDLoad.sOnLoadOneStart = null;
		GAssetDLoad.sOnDownloadErrorEvent = null;
		GAssetDLoad.sOnCheckKindSize = null;
		GAssetDLoad.sOnSeverErrorEvent = null;
		GAssetDLoad.sOnCheckReminder = null;

		MLoadUI.Self.mPercentText.text = TUITextManager.Self.GetUIText(200655);


		yield return StartCoroutine(TFTPUIMgr.Free());
		yield return StartCoroutine(TDataManger.Free());
		yield return StartCoroutine(TUITextManager.Free());
		yield return DoStartCoroutine(GAssetDLoad.FreeBundle());

    }
	public IEnumerator ShowReminder()
	{
		bool aCheckSoldier = false;
		GAssetDLoad.mCheckData = XmlSaveLoad<TReminderSet>.LoadXml("CheckSet30.xml");

		if (mMemoryLevel == 0)
		{
			aCheckSoldier = GAssetDLoad.mVerData.BasicSodierIsOpen;
		}
		else
		{
			aCheckSoldier = GAssetDLoad.mVerData.SodierIsOpen;
		}

		if (!aCheckSoldier && !GAssetDLoad.mCheckData.NoMoreRemind)
		{
			yield return StartCoroutine(TReminderManager.Init());
			if (TReminderManager.Self.mUI != null)
			{
				while (TReminderManager.Self.mUI.mDownload == false)
				{
					yield return true;
				}
			}

			if ( TReminderManager.Self.mUI.mDownloadOrNot == true )
			{
				if (mMemoryLevel == 0)
				{
					//小孩還原檔案設置
					TDownloadSettingManager.Self.SetSoldierPack(false);
					TDownloadSettingManager.Self.SetBasicSoldierPack(true);
				}
				else
				{
					//大人設置
					TDownloadSettingManager.Self.SetSoldierPack(true);
					TDownloadSettingManager.Self.SetBasicSoldierPack(false);
				}
			}
			yield return DoStartCoroutine( TReminderManager.Free() );
		}

		TDownloadSettingManager.Self.SaveSetting();
		XmlSaveLoad<TReminderSet>.SaveXML("CheckSet30.xml", GAssetDLoad.mCheckData);
	}
	public IEnumerator CheckSizeKind()
	{
		if (DefineCenter.sIsFallDownload == true)
		{
			GAssetDLoad.sSetData.SizeKind = "full";

			GAssetDLoad.mVerData.BasicVer = 0;
			GAssetDLoad.mVerData.BasicIsOpen = false;

			GAssetDLoad.mVerData.SodierVer = 0;
			GAssetDLoad.mVerData.SodierIsOpen = false;

			GAssetDLoad.mVerData.AnimVer = 0;
			GAssetDLoad.mVerData.AnimIsOpen = false;

			GAssetDLoad.mVerData.RoomVer = 0;
			GAssetDLoad.mVerData.RoomIsOpen = false;

			GAssetDLoad.mVerData.MusicVer = 0;
			GAssetDLoad.mVerData.BasicSodierIsOpen = false;
			GAssetDLoad.mVerData.BasicSodierVer = 0;

			GAssetDLoad.mVerData.VideoVer = 0;

			GAssetDLoad.mVerData.MusicIsOpen = false;
			GAssetDLoad.mVerData.VideoIsOpen = false;

			GAssetDLoad.mVerData.FinalVer = 0;
			GAssetDLoad.mVerData.FinalIsOpen = true;
		}
		else
		{
			SmallPakage();
		}
		yield break;
	}

	void SeverError()
	{
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200353), string.Empty, ReUpdate);
	}

	void ConnectError()
	{
		MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200063), string.Empty, ReUpdate);
	}

	void ReUpdate()
	{
		GAssetDLoad.mIsConnectError = false;
	}

	void BigPakage()
	{
		TFTPUIMgr.Self.mInstallModeUI.gameObject.SetActive(false);
		GAssetDLoad.sSetData.SizeKind = "f";

		GAssetDLoad.mVerData.BasicVer = 0;
		GAssetDLoad.mVerData.BasicIsOpen = true;

		if (mMemoryLevel == 0)
		{
			GAssetDLoad.mVerData.SodierIsOpen = false;
			GAssetDLoad.mVerData.BasicSodierIsOpen = true;
		}
		else
		{
			GAssetDLoad.mVerData.SodierIsOpen = true;
			GAssetDLoad.mVerData.BasicSodierIsOpen = false;
		}

		GAssetDLoad.mVerData.SodierVer = 0;
		GAssetDLoad.mVerData.BasicSodierVer = 0;

		GAssetDLoad.mVerData.AnimVer = 0;
		GAssetDLoad.mVerData.AnimIsOpen = true;

		GAssetDLoad.mVerData.RoomVer = 0;
		GAssetDLoad.mVerData.RoomIsOpen = true;

		GAssetDLoad.mVerData.MusicVer = 0;
		GAssetDLoad.mVerData.MusicIsOpen = true;

		GAssetDLoad.mVerData.VideoVer = 0;
		GAssetDLoad.mVerData.VideoIsOpen = true;

		GAssetDLoad.mVerData.FinalVer = 0;
		GAssetDLoad.mVerData.FinalIsOpen = false;

		IsDownloadCheck = true;
	}
	void SmallPakage()
	{
		TFTPUIMgr.Self.mInstallModeUI.gameObject.SetActive(false);
		GAssetDLoad.sSetData.SizeKind = "s";

		GAssetDLoad.mVerData.BasicVer = 0;
		GAssetDLoad.mVerData.BasicIsOpen = true;

		GAssetDLoad.mVerData.SodierVer = 0;
		GAssetDLoad.mVerData.SodierIsOpen = false;

		GAssetDLoad.mVerData.AnimVer = 0;
		GAssetDLoad.mVerData.AnimIsOpen = false;

		GAssetDLoad.mVerData.RoomVer = 0;
		GAssetDLoad.mVerData.RoomIsOpen = false;

		GAssetDLoad.mVerData.MusicVer = 0;
		GAssetDLoad.mVerData.BasicSodierIsOpen = false;
		GAssetDLoad.mVerData.BasicSodierVer = 0;

		GAssetDLoad.mVerData.MusicIsOpen = false;

		GAssetDLoad.mVerData.VideoVer = 0;
		GAssetDLoad.mVerData.VideoIsOpen = false;

		GAssetDLoad.mVerData.FinalVer = 0;
		GAssetDLoad.mVerData.FinalIsOpen = false;

		IsDownloadCheck = true;
	}
	void UpdateAssetsFail(int iErrorNo, string iErrText)
	{
		MLoadUI.Self.UpdateFail(iErrText);
	}
    IEnumerator InitFinish()
    {
		yield return true;
		MLoadUI.Self.Clear();
		yield return StartCoroutine( MMapChanSys.Self.ToLogin() );
    }
    #endregion
    //載入 UI 進來
	public void LoadingIsOpen(bool iVisible, eLoadAnimState iKind)
	{
		mCamera3D.enabled = !iVisible;

		MLoadUI.Self.Open(iVisible, iKind);
	}

	public void GameClose(string iBtnName)
	{
		Application.Quit();
	}

	public void GameClose()
	{
		SetScheduleNotification();
		Application.Quit();
	}

	public IEnumerator GetNewVersion()
	{
		string aUrl = CSystem.NewVersionURL + "?define=" + (int)DefineCenter.sDefineKind;
		Debug.Log( aUrl );
		WWW aWWW = new WWW(aUrl);
		yield return aWWW;

		if ( (aWWW.error != null) && (aWWW.error != string.Empty) )	//有連線錯誤
		{
			Debug.Log( aWWW.url );
			string aError = aWWW.error;
			Debug.Log(aError);
			try
			{
				aWWW.Dispose();
			}
			catch{}

			yield break;
		}

		//防禦性防呆
		if (aWWW.text.Contains("Error") || aWWW.text == string.Empty)
		{
			yield break;
		}

		if ( aWWW.text == string.Empty )
		{
			yield break;
		}

		try
		{
			string[] aTextAy = aWWW.text.Split('|');

			Debug.Log("ver=" + aTextAy[0]);
			if (aTextAy[0].ToInt() > DefineCenter.sCheckBundleVer.ToInt())
			{
				mUpdateUrl = aTextAy[1];
				MInfoBox.Self.ShowBox(
					TUITextManager.Self.GetUIText(200512),
					string.Empty,
					TUITextManager.Self.GetUIText(200513),
					OpenUpdateUrl);
			}
			mUpdateUrl = aTextAy[1];
		}
		catch
		{
			
		}
	}

	public void OpenUpdateUrl()
	{
		Application.OpenURL(mUpdateUrl);
	}

	#region 本地通知系統

	ScheduleNotification[] mSchedule;
	string mScheduleNotificationXmlPath = "ScheduleNotification.xml";
	int mNotificationCount;

	void SetScheduleNotification()
	{
		if (Self == null)
		{
			return;
		}
		if (TUITextManager.Self == null)
		{
			return;
		}

		if (mSchedule == null)
		{
			mSchedule = new ScheduleNotification[mNotificationCount];
		}

		if (mSchedule.Length < mNotificationCount)
		{
			Array.Resize<ScheduleNotification>(ref mSchedule, mNotificationCount);
		}

		//Scheduling Start

		EnergyNotification();
		HolidayNotification();
		WorldBossNotification();
		FestivalNotification();

		//Scheduling End

		XmlSaveLoad<ScheduleNotification[]>.SaveXML(EXMLKind.Refer, mScheduleNotificationXmlPath, mSchedule, 0);
	}
	#endregion
}
