/*
 * Runs the login screen. Init finds and wires the child widgets: the start button, logo, welcome
 * panel, title bar with its back button, the play-more button and the version text. A start-button
 * click branches on whether a saved account exists. Panels such as ID select and server select
 * open by sliding the title to mTilte.mOrinPos, recording the panel in mNowUI and pointing the
 * back button at BackLogin, which slides the title back to mTitlePos and then restores the basic
 * widgets. Coroutines build the login-scene NPCs from mLoginNpc and a leader NPC whose scripted
 * walk can be cut short through mAlreadyFinishLogin. Init must run before any other member,
 * because the others use the references it fills.
 */
using System.Collections.Generic;

using UnityEngine;
using System.Collections;

/// <summary>
/// StartEvent, BindLoginBtnEvent, PlaymoreEvent, BackLogin and BackLoginFinish are reached by name
/// through button or tween messages, so renaming them silently breaks the wiring set in Init and
/// SetBackBtn.
/// </summary>
public class MLoginUI:MonoBehaviour
{
    public UIButtonMessage mStartBtn;

    public GameObject mLogoObj;
    public GameObject mIndexBtnObj;
    public GameObject mWelcomeObj;

    public MBaseUI mTilte;
    public MBaseUI mNowUI;
    public UIButtonMessage mBackBtn;
    private UIButtonMessage mBindLoginBtn;
    private UILabel mTitleWord;
    private GameObject mBackObj;
    /// <summary>
    /// Resting position of the title bar, used by Init and ReturnTitle; ShowTitle and
    /// BindLoginBtnEvent move it to mTilte.mOrinPos instead.
    /// </summary>
    Vector3 mTitlePos = new Vector3(-1078.3755f, 420.0255f, 0.0f);

    public UIButtonMessage mPlayMoreBtn;
    /// <summary>
    /// True when no account is saved or SDK direct login is on; it picks FirstStartEvent over
    /// OtherStartEvent, the ID label text, and whether ShowLoginBasicUI touches the index server UI
    /// and welcome panel.
    /// </summary>
    private bool mFirstFlag;

    private Camera mCamera2D;
    public UILabel mUserID;

    public List<SangoAvatar> mLoginNpcList;
    SangoAvatar mLoginLeaderNpc;

    /// <summary>
    /// Set by SetLoginLeaderNPCFinishState and checked after every wait in
    /// PlayLoginLeaderNpcAnimation, so the scripted walk stops at the next checkpoint.
    /// </summary>
    public bool mAlreadyFinishLogin = false;

    /// <summary>
    /// Set by the first touch in Update; it ends the LogoFadeIn loop early.
    /// </summary>
    public bool mSkipFadeIn = false;

    #region npc构建
    /// <summary>
    /// Row is CSystem.cLoginMapType and column is one of three NPCs built in column order, so the
    /// map type must be 0 to 3 and every row needs at least three entries; BuildNpc reads ID, Pos,
    /// Angles and Anim from each entry.
    /// </summary>
    TNpcData[,] mLoginNpc = new TNpcData[,]
	{
        {
        new TNpcData(1,new Vector3(-2.27124f,-19.42431f,1.585571f),eSangoAnim.Idle,
        new Vector3(356.5466f,25.96587f,0.0f),0,false),
        new TNpcData(9,new Vector3(-2.282941f,-19.7941f,2.743164f),eSangoAnim.Idle,
        new Vector3(354.5758f,69.14684f,357.9274f),0,false),
        new TNpcData(5,new Vector3(-1.344049f,-19.89226f,2.101739f),eSangoAnim.Idle,
        new Vector3(354.0783f,1.753602f,1.06871f),0,false),
        },
        {
        new TNpcData(1,new Vector3(-6.040656f,-17.63732f,5.957676f),eSangoAnim.Idle,
        new Vector3(351.1048f,85.39398f,2.592501E-06f),0,false),
        new TNpcData(9,new Vector3(-5.344149f,-17.60103f,5.502713f),eSangoAnim.Idle,
        new Vector3(351.6972f,70.32175f,0.6949221f),0,false),
        new TNpcData(5,new Vector3(-5.536499f,-17.67989f,6.59137f),eSangoAnim.Idle,
        new Vector3(348.3622f,96.94042f,-8.716935E-07f),0,false),
        },
        {
        new TNpcData(1,new Vector3(-6.040656f,-17.63732f,5.957676f),eSangoAnim.Idle,
        new Vector3(351.1048f,85.39398f,2.592501E-06f),0,false),
        new TNpcData(9,new Vector3(-5.344149f,-17.60103f,5.502713f),eSangoAnim.Idle,
        new Vector3(351.6972f,70.32175f,0.6949221f),0,false),
        new TNpcData(5,new Vector3(-5.536499f,-17.67989f,6.59137f),eSangoAnim.Idle,
        new Vector3(348.3622f,96.94042f,-8.716935E-07f),0,false),
        },
		{
        new TNpcData(1,new Vector3(1.653995f,-18.94455f,9.133414f),eSangoAnim.Idle,
        new Vector3(351.1048f,8.427061f,356.7054f),0,false),
        new TNpcData(9,new Vector3(2.38793f,-18.90826f,9.175229f),eSangoAnim.Idle,
        new Vector3(351.6972f,353.3548f,0.6949183f),0,false),
        new TNpcData(5,new Vector3(1.283936f,-18.98712f,9.924932f),eSangoAnim.Idle,
        new Vector3(348.3622f,19.97352f,4.358467E-07f),0,false),
        }
		
	};

