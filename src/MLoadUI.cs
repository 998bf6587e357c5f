/*
 * Runs the game's loading screens as a single instance reached through Self. Awake builds the
 * first-load screen with its progress bar, percent text and spinning Turn object. Open builds a
 * separate per-load screen showing a random picture atlas and tip text, and a later Open(false)
 * closes it after a delay, optionally with a shrink or spin. Progress is kept as a stack of load
 * levels: AddLoad pushes a level, AddPercent raises mLimitLoadValue by that level's step, and
 * Update eases the bar toward it. The FTP methods keep file counts and sizes that ShowPercent
 * passes to TFTPUIMgr while mDownloadFlag is set.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

public class MLoadUI : MonoBehaviour
{
    /// <summary>
    /// Serves both as the percent text font size and as the tip line width for languages other than
    /// EN, KR and TAI.
    /// </summary>
    private const int cLoadCount = 30;

    /// <summary>
    /// Inclusive bounds of the UI text ids used as tips on the per-load screen.
    /// </summary>
    private const int mMinTextRange = 230001;
    private const int mMaxTextRange = 230134;

    /// <summary>
    /// Assigned in Awake, so the null check in Init stops a second instance from being created.
    /// </summary>
    public static MLoadUI Self;															//用于访问本类

    public TOnEvent mOnUIClose;															//界面关闭回调

    //下载界面相关
    private UISprite mLoadPic;															//下载界面图片名
    private UIAtlas mLoadAtla;															//下载界面图片源
    private UISlider mLoadBar;															//下载进度条
    //load相关									
    private int mLoadKindCount;															//需要下载的文件总数
    /// <summary>
    /// Entry i is the amount one step of level i adds to the bar; a nested level's step is its
    /// parent's step split across its own steps.
    /// </summary>
    private float[] mAddPercentAy;														//百分比数组
    /// <summary>
    /// Entry i counts the steps still left on level i; the level is removed when this reaches zero.
    /// </summary>
    private float[] mLoadCountAy;														//下载文件总数数组
    /// <summary>
    /// Counts levels pushed while another was open; removing one makes the parent skip one addition
    /// through mNextIsSleep.
    /// </summary>
    private int mSleepCount;
    private bool mNextIsSleep;

    private byte mShowPercentKind;
    private string mUpdateText;
    private TweenScale mLoadScale;                                                      //缩放动画
    private TweenRotation mLoadRot;                                                     //旋转动画

    private int mNowLoadID;                                                             //下载界面图片对应ID
    private int mDelLoadID;                                                             //用于删除图片的ID

    private GameObject mPanel;
    /// <summary>
    /// The target the bar moves toward in Update; only AddPercent raises it, and Open, StartLoad
    /// and Clear reset it to 0.
    /// </summary>
    private float mLimitLoadValue;
    private GameObject FirstLoadObj;
    private TextMesh mLoadText;                                                         //文字框类型
    public GameObject mFlower;															//花类型的实例
    public TextMesh mPercentText;														//文字框
                                                                                        //ftp相关
    private float mFTPMaxCount;
    private int mFTPNowCount;
    private float mFTPMaxSize;
    private float mFTPNowSize;
    private GameObject mTurnObj;
    public bool mDownloadFlag;

    private int[] mSmallPagePicAy = new int[] { 1, 3, 22, 25 };							//长条形图片的ID

    /// <summary>
    /// Open(false) schedules a close only while this is -1, and Close sets it back to -1.
    /// </summary>
    private int mCloseEvtID = -1;                                                       //关闭事件的事件ID
    #region 函数 Awake() //游戏运行时候对数据的初始化

    /******************
    *@brief:初始化界面
    ******************/
    private void Awake()
    {
        Self = this;                                                                    //初始化 LoadSystem 的界面ID
        //load UI
        Vector3 curPos = Self.transform.position;                                       //MLoadUI 类型的 Vector3 数据
        mFTPMaxSize = 0;
        mFTPNowSize = 0;
        Self.transform.position = curPos;
        FirstLoadObj = GBuild.BuildPrefab("Loading/FirstLoad");
        mLoadBar = FirstLoadObj.GetComponent<UISlider>("Bar");
        MGameSys.Self.Anchor2D.AddChild(FirstLoadObj);
        FirstLoadObj.LocalScale(Vector3.one);
        FirstLoadObj.LocalPostion(new Vector3(0.6607127f, 0.4515753f, -545.7846f));     //设置下载界面位置
        // InitPercentText attaches the text to FirstLoadObj, so it has to run after that prefab is
        // built.
        InitPercentText();
        // Empty arrays let AddLoad compare lengths and grow them; they are only resized upward.
        mAddPercentAy = new float[0];
        mLoadCountAy = new float[0];
        mTurnObj = FirstLoadObj.FindChild("Turn").gameObject;
        mTurnObj.SetActive(true);
        mTurnObj.LocalPostion(new Vector3(193.2063f, -413.4946f, -29.99997f));          //设置界面中间，动态下载中的动画    
        mDownloadFlag = false;                                                          //还下载失败
    }
    #endregion

    #region 函数 Init() //游戏开始初始化属性

    /******************
    *@brief:初始化LoadUI的属性
    ******************/
    public static void Init()                                                           //将LoadUI 挂载到 LoadSystem
    {
        if (Self != null) return;
        // AddComponent runs Awake at once, which already sets Self and builds the first-load
        // screen.
        Self = new GameObject("LoadSystem").AddComponent<MLoadUI>();
    }

    /******************
    *@brief:释放首次加载界面
    ******************/
    public static IEnumerator FirstFree()
    {
        if (Self.FirstLoadObj == null) yield break;
        Destroy(Self.FirstLoadObj.gameObject);
        Self.FirstLoadObj = null;
        // From here on Update skips the bar; SetLoadBar, StartLoad and Clear read mLoadBar
        // directly, so they belong before this call.
        Self.mLoadBar = null;
    }
    #endregion

    #region 函数 public void SetFlower(GameObject iObj) //设置花瓣按钮
    /******************
    *@brief:设置花的按钮
    *@param 花的Gameobject
    ******************/
    public void SetFlower(GameObject iObj)
    {
        mFlower = GBuild.BuildGameObject(iObj);
        MGameSys.Self.Anchor2D.AddChild(mFlower.gameObject);
        mFlower.LocalScale(new Vector3(70f, 70f, 1f));
        mFlower.LocalPostion(new Vector3(266.1284f, -348.2657f, -486.4584f));                   //设置界面右下角，动画花瓣按钮
        // Kept hidden until Open shows it; while it exists, Open also fills in a tip text.
        mFlower.SetActive(false);
    }
    #endregion

    #region 函数 IEnumerator ChangeLoadPic() //交换下载界面，并且释放内存资源
    /******************
    *@brief:切换下载界面
    ******************/
    public IEnumerator ChangeLoadPic()												        
    {
        // Order matters: FreeLoad releases the bundle of the picture shown last (mDelLoadID, set
        // by Close) before InitLoad picks the next one and loads it into mLoadAtla.
        yield return MGameSys.Self.StartCoroutine(FreeLoad());
        yield return MGameSys.Self.StartCoroutine(InitLoad());
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.FreeBundle());
    }
    #endregion        


    #region 函数 IEnumerator InitLoad() //加载下载界面
    /******************
    *@brief:加载下载界面
    ******************/
    private IEnumerator InitLoad()																			
    {
        yield return true;
        // The int overload of Random.Range excludes its upper bound, so this picks 1 to 30; on the
        // "s" size kind, only the ids in mSmallPagePicAy are used.
        int aID = Random.Range(1, 31);
        if (GAssetDLoad.sSetData.SizeKind == "s")                                    //如果分辨率为1024*768
        {
            aID = mSmallPagePicAy[Random.Range(0, mSmallPagePicAy.Length)];             //从长图片数组里随机加载
        }
        mNowLoadID = aID;                                                               //设置下载界面图片ID
        // The bundle and asset share one name; for example, id 22 loads "Load22", which LoadFinish
        // then looks up among the loaded objects.
        BundleInfoType aBundleInfo = new BundleInfoType("Load" + mNowLoadID,0);         //通过赋予了图片ID的图片名称设置一个图片信息
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(aBundleInfo, LoadFinish));          //从bundle中读取图片
    }
    #endregion

    #region 函数 IEnumerator LoadFinish(Object[] iBundle) //加载下载界面完成

    /******************
    *@brief:将下一张图片加载出来
    *@param 数据源-预加载界面图片中的内容
    ******************/
    private IEnumerator LoadFinish(Object[] iBundle)								                                                    
    {
        yield return true;
        GameObject aObj = Extension.Load(iBundle, "Load" + mNowLoadID, typeof(GameObject)) as GameObject;
        mLoadAtla = aObj.GetComponent<UIAtlas>();
    }
    #endregion

    #region 函数 IEnumerator FreeLoad() //删除上个界面的图片

    /******************
    *@brief:把上个界面的资源进行回收
    ******************/
    private IEnumerator FreeLoad()                                                  //实现资源销毁
    {
        yield return true;
        // Nothing is freed before the first Close, since mDelLoadID stays 0 until then, nor when
        // no atlas was loaded.
        if (mDelLoadID > 0 && mLoadAtla != null)
        {
            BundleInfoType aBundleInfo = new BundleInfoType("Load" + mDelLoadID,0);            //获取需要被删除界面spr信息
            GAssetDLoad.FreeBundle(aBundleInfo);
        }
        // With the atlas cleared, an Open before the next InitLoad finishes shows no picture and
        // gets no click handler.
        mLoadAtla = null;
    }
    #endregion	

    #region 函数 Update() 下载的进度条以及图片旋转动画
    /******************
    *@brief:下载类型
    ******************/
    public void Update()
    {

        // mDownloadFlag is set through PercentVisible, so FTP figures are pushed to TFTPUIMgr
        // every frame while a download is shown.
        if (mDownloadFlag) //下载正常
        {
            DoGetDonwLoadValue();
        }
        if (mTurnObj != null)//下载界面中间花的转换时间
        {
            mTurnObj.EulerAngles(new Vector3(0, 0, mTurnObj.EulerAngles().z + Time.deltaTime * -200));
        }

        // The bar exists only on the first-load screen, so after FirstFree this early return runs
        // every frame.
        if (mLoadBar == null || !mLoadBar.gameObject.activeSelf)    //如果进度条没激活就return;  
        {
            return;
        }
        // The bar creeps toward mLimitLoadValue at one unit per second of frame time; on a frame
        // where the step would pass the limit, the slider keeps its value, because only the local
        // is clamped.
        float aVal = mLoadBar.sliderValue;      //当前进度条的值
        aVal += Time.deltaTime;                 //进去这个界面的时候会倒计时时间
        if (aVal > mLimitLoadValue) aVal = mLimitLoadValue;
        else mLoadBar.sliderValue = aVal;       //修改游戏状态
    }
    #endregion

    #region 函数 public void InitPercentText() //初始化预加载界面
    	
	/******************
	*@brief:初始化预加载界面
	******************/
	public void InitPercentText()																				
	{
		mPercentText = GBuild.BuildPrefab("TextMesh/Text", "Percent").GetComponent<TextMesh>();
	    FirstLoadObj.AddChild(mPercentText.gameObject);
	    mPercentText.transform.localScale = new Vector3(1, 1, 1);		
	    mPercentText.transform.localPosition = new Vector3(-124.2932f,-443.1414f, -31.44949f);   //设置界面位置，中间界面图片下面原本显示"loading."的位置
	    mPercentText.characterSize = 8;
	    mPercentText.fontSize = cLoadCount;
	    mPercentText.text = string.Empty;
	}
	#endregion

	#region 函数 public void SetLoadBar(float iValue) //设置进度条

	/******************
	*@brief:进度条
	******************/
	public void SetLoadBar(float iValue)																			
	{
		mLoadBar.sliderValue = iValue;																						//根据传入的参数，设置进度条
	}
	#endregion

	#region 函数 public void AddLoad(float iCount) //增加文件下载数量
	
	/******************
	*@brief:增加下载量
	*@param 文件总数
	******************/
	public void AddLoad(float iCount)																		
	{
		// A level needs at least two counts and gets one step fewer than iCount; for example,
		// StartLoad with 3 loaders makes a level of 2 steps of 0.5 each.
		if (iCount <= 1) return;
		iCount--;

		// A level pushed while another is open is nested; counting it lets DeleteLoad tell the
		// parent to skip one addition.
		if (mLoadKindCount != 0)
		{
			mSleepCount++;
		}
		mLoadKindCount++;
		if (mLoadKindCount > mAddPercentAy.Length)															//如果下载量大于百分比数量
		{
			Array.Resize(ref mAddPercentAy, mLoadKindCount);												//设置百分比数组的大小
		}
		if (mLoadKindCount > mLoadCountAy.Length)															//如果下载量大于下载文件总数
		{
			Array.Resize(ref mLoadCountAy, mLoadKindCount);
		}
		int aIdx = mLoadKindCount - 1;
		mLoadCountAy[aIdx] = iCount;																		//更改下载总数
		// Example: an outer level of 2 steps has a step of 0.5, and a 2-step level nested under it
		// gets 0.5 / 2 = 0.25, so its steps together add one parent step.
		if (aIdx == 0) mAddPercentAy[aIdx] = (1f / iCount);													//更改下载百分比
		else mAddPercentAy[aIdx] = mAddPercentAy[aIdx-1] / iCount;
	}
	#endregion

	#region 函数 public void AddUpdateLoad(byte iKind, float iCount, float iMaxSize)

	/******************
	*@brief:增加内容更新
	*@param 内容类型
	*@param 下载数量
	*@param 最大文件大小
	******************/
	public void AddUpdateLoad(byte iKind, float iCount, float iMaxSize)																	
	{
		// Sets the FTP totals for ShowPercent and pushes a level that UpdateLoadFin advances once
		// per finished file; kind 1 also turns the download display on.
		mFTPMaxSize = iMaxSize;
		mFTPMaxCount = iCount;
		mFTPNowCount = 0;
		mShowPercentKind = iKind;
		if (mShowPercentKind == 1)PercentVisible = true;
		AddLoad(iCount);
	}
	#endregion

	#region 函数 public IEnumerator StartLoad(TOnEvent iOnAllLoad, params IEnumerator[] iLoadInfoAy) //开始更新

	/******************
	*@brief:开始加载新的界面
	******************/
	public IEnumerator StartLoad(TOnEvent iOnAllLoad, params IEnumerator[] iLoadInfoAy)														
	{
		mLimitLoadValue = 0;
		mLoadBar.gameObject.SetActive(true);
		int aLen = iLoadInfoAy.Length;
		// AddPercent runs before each loader, so with 3 loaders the first two calls raise the
		// limit to 1.0, and the third finds no level left and returns.
		AddLoad(aLen);
		for (int i = 0; i < aLen; i++)
		{
			AddPercent();
			yield return MGameSys.Self.StartCoroutine(iLoadInfoAy[i]);
		}
		if (iOnAllLoad != null) iOnAllLoad();
	}
	#endregion

	#region 函数 public void AddPercent() //前进进度条
	/******************
	*@brief:往前前进
	******************/
	public void AddPercent()
	{
		if (mLoadKindCount == 0) return;
		int aIdx = mLoadKindCount - 1;
		// Right after a nested level ends, the parent's next step is not added, because the nested
		// steps already summed to it; the parent's count still drops.
		if (!mNextIsSleep)
		{
			mLimitLoadValue += mAddPercentAy[aIdx];
		}
		else
		{
			mNextIsSleep = false;
		}
		mLoadCountAy[aIdx]--;
		// When the count hits zero the level is popped, so later calls act on the parent level.
		if (mLoadCountAy[aIdx] == 0)
		{
			DeleteLoad();
		}
	}
	#endregion

	#region 函数 public void UpdateLoadFin(float iFTPSize) //更新完成

	/******************
	*@brief:更新加载完成
	******************/
	public void UpdateLoadFin(float iFTPSize)
	{
		mFTPNowCount++;	
		PercentVisible = true;
		// The display stays on until the last expected file; for example, with mFTPMaxCount 4 it
		// switches off on the fourth call.
		if (mFTPNowCount >= mFTPMaxCount) PercentVisible = false;
		AddPercent();
	}
	#endregion

	#region 函数 public void UpdateLoadSize(float iFTPSize) //更新已下载大小

	/******************
	*@brief:更新加载完成状态改变
	******************/
	public void UpdateLoadSize(float iFTPSize)
	{
		mFTPNowSize = iFTPSize;
	}
	#endregion

	#region 函数 public void UpdateStartOne(string iFileName) //开始更新状态

	/******************
	*@brief:开始更新
	******************/
	public void UpdateStartOne(string iFileName)
	{
		PercentVisible = true;
		mUpdateText = iFileName;
	}
	#endregion

	#region 函数 public bool PercentVisible

	/******************
	*@brief:更新进度条
	******************/
	public bool PercentVisible
	{
		set
		{
			mDownloadFlag = value;
            // The percent text is activated for either value; value only drives mDownloadFlag and,
            // on a first download or when DefineCenter.sNODecompress is set, the TFTPUIMgr info
            // panel.
            mPercentText.gameObject.SetActive(true);
            if (TFTPUIMgr.Self != null && TFTPUIMgr.Self.mLoadInfoUI != null)
            {
                if (GAssetDLoad.sSetCode.IsFirstDownload || DefineCenter.sNODecompress)
                {
                    TFTPUIMgr.Self.mLoadInfoUI.gameObject.SetActive(value);
                }
            }
		}
	}
	#endregion

	#region 函数 public void UpdateFail(string iText)

	/******************
	*@brief:更新失败
	******************/
	public void UpdateFail(string iText)																
	{
		// mUpdateText is the file name last passed to UpdateStartOne.
		mPercentText.text = mUpdateText + "UpdateFail" + iText;
	}
	#endregion

	#region 函数 private void DoGetDonwLoadValue()

	/******************
	*@brief:获取现在的下载状态
	******************/
	private void DoGetDonwLoadValue()																			//获取现在的下载状态
	{
		ShowPercent(GAssetDLoad.Progress);
	}
	#endregion

	#region 函数 public void ShowPercent(float iValue)
    /******************
    *@brief:显示进度条
    *@param 数据量
    ******************/
    public void ShowPercent(float iValue)																		//显示进度条
    {
        if (TFTPUIMgr.Self != null && TFTPUIMgr.Self.mLoadInfoUI != null)
        {
            // Sizes are divided by 1024 and truncated, so 2560 of 10240 shows "2/10", followed by
            // the file count such as "1/4".
            TFTPUIMgr.Self.mLoadInfoUI.Show((int)(mFTPNowSize / 1024) + "/" + (int)(mFTPMaxSize / 1024), mFTPNowCount + "/" + mFTPMaxCount);  
        }
    }
    #endregion

	#region 函数 public void Clear() //清空内存

	/******************
	*@brief:清空当前数据
	******************/
	public void Clear()																//清空当前数据
	{
		// Leaves the level arrays, mSleepCount and mNextIsSleep as they are; only the level count,
		// bar and limit return to zero.
		MGameSys.Self.mTimeEvent.Remove(ref mCloseEvtID);
		mLoadKindCount = 0;
		mLoadBar.sliderValue = 0;
		mLimitLoadValue = 0;
	}
	#endregion

	#region 函数 private void DeleteLoad() //删除之前加载到的数据

	/******************
	*@brief:删除前一个的预加载数据
	******************/
	private void DeleteLoad()		
	{
		if (mLoadKindCount == 0)return;
		mLoadKindCount--;
		// Levels are removed innermost first, so a positive mSleepCount here flags the parent's
		// next AddPercent to skip its addition.
		if (mSleepCount > 0)
		{
			mNextIsSleep = true;
			mSleepCount--;
		}
	}
	#endregion

	#region 函数 private void CloseSelf() //旋转缩小后关闭

	/******************
	*@brief:旋转缩小后关闭预加载界面
	******************/
	private void CloseSelf()		
	{
		if (mFlower != null) mFlower.SetActive(false);
		// Both tweens are added disabled; the Begin calls below configure and start them on the
		// same picture object.
		mLoadScale = mLoadPic.AddComponent<TweenScale>();
		mLoadScale.enabled = false;
		mLoadRot = mLoadScale.AddComponent<TweenRotation>();
		mLoadRot.enabled = false;
		// The picture starts at 640 by 960 and shrinks to scale 1 over 0.7 seconds, while a
		// looping 0.1 second half-turn spins it.
		mLoadScale.transform.localScale = new Vector3(640, 960, 1);
		mLoadScale.transform.localRotation = new Quaternion(0, 0, 0, 0);
		Quaternion aRot = new Quaternion(0, 0, 0, 0);
		aRot.eulerAngles = new Vector3(0, 0, 180);
		TweenRotation.Begin(mLoadScale.gameObject, 0.1f, aRot);
		mLoadRot.style = UITweener.Style.Loop;
		TweenScale.Begin(mLoadScale.gameObject, 0.7f, Vector3.one);
		// When the shrink ends, CloseEvent stops the spin and calls Close.
		mLoadScale.onFinished = CloseEvent;
	}
	#endregion

    #region 函数 private void SmallClose() //缩小后关闭

    /******************
    *@brief:缩小后关闭预加载界面
    ******************/
    private void SmallClose()
    {
        if (mFlower != null) mFlower.SetActive(false);
        if (mLoadPic == null) Debug.Log("mLoadPic null");
        mLoadScale = mLoadPic.AddComponent<TweenScale>();
        mLoadScale.enabled = false;

        mLoadScale.transform.localScale = new Vector3(640, 960, 1);
        TweenScale.Begin(mLoadScale.gameObject, 0.7f, Vector3.one);
        // Same shrink as CloseSelf without the spin; Close runs when it ends.
        mLoadScale.onFinished = CloseEvent;
    }
    #endregion

    #region 函数 public void Open(bool iVisible, eLoadAnimState iKind) //加载动画

    /******************
    *@brief:加载动画
    *@param 是否需要动画效果
    *@param 动画效果种类
    ******************/
    public void Open(bool iVisible, eLoadAnimState iKind)																//加载动画
    {
        if (iVisible)
        {
            // A new open cancels any pending close event before rebuilding the screen, and removes
            // the screen that close would have removed.
            MGameSys.Self.mTimeEvent.Remove(ref mCloseEvtID);
            CancelInvoke();
            // Destroys the picture's parent, the whole prefab instance built by the earlier Open.
            if (mLoadPic != null) Destroy(mLoadPic.transform.parent.gameObject);
            mLimitLoadValue = 0;
            GameObject aObj = GBuild.BuildPrefab("Loading/Load");
            mLoadPic = aObj.GetComponent<UISprite>("Load");
            MGameSys.Self.Anchor2D.AddChild(aObj);
            aObj.LocalScale(Vector3.one);
            aObj.LocalPostion(new Vector3(-0.1243218f, 0.4735483f, -452.4293f));                //下载界面中部，进度百分比显示
            mLoadText = mLoadPic.GetComponent<TextMesh>("LoadText");
            if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR") mLoadText.characterSize = 10;    //如果当前语言为英语或者韩语，该下载界面下的字体size更改为10
            if (TDynamicTextManager.Self != null) TDynamicTextManager.Self.AddFont(mLoadText);          //将将要加载界面的动态字体加载进来
            string aStr = string.Empty;
            // Tip text is filled only while a flower from SetFlower exists; otherwise the label
            // stays empty.
            if (mFlower != null)
            {
                // The int overload of Random.Range excludes its upper bound, hence the + 1 to
                // include mMaxTextRange.
                int aID = Random.Range(mMinTextRange, mMaxTextRange + 1);                               //每个动画显示不同的下载内容

                if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
                {                
                    // Wrap widths per language are 36 for EN and KR, 60 for TAI, and cLoadCount
                    // (30) otherwise; ChangeText uses the same widths.
                    aStr = TUITextManager.Self.GetUIText(aID).ToNewline(36);
                }
                else if (CSystem.cLanguage == "TAI")
                {
                    aStr = TUITextManager.Self.GetUIText(aID).ToNewline(60);  
                }
                else
                {
                    aStr = TUITextManager.Self.GetUIText(aID).ToNewline(cLoadCount);
                }                
            }
            mLoadText.fontStyle = FontStyle.Normal;
            mLoadText.text = aStr.ToHtmlColor("#000000");                                               //对下载加载界面文本进行设置
            mLoadPic.atlas = mLoadAtla;                                                                 //对预加载图片进行加载
            // Without an atlas the picture gets no sprite and no click handler, so taps do not
            // change the tip.
            if (mLoadAtla != null)
            {
                mLoadPic.spriteName = mLoadAtla.name;                                                   //加载到预加载界面          
                UIButtonMessage aButton = mLoadPic.AddComponent<UIButtonMessage>();
                aButton.trigger = UIButtonMessage.Trigger.OnClick;                                      //可以让整个界面点击
                aButton.target = gameObject;
                aButton.functionName = "ChangeText";                                                    //每次点击可以切换不同的文字信息
            }
            Self.gameObject.SetActive(true);
            if (mFlower != null)mFlower.SetActive(true);                                                //花瓣按钮激活
        }
        else
        {
            // A close is scheduled only when none is pending; the delay is 0.2 s for None and 1 s
            // for the animated kinds, and a kind not listed schedules nothing.
            if (mCloseEvtID == -1)
            {
                switch (iKind)
                {
                    case eLoadAnimState.None:
                        // Invoke finds these methods by name, so renaming Close, CloseSelf or
                        // SmallClose breaks the delayed close.
                        Invoke("Close", 0.2f);
                        break;
                    case eLoadAnimState.Rot:
                        Invoke("CloseSelf", 1.0f);
                        break;
                    case eLoadAnimState.Small:
                        Invoke("SmallClose", 1.0f);
                        break;
                }
            }
        }
    }
    #endregion

    #region 函数 private void ChangeText() //更改下载界面文字信息

    /******************
    *@brief:设置下载界面的文本
    ******************/
    private void ChangeText()																			//更改下载界面文字信息
    {
        // Called by name from the UIButtonMessage that Open attaches; it returns early once Close
        // has cleared mLoadText.
        if (mLoadText == null) return;
        string aStr = string.Empty;
        int aID = Random.Range(mMinTextRange, mMaxTextRange + 1);

        if (CSystem.cLanguage == "EN" || CSystem.cLanguage == "KR")
        {
            aStr = TUITextManager.Self.GetUIText(aID).ToNewline(36);
        }
        else if (CSystem.cLanguage == "TAI")
        {
            aStr = TUITextManager.Self.GetUIText(aID).ToNewline(60);
        }
        else
        {
            aStr = TUITextManager.Self.GetUIText(aID).ToNewline(cLoadCount);
        }
        
        mLoadText.text = aStr.ToHtmlColor("#000000");                                                     //下载界面更改为中文字符
    }
    #endregion

    #region 函数 void CloseEvent(UITweener iTweener) //关闭动画结束

    /******************
    *@brief:关闭动画结束后关闭界面
    *@param 完成的补间动画
    ******************/
    void CloseEvent(UITweener iTweener)		
    {
        if (mLoadRot != null)
        {
            // Stops the looping spin started by CloseSelf before the screen is destroyed.
            mLoadRot.enabled = false;
        }
        Close();
    }
    #endregion
        
    #region 函数 private void Close() //游戏载入下载界面逻辑
    /******************
    *@brief:关闭预加载界面载入
    ******************/
    private void Close()
    {
        if (mFlower != null) mFlower.SetActive(false);                                                  //关闭界面花朵活动
        if (Self.FirstLoadObj != null) Self.FirstLoadObj.SetActive(false);                              //隐藏首次下载界面
        mCloseEvtID = -1;
        mLoadKindCount = 0;
        // The current picture id is remembered so that the next FreeLoad releases its bundle.
        mDelLoadID = mNowLoadID;                                                                        //把当前界面设置成删除界面
        if (mLoadPic != null)
        {
            Destroy(mLoadPic.transform.parent.gameObject);                                               //销毁整个预加载界面
        }
        mLoadPic = null;
        mLoadText = null;
        Resources.UnloadUnusedAssets();                                                                 //卸载资源
        if (mOnUIClose != null) mOnUIClose();
    }
    #endregion
}