    #endregion

    public void OnGUI()
    {
    }

    public void Init()
    {
        TIDSetData TIDSetData = GIDMgr.GetData();
        // A null or empty saved account counts as a first login.
        if (TIDSetData.NowAcount == null || TIDSetData.NowAcount == string.Empty)
        {
            mFirstFlag = true;
        }
        else
        {
            mFirstFlag = false;
        }

        // SDK direct login forces the first-login path even when an account is saved.
        if (CSystem.cUseSdkDirectLogin)
        {
            mFirstFlag = true;
        }

        mPlayMoreBtn = this.AddComponent<UIButtonMessage>("PlayMoreBtn");

        //删除缩放效果
        GameObject.Destroy(this.GetComponent<UIButtonOffset> ("StartBtn"));

        mBackObj = this.FindChild("Bg").gameObject;
        // The background starts hidden.
        mBackObj.SetActive(false);

        mLogoObj = this.FindChild("Logo").gameObject;
		// For map type 2 the logo moves and shrinks to 75% in x and y, keeping z.
		if(CSystem.cLoginMapType == 2)
		{
			mLogoObj.transform.localPosition = new Vector3(5f,180f,-280f);
			mLogoObj.transform.localScale = new Vector3(mLogoObj.transform.localScale.x*0.75f,mLogoObj.transform.localScale.y*0.75f,mLogoObj.transform.localScale.z*1f);
		}
        mStartBtn = this.AddComponent<UIButtonMessage>("StartBtn");
		// For map type 2 the start button moves, and its background and particle sizes shrink by
		// the same 0.75 as the logo, e.g. a particle maxSize of 2 becomes 1.5.
		if(CSystem.cLoginMapType == 2)
		{
			mStartBtn.transform.localPosition = new Vector3(0f,-130f,-280f);
			Transform tr = mStartBtn.FindChild("Background");
			if(tr != null)
			{
				tr.localScale = new Vector3(tr.localScale.x*0.75f,tr.localScale.y*0.75f,tr.localScale.z*1f);
			}
			tr = mStartBtn.FindChild("Light");
			if(tr != null)
			{
				ParticleEmitter pe = tr.GetComponent<ParticleEmitter>();
				if(pe != null)
				{
					pe.minSize = pe.minSize * 0.75f;
					pe.maxSize = pe.maxSize * 0.75f;
				}
			}
		}
        // A click sends "StartEvent" to this object.
        mStartBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mStartBtn.target = gameObject;
        mStartBtn.functionName = "StartEvent";

        mWelcomeObj = this.FindChild("Welcome").gameObject;
        mWelcomeObj.FindChild("GradientBg").gameObject.SetActive(false);
        mWelcomeObj.SetActive(false);

        TweenAlpha aTA = mStartBtn.AddComponent<TweenAlpha>();
        aTA.duration = 1f;
        aTA.from = 0.2f;
        aTA.to = 6f;
        // PingPong makes the start button's alpha swing back and forth continuously, one leg per
        // second.
        aTA.style = UITweener.Style.PingPong;
        aTA.method = UITweener.Method.BounceIn;

        BoxCollider startBC = mStartBtn.GetComponent<BoxCollider>();
        // Widens the tap area to 550 by 350 around the start button.
        startBC.size = new Vector3(550, 350, 0);

        // Keeps the title's x and y and only pushes it to z -300.
        this.FindChild("Title").localPosition = new Vector3(this.FindChild("Title").localPosition.x,
                                                                this.FindChild("Title").localPosition.y,
                                                                -300);
                
        mTilte = this.AddComponent<MBaseUI>("Title");
        // The title starts at mTitlePos; it moves to its original position only when a panel is
        // shown.
        mTilte.transform.localPosition = mTitlePos;

        mBackBtn = this.AddComponent<UIButtonMessage>("Title/BackBtn");
        UILabel aTitle = mBackBtn.GetComponent<UILabel>("Word");
        aTitle.text = TUITextManager.Self.GetUIText(5);
                
        mTitleWord = this.GetComponent<UILabel>("Title/TitleWord");

        // The welcome panel's login button leads to the same ID-select flow as a first start.
        mBindLoginBtn = this.AddComponent<UIButtonMessage>("Welcome/LoginBtn");
        mBindLoginBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mBindLoginBtn.target = gameObject;
        mBindLoginBtn.functionName = "BindLoginBtnEvent";
        UILabel aLoadLabel2 = this.GetComponent<UILabel>("Welcome/LoginBtn/Word");
        aLoadLabel2.text = TUITextManager.Self.GetUIText(29);

        UILabel mWelcomeText = this.GetComponent<UILabel>("Welcome/Word_Welcome");
        mWelcomeText.text = TUITextManager.Self.GetUIText(30);
        mUserID = this.GetComponent<UILabel>("Welcome/Word_ID");

        // A first login shows a fixed text in place of the user ID.
        if (mFirstFlag)
        {
            mUserID.text = TUITextManager.Self.GetUIText(31);
        }
        else
        {
            mUserID.text = GIDMgr.NowUserID();
        }
        mWelcomeText.gameObject.SetActive(false);
        mUserID.gameObject.SetActive(false);
        
        // A fresh list lets BuildLoginNpc build the NPCs again, because it only builds when the
        // list is empty.
        mLoginNpcList = new List<SangoAvatar>();

        // Start and play-more stay hidden until OpenLoadUI.
        CloseLoadUI();
        TextMesh aShadow = GBuild.GetBuildPrefab<TextMesh>("TextMesh/Text", "Ver");
        aShadow.anchor = TextAnchor.UpperRight;
        // The version label joins VerName, ",Ver " and the bundle version, then "M:" with the
        // memory level and "Q:" with the current quality level.
        aShadow.text = CSystem.VerName+",Ver "+DefineCenter.sBundleVer+"M:"+MGameSys.Self.mMemoryLevel+"Q:"+UnityEngine.QualitySettings.GetQualityLevel();
        this.AddChild(aShadow.gameObject);
        TDynamicTextManager.Self.AddFont(aShadow);
        aShadow.gameObject.LocalScale(Vector3.one);
        aShadow.fontSize = 40;
        aShadow.characterSize = 6;
        aShadow.transform.localPosition = new Vector3(300.8255f, -447.6786f, -400);
        // It is deactivated first, because PlaymoreVisible(true) only turns it on when play-more
        // is open for the current define kind.
        mPlayMoreBtn.gameObject.SetActive(false);
        PlaymoreVisible(true);
        mPlayMoreBtn.functionName = "PlaymoreEvent";
        mPlayMoreBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mPlayMoreBtn.target = gameObject;
        // Only assigns the flower when MLoadUI has none yet.
        if (MLoadUI.Self.mFlower == null) MLoadUI.Self.SetFlower(this.FindChild("Flower").gameObject);

        this.FindChild("Welcome/Icon").gameObject.SetActive(false);
    }

    public void Free()
    {
        // Destroys the whole login UI object; the references held here are unusable afterwards.
        GameObject.Destroy(gameObject);
    }

    void PlaymoreEvent()
    {
        Application.OpenURL(TDefineParmMgr.Self.GetPlayMoreUrl(DefineCenter.sDefineKind));
    }

    public void ToLobby()
    {
        // Runs on MGameSys, so the coroutine does not depend on this component, which Free may
        // destroy.
        MGameSys.Self.StartCoroutine(MMapChanSys.Self.ToLobby());
    }
    
	void StartEvent()
	{
		// On map type 1 at quality level 0, swaps the shader of the map's first shared material,
		// which changes that material for every renderer using it, and hides the effect child;
		// BackLogin turns the effect back on.
		if(CSystem.cLoginMapType == 1 && UnityEngine.QualitySettings.GetQualityLevel() == 0 && TLoginMap.Self != null && TLoginMap.Self.mMapObj != null)
		{
			TLoginMap.Self.mMapObj.renderer.sharedMaterials[0].shader = Shader.Find("Custom/Transparent");
			Transform effect = TLoginMap.Self.mMapObj.FindChild("effect");
			if(effect != null)
			{
				effect.gameObject.SetActive(false);
			}
		}

		if(mFirstFlag)
		{
			FirstStartEvent();
		}
		else
		{
			OtherStartEvent();
		}
	}

    void FirstStartEvent()
    {
        if (CSystem.cUseSdkDirectLogin)
        {
        }
        else
        {
            // Marks the ID-select UI for a first login, then opens it the same way the welcome
            // login button does.
            TIDSelectManager.Self.mUI.SetFirstLogin();
            BindLoginBtnEvent();
        }
    }

    void OtherStartEvent()
    {
        GIDMgr.SetNowAcount();
    }

    public void SuccessToLogin()
    {
        TServerManager.Self.mUI.RecentLoginBtnEvent();
    }

    public void ShowTitle(string iTileStr)
    {
        mTitleWord.text = iTileStr;
        // Slides the title to its original position with no callback and puts the title text at a
        // fixed local offset.
        mTilte.Move(null, null, mTilte.mOrinPos);
        mTitleWord.LocalPostion(new Vector3(210.4669f, -4.775452f, -31.97705f));
    }

    public void ShowTileNoBackBtn(string iTileStr)
    {
        mTitleWord.text = iTileStr;
        mTilte.Move(null, null, mTilte.mOrinPos);
        // No code in this class reactivates the back button after this.
        mBackBtn.gameObject.SetActive(false);
        mTitleWord.LocalPostion(new Vector3(210.4669f, -4.775452f, -31.97705f));
    }

    public void SetBackBtn(GameObject iObj, string iFunName)
    {
        // The title's back button sends iFunName to iObj on click; BackLogin passes nulls to clear
        // both.
        mBackBtn.trigger = UIButtonMessage.Trigger.OnClick;
        mBackBtn.target = iObj;
        mBackBtn.functionName = iFunName;
    }

    /// <summary>
    /// Order matters: it restores the map effect, clears the back button, starts the title return
    /// with BackLoginFinish as callback, then hides mNowUI, which must have been set by
    /// BindLoginBtnEvent or LoginToSeverSelect.
    /// </summary>
    public void BackLogin()
    {
		if(CSystem.cLoginMapType == 1 && UnityEngine.QualitySettings.GetQualityLevel() == 0 && TLoginMap.Self != null && TLoginMap.Self.mMapObj != null)
		{
			Transform effect = TLoginMap.Self.mMapObj.FindChild("effect");
			if(effect != null)
			{
				effect.gameObject.SetActive(true);
			}
		}

        SetBackBtn(null, null);
        ReturnTitle(gameObject, "BackLoginFinish");
        mNowUI.UnShow();
    }

    /// <summary>
    /// 这是个tween回调
    /// </summary>
    void BackLoginFinish()
    {
        // Brings back the start button, logo and play-more once the title has returned.
        ShowLoginBasicUI(true);
    }

    public void ReturnTitle( GameObject iObj, string iFuntionName)
    {
        // iObj and iFuntionName go to Move as the target and function for the callback when the
        // slide ends.
        mTilte.Move(iObj, iFuntionName, mTitlePos);
    }

    void PlaymoreVisible(bool iVisible)
    {
        // Acts only when the manager exists and IsPlayMoreOpen returns 1; otherwise the button
        // keeps its current state, so hiding is skipped too.
        if (TDefineParmMgr.Self != null)
        {
            int aVisible = TDefineParmMgr.Self.IsPlayMoreOpen(DefineCenter.sDefineKind);
            if (aVisible == 1)
            {
                mPlayMoreBtn.gameObject.SetActive(iVisible);
            }
        }
    }

    public void BindLoginBtnEvent()
    {
        // Hides the login widgets, shows the title with UI text 25, opens ID select, records it as
        // mNowUI and arms the back button to call BackLogin.
        mWelcomeObj.SetActive(false);
        ShowLoginBasicUI(false);

        mTitleWord.text = TUITextManager.Self.GetUIText(25);
        mTilte.Move(null, null, mTilte.mOrinPos);

        TIDSelectManager.Self.mUI.Show();

        mNowUI = TIDSelectManager.Self.mUI;
        SetBackBtn(gameObject, "BackLogin");
    }

    public void LoginToSeverSelect()
    {
        // Unlike BindLoginBtnEvent, the title slides to mTitlePos here, and when it arrives
        // "LoginToSeverSelect" is sent to the server UI object.
        mWelcomeObj.SetActive(false);
        ShowLoginBasicUI(false);

        mNowUI = TServerManager.Self.mUI;
        TServerManager.Self.mUI.gameObject.SetActive(true);
        ReturnTitle(TServerManager.Self.mUI.gameObject, "LoginToSeverSelect");
    }

    public void ShowLoginBasicUI(bool iVisible)
    {
        mStartBtn.gameObject.SetActive(iVisible);
        PlaymoreVisible(iVisible);
        mLogoObj.SetActive(iVisible);
        // The index server UI and welcome panel only exist in the flow when an account is saved,
        // so a first login leaves them alone.
        if (!mFirstFlag)
        {
            TLoginManager.Self.mIndexServerUI.gameObject.SetActive(iVisible);
            mWelcomeObj.SetActive(iVisible);
        }
    }

    public bool FirstFlag
    {
        get { return mFirstFlag; }
    }
	
	public void DoNewPlayer()
	{
        //临时加上，以解决背景坑外白边的问题
		mBackObj.SetActive(false);
	}

    void CloseLoadUI()
    {
        mStartBtn.gameObject.SetActive(false);
        PlaymoreVisible(false);
    }

    public void OpenLoadUI()
    {
        mStartBtn.gameObject.SetActive(true);
        PlaymoreVisible(true);

        ShowLoginBasicUI(true);
    }

    public IEnumerator BuildLoginNpc()
    {
        // At quality level 0 the first NPC of row 0 is moved; this changes the table itself, so
        // later builds reuse the new values.
        if (UnityEngine.QualitySettings.GetQualityLevel() == 0)
        {
            mLoginNpc[0, 0].Pos = new Vector3(-2.304094f, -19.97814f, 1.597039f);
            mLoginNpc[0, 0].Angles = new Vector3(356.5466f, 25.96587f, -5.880372E-07f);
        }

        // Building waits for each NPC in turn, so list order matches column order, which
        // PlaySuccessAni relies on.
        if (mLoginNpcList.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                yield return StartCoroutine(BuildNpc(mLoginNpc[CSystem.cLoginMapType, i]));
            }
        }
        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(false, 1);
        }
    }

    public IEnumerator BuildLoginNpc2()
    {
        if (mLoginNpcList.Count == 0)
        {
            for (int i = 0; i < 3; i++)
            {
                yield return StartCoroutine(BuildNpc(mLoginNpc[CSystem.cLoginMapType, i]));
            }

            // Adds a fourth NPC after the three table entries; PlaySuccessAni only uses the first
            // three.
            TNpcData aNpc = new TNpcData(10028,new Vector3(2.630759f,-18.98712f,10.05146f),eSangoAnim.Idle,
        new Vector3(348.3622f,324.6282f,4.794315E-06f),0,false);
            yield return StartCoroutine(BuildNpc(aNpc));
        }

        if (TConnectManager.Self != null)
        {
            TConnectManager.Self.Open(false, 1);
        }
    }

    private IEnumerator BuildNpc(TNpcData iNpc)
    {
        GameObject aObj = new GameObject("Npc" + iNpc.ID.ToString());
        SangoAvatar aAvatar = aObj.AddComponent<SangoAvatar>();
        // The avatar must finish loading before oRole and mShadow are touched below.
        yield return StartCoroutine(aAvatar.SetNPCID(iNpc.ID));

        aAvatar.oRole.transform.localScale = Vector3.one;

        aAvatar.transform.eulerAngles = iNpc.Angles;
        aAvatar.transform.position = iNpc.Pos;

		// NPCs are doubled in size on the castle map.
		if(MLobbyMap.sNowMapState == eMap.Castle)
		{
        	aAvatar.transform.localScale = new Vector3(2,2,2);
		}
		else
		{
			aAvatar.transform.localScale = Vector3.one;
		}
        aAvatar.mShadow.transform.localScale = Vector3.one;
        // Idle plays first, then the entry's own animation.
        yield return StartCoroutine(aAvatar.PlayAnim(eSangoAnim.Idle));
        yield return StartCoroutine(aAvatar.PlayAnim(iNpc.Anim));

        aAvatar.gameObject.AddComponent<BoxCollider>();
        // The 0.5 by 1 collider centred at height 0.5 sits with its bottom at the avatar's pivot
        // and gives TNpcTouch something to hit.
        aAvatar.GetComponent<BoxCollider>().size = new Vector3(0.5f, 1f, 0.5f);
        aAvatar.GetComponent<BoxCollider>().center = new Vector3(0, 0.5f, 0);
        aAvatar.gameObject.AddComponent<TNpcTouch>();

        aAvatar.SetQuality();

        mLoginNpcList.Add(aAvatar);
        // Needs TLoginMap.Self.mMapObj to exist.
        TLoginMap.Self.mMapObj.gameObject.AddChild(aAvatar.gameObject);
    }

    /// <summary>
    /// Checks NPCs 0, 1 and 2 in that order; the first selected one picks the reaction set, and if
    /// none is selected nothing plays. The list must hold at least three NPCs.
    /// </summary>
    public void PlaySuccessAni()
    {
        if (mLoginNpcList[0].gameObject.GetComponent<TNpcTouch>().bSelect)
        {
            mLoginNpcList[0].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Kiss);
            mLoginNpcList[1].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Angry);
            mLoginNpcList[2].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Angry);
            return;
        }

        if (mLoginNpcList[1].gameObject.GetComponent<TNpcTouch>().bSelect)
        {
            mLoginNpcList[0].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Cry);
            mLoginNpcList[1].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Pride);
            mLoginNpcList[2].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Cry);
            return;
        }

        if (mLoginNpcList[2].gameObject.GetComponent<TNpcTouch>().bSelect)
        {
            mLoginNpcList[0].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Orz);
            mLoginNpcList[1].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Orz);
            mLoginNpcList[2].gameObject.GetComponent<TNpcTouch>().PlayNpcAni(eSangoAnim.Cheer);
            return;
        }
    }

    /// <summary>
    /// Opens the connect UI, initialises player creation, loads each data table in sequence, builds
    /// the three login NPCs, attaches the new-user guide, closes the connect UI and only then moves
    /// on to player creation.
    /// </summary>
    public IEnumerator CreatPlayerBuild()
    {
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.Self.StartCoroutine(TCreatPlayerManager.Init());
        TCreatPlayerManager.Self.mPlayerNameUI.gameObject.SetActive(true);

        yield return MGameSys.DoStartCoroutine(TFileMonster.Init());
        yield return MGameSys.DoStartCoroutine(TWeapPos.Init());
        yield return MGameSys.DoStartCoroutine(TFacceEmotionStrData.Init());
        yield return MGameSys.DoStartCoroutine(TFaceTimeData.Init());
        yield return MGameSys.DoStartCoroutine(TActFaceData.Init());
        yield return MGameSys.DoStartCoroutine(TFileFormation.Init());
        yield return MGameSys.Self.StartCoroutine(TLoginManager.Self.mUI.BuildLoginNpc());
        MGameSys.Self.Anchor2D.AddChild(MNewUserGuide.Self.gameObject);
        MNewUserGuide.Self.LocalScale(Vector3.one);

        TConnectManager.Self.Close();

        TCreatPlayerManager.Self.mPlayerNameUI.SeverSelectToCreatPlayer();
    }

	/// <summary>
	/// Same as CreatPlayerBuild, except it uses BuildLoginNpc2 for the four-NPC scene.
	/// </summary>
	public IEnumerator CreatPlayerBuild2()
    {
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.Self.StartCoroutine(TCreatPlayerManager.Init());
		TCreatPlayerManager.Self.mPlayerNameUI.gameObject.SetActive(true);
        yield return MGameSys.DoStartCoroutine(TFileMonster.Init());
        yield return MGameSys.DoStartCoroutine(TWeapPos.Init());
        yield return MGameSys.DoStartCoroutine(TFacceEmotionStrData.Init());
        yield return MGameSys.DoStartCoroutine(TFaceTimeData.Init());
        yield return MGameSys.DoStartCoroutine(TActFaceData.Init());
        yield return MGameSys.DoStartCoroutine(TFileFormation.Init());
        yield return MGameSys.Self.StartCoroutine(TLoginManager.Self.mUI.BuildLoginNpc2());
        MGameSys.Self.Anchor2D.AddChild(MNewUserGuide.Self.gameObject);
        MNewUserGuide.Self.LocalScale(Vector3.one);

        TConnectManager.Self.Close();

		TCreatPlayerManager.Self.mPlayerNameUI.SeverSelectToCreatPlayer();
	}   

    /// <summary>
    /// Skips the data tables and NPC building and goes straight to player creation.
    /// </summary>
    public IEnumerator CreateSLGPlayerBuild()
    {
        TConnectManager.Self.Open(true, 1);
        yield return MGameSys.Self.StartCoroutine(TCreatPlayerManager.Init());
        TCreatPlayerManager.Self.mPlayerNameUI.gameObject.SetActive(true);
        MGameSys.Self.Anchor2D.AddChild(MNewUserGuide.Self.gameObject);
        MNewUserGuide.Self.LocalScale(Vector3.one);
        TConnectManager.Self.Close();
        TCreatPlayerManager.Self.mPlayerNameUI.SeverSelectToCreatPlayer();
    }


    void SetFlowerBig()
    {
    }

    public void SetFlowerOrin()
    {
    }


    public IEnumerator BuildLoginLeaderNpc()
    {
        int aID = GIDMgr.GetLastLeader();
        // Falls back to NPC 161 when no last leader is stored (value 0 or less).
        if (aID <= 0)
        {
            aID = 161;
        }

        GameObject aObj = new GameObject("LoginLeaderNpc");
        mLoginLeaderNpc = aObj.AddComponent<SangoAvatar>();
        yield return MGameSys.DoStartCoroutine(mLoginLeaderNpc.SetNPCID(aID));

        TLoginMap.Self.mMapObj.gameObject.AddChild(mLoginLeaderNpc.gameObject);
        mLoginLeaderNpc.oRole.transform.localScale = Vector3.one;
        
        mLoginLeaderNpc.transform.localRotation = Quaternion.Euler(new Vector3(314f, 90f, 90f));
        mLoginLeaderNpc.transform.localPosition = new Vector3(-0.3538208f, -0.5052673f, 0.1164629f);

        // At 1/15 scale, about 0.067, the avatar is sized for the map object's local space.
        mLoginLeaderNpc.transform.localScale = Vector3.one / 15f;
        mLoginLeaderNpc.mShadow.transform.localScale = Vector3.one / 15f;

        mLoginLeaderNpc.SetQuality();

        SkinnedMeshRenderer aSMR = mLoginLeaderNpc.GetComponentInChildren<SkinnedMeshRenderer>();
        // Reading Renderer.materials gives per-renderer instances, so these light settings affect
        // only this avatar's "face" and "body" materials.
        for (int i = 0; i < aSMR.materials.Length; i++)
        {
            if (aSMR.materials[i].name == "face")
            {
                aSMR.materials[i].SetFloat("_LightEff", 1);
            }

            if (aSMR.materials[i].name == "body")
            {
                aSMR.materials[i].SetFloat("_LightEff", 1.5f);
            }
        }

        // This first leg is added disabled; PlayLoginLeaderNpcAnimation enables it after the run
        // animation.
        TweenPosition aTP = mLoginLeaderNpc.AddComponent<TweenPosition>();
        aTP.enabled = false;
        aTP.from = new Vector3(-0.3538208f, -0.5052673f, 0.1206443f);
        aTP.to = new Vector3(-0.2045927f, -0.3914064f, 0.1275588f);
        aTP.duration = 2f;

        MGameSys.DoStartCoroutine(mLoginLeaderNpc.PlayAnim(eSangoAnim.Idle));
    }

    /// <summary>
    /// Needs BuildLoginLeaderNpc first. Timeline: run for 10.8 s, tween leg one over 2 s, leg two
    /// over 1.5 s, then leg three over 1.5 s while walking, and finally idle, 15.8 s in all. Each
    /// leg ends where the next begins, and the last end is the spot SetLoginLeaderNPCFinishState
    /// snaps to.
    /// </summary>
    public IEnumerator PlayLoginLeaderNpcAnimation()
    {
        mAlreadyFinishLogin = false;
        MGameSys.DoStartCoroutine(mLoginLeaderNpc.PlayAnim(eSangoAnim.Run));
        yield return new WaitForSeconds(10.8f);
        if (mAlreadyFinishLogin)
        {
            yield break;
        }
        TweenPosition aTP = mLoginLeaderNpc.GetComponent<TweenPosition>();
        aTP.enabled = true;
        
        yield return new WaitForSeconds(2f);
        if (mAlreadyFinishLogin)
        {
            yield break;
        }
        GameObject.Destroy(aTP);

        aTP = mLoginLeaderNpc.AddComponent<TweenPosition>();
        aTP.from = new Vector3(-0.2045927f, -0.3914064f, 0.1275588f);
        aTP.to = new Vector3(-0.116594f, -0.3242634f, 0.1288612f);
        aTP.duration = 1.5f;
        aTP.enabled = true;

        yield return new WaitForSeconds(1.5f);
        if (mAlreadyFinishLogin)
        {
            yield break;
        }
        GameObject.Destroy(aTP);

        aTP = mLoginLeaderNpc.AddComponent<TweenPosition>();
        aTP.from = new Vector3(-0.116594f, -0.3242634f, 0.1288612f);
        aTP.to = new Vector3(-0.07391842f, -0.2917019f, 0.1289774f);
        aTP.duration = 1.5f;
        aTP.enabled = true;

        MGameSys.DoStartCoroutine(mLoginLeaderNpc.PlayAnim(eSangoAnim.Walk));
        
        yield return new WaitForSeconds(1.5f);
        if (mAlreadyFinishLogin)
        {
            yield break;
        }
        MGameSys.DoStartCoroutine(mLoginLeaderNpc.PlayAnim(eSangoAnim.Idle));
        GameObject.Destroy(aTP);
    }

    public void SetLoginLeaderNPCFinishState()
    {
        mAlreadyFinishLogin = true;
        // Removes the active leg's tween and jumps to the walk's final position, so cutting the
        // walk short ends in the same spot.
        TweenPosition aTP = mLoginLeaderNpc.GetComponent<TweenPosition>();
        GameObject.Destroy(aTP);
        mLoginLeaderNpc.transform.localPosition = new Vector3(-0.07391842f, -0.2917019f, 0.1289774f);
        MGameSys.DoStartCoroutine(mLoginLeaderNpc.PlayAnim(eSangoAnim.Idle));
    }

    public IEnumerator LogoFadeIn()
    {
        UISprite aLogoSprite = mLogoObj.GetComponent<UISprite>();
        aLogoSprite.alpha = 0.0f;
        mLogoObj.SetActive(true);

        while(!mSkipFadeIn)
        {
            // Alpha grows by 0.1 per second whatever the frame rate, so a full fade takes about 10
            // s (at 60 fps roughly 0.0017 a frame); skipping jumps straight to 1.
            aLogoSprite.alpha += 0.1f * Time.deltaTime;
            if(aLogoSprite.alpha >= 1.0f)
            {
                break;
            }
            yield return true;
        }

        aLogoSprite.alpha = 1.0f;
    }

    void Update()
    {
        if(Input.touchCount > 0)
        {
            Touch aTouch = Input.GetTouch(0);
            // Only the start of the first touch counts, so holding a finger down does not set the
            // flag again.
            if (aTouch.phase == TouchPhase.Began)
            {
                mSkipFadeIn = true;
            }
        }
    }
}
