/*
 * Holds the cutscene prefab that is currently on screen and counts down its total play time each
 * frame. When the countdown reaches zero, it runs a follow-up chosen by
 * TCutsceneMgr.Self.mCutsceneType: starting the next login segment, setting a fixed 3D camera
 * pose, opening role or name selection, or entering the game map. SetACR builds the prefab and
 * finds its Cutscene. PlayCutscene or RewindPlayCutscene then arms the countdown, and Update
 * consumes it. FreeActiveCR destroys the prefab and its Cutscene component. Flags such as
 * bLoginRootFinish and GetStop let TCutsceneMgr and other callers see progress.
 */
using UnityEngine;

public class MCutsceneUI : MonoBehaviour
{
    /// <summary>
    /// Set by SetACR and cleared by FreeActiveCR; PlayCutscene and RewindPlayCutscene only log and
    /// return while it is null.
    /// </summary>
    public Cutscene mCutscene;

    /// <summary>
    ///  主要的3D的角色
    /// </summary>
    public GameObject mActiveCRObj;

    /// <summary>
    /// Seconds left before the end-of-cutscene branch in Update runs; set to the cutscene's total
    /// time on play, reduced by Time.deltaTime each frame, and forced to zero by a touch that skips
    /// CY_LOGIN3_1.
    /// </summary>
    private float mCloseCutsceneTime;

    /// <summary>
    /// True from PlayCutscene until the countdown runs out; Update clears it at that point so each
    /// play triggers its follow-up exactly once.
    /// </summary>
    private bool bSetActive = false;
    /// <summary>
    /// Toggled each time a character-selection cutscene ends; only the ending that flips it to true
    /// calls SelectBtnEvent, so those endings alternate between selecting and not selecting.
    /// </summary>
    private bool bStop = false;

    /// <summary>
    /// Set when the first segment of a login chain ends (CY_LOGIN_1, CY_LOGIN2_1, CY_LOGIN3_1);
    /// TCutsceneMgr.IEStartCutscene waits on it, and nothing here sets it back to false.
    /// </summary>
    public bool bLoginRootFinish = false;
    public bool bLoginRootSkipped = false;
    //登录全剧情动画播放完成后，资源缓冲时间
    private float mDelayLoginFinishTime = 3.0f;
    /// <summary>
    /// Set once the success animation starts; Update then counts mDelayLoginFinishTime down and
    /// sends the finish message.
    /// </summary>
    private bool bStartLogin = false;

    private void Awake()
    {
    }

    private void Update()
    {
        // Unity's bool conversion makes a destroyed or missing prefab false, so the countdown
        // stops after FreeActiveCR.
        if (mActiveCRObj && bSetActive == true)
        {
            mCloseCutsceneTime -= Time.deltaTime;
            //跳过---登录第一段
            if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOGIN3_1 && Input.touchCount > 0)
            {
                // Only the first touch's Began phase counts; zeroing the countdown makes the
                // ending branch below run in this same frame.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    mCloseCutsceneTime = 0.0f;
                    bLoginRootSkipped = true;
                }
            }

            if (mCloseCutsceneTime <= 0.0f)
            {
                bSetActive = false;
                // Every ending switches the main camera back to perspective before its
                // type-specific follow-up.
                Camera.mainCamera.orthographic = false;
                if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOGIN_1)
                {
                    // StartCutscene frees this prefab and builds and plays CY_LOGIN_2, which sets
                    // bSetActive and the countdown again.
                    bLoginRootFinish = true;
                    TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_LOGIN_2);
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOGIN_3)
                {
                    // FindChild is called a second time to hide the object once the null check has
                    // passed.
                    if (TLoginMap.Self.mMapObj.FindChild("LOGIN TABLE 2") != null)
                    {
                        TLoginMap.Self.mMapObj.FindChild("LOGIN TABLE 2").gameObject.SetActive(false);
                    }
                    TCreatPlayerManager.Self.mSelectBtnUI.PlayerNameToSelectBtn();
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_CAOCAO || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_SUNQUAN || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LIUBEI || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOW_CY_SUNQUAN)
                {
                    // For example, the first CY_CAOCAO ending turns bStop from false to true and
                    // selects a role, and the next one turns it back to false and skips selection.
                    // The success check below runs in both cases.
                    bStop = !bStop;
                    if (bStop)
                    {
                        // Stays 0 when no NPC is selected; if more than one is selected, the last
                        // one in list order wins. mLoginNpcList needs at least three entries.
                        byte temp = 0;
                        for (int i = 0; i < 3; ++i)
                        {
                            if (TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().bSelect)
                            {
                                temp = TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().GetNpcIndex();
                            }
                        }
                        TCreatPlayerManager.Self.mSelectBtnUI.SelectBtnEvent(TCreatPlayerManager.Self.mSelectBtnUI.GetRoleData(temp));
                    }
                    if (TCreatPlayerManager.Self.mSortInfoUI.bCreatePlayerSuccess == true)
                    {
                        TLoginManager.Self.mUI.PlaySuccessAni();
                        //播放成功动画
                        bStartLogin = true;
                    }
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_FIGHT)
                {
                    // The coroutine runs on MGameSys.Self rather than on this component.
                    MGameSys.Self.StartCoroutine(MMapChanSys.Self.ToGame());
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOGIN2_1)
                {
                    bLoginRootFinish = true;
                    TCutsceneMgr.Self.StartCutscene(TCutsceneType.CY_LOGIN2_2);
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOGIN2_3)
                {
                    // Fixed world pose for the 3D camera once CY_LOGIN2_3 ends, before name
                    // selection opens.
                    MGameSys.Self.mCamera3D.transform.position = new Vector3(-3.382856f, -16.06098f, 6.330591f);
                    MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(14.15587f, 261.4809f, 0.0f);
                    TCreatPlayerManager.Self.mSelectBtnUI.PlayerNameToSelectBtn();
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_CAOCAO2 || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_SUNQUAN2 || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LIUBEI2)
                {
                    bStop = !bStop;
                    if (bStop)
                    {
                        byte temp = 0;
                        for (int i = 0; i < 3; ++i)
                        {
                            if (TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().bSelect)
                            {
                                temp = TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().GetNpcIndex();
                            }
                        }
                        TCreatPlayerManager.Self.mSelectBtnUI.SelectBtnEvent(TCreatPlayerManager.Self.mSelectBtnUI.GetRoleData(temp));
                    }
                    if (TCreatPlayerManager.Self.mSortInfoUI.bCreatePlayerSuccess == true)
                    {
                        TLoginManager.Self.mUI.PlaySuccessAni();
                        //播放成功动画
                        bStartLogin = true;
                    }
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOGIN3_1)
                {
                    // This segment starts no further cutscene. It marks the leader NPC finished,
                    // sets the camera's local pose with a 100 degree field of view, and frees its
                    // own prefab so the countdown block stops running.
                    bLoginRootFinish = true;
                    TLoginManager.Self.mUI.SetLoginLeaderNPCFinishState();
                    MGameSys.Self.mCamera3D.transform.localPosition = new Vector3(-2.286493f, -13.50303f, 8.049978f);
                    MGameSys.Self.mCamera3D.transform.localRotation = Quaternion.Euler(new Vector3(2.439026f, 157.54f, 0.0f));
                    MGameSys.Self.mCamera3D.fieldOfView = 100f;
                    TCutsceneMgr.Self.mCutsceneUI.FreeActiveCR();
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LOGIN3_2)
                {
                    MGameSys.Self.mCamera3D.transform.position = new Vector3(2.074051f, -17f, 12.4564f);
                    MGameSys.Self.mCamera3D.transform.eulerAngles = new Vector3(21.11621f, 180.5614f, 0.0f);
                    // Returns the field of view to 60 from the 100 set after CY_LOGIN3_1.
                    MGameSys.Self.mCamera3D.fieldOfView = 60f;
                    TCreatPlayerManager.Self.mSelectBtnUI.PlayerNameToSelectBtn();
                }
                else if (TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_CAOCAO3 || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_SUNQUAN3 || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LIUBEI3 || TCutsceneMgr.Self.mCutsceneType == TCutsceneType.CY_LUIBU3)
                {
                    bStop = !bStop;
                    if (bStop)
                    {
                        byte temp = 0;
                        // This set scans four NPC entries instead of three, so mLoginNpcList needs
                        // at least four.
                        for (int i = 0; i < 4; ++i)
                        {
                            if (TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().bSelect)
                            {
                                temp = TLoginManager.Self.mUI.mLoginNpcList[i].GetComponent<TNpcTouch>().GetNpcIndex();
                            }
                        }
                        TCreatPlayerManager.Self.mSelectBtnUI.SelectBtnEvent(TCreatPlayerManager.Self.mSelectBtnUI.GetRoleData(temp));
                    }
                    if (TCreatPlayerManager.Self.mSortInfoUI.bCreatePlayerSuccess == true)
                    {
                        TLoginManager.Self.mUI.PlaySuccessAni();
                        //播放成功动画
                        bStartLogin = true;
                    }
                }
            }
        }
        // Sits outside the cutscene block, so the delay keeps counting after the prefab has been
        // freed.
        if (bStartLogin)
        {
            mDelayLoginFinishTime -= Time.deltaTime;
            if (mDelayLoginFinishTime <= 0.0f)
            {
                bStartLogin = false;
                // Sent once, when the 3 second delay runs out.
                GMsgCommon.Send_CreateLookAnimaFin_Msg();
            }
        }
    }

    public void Init()
    {
    }

    public void Free()
    {
        // Destroys the host GameObject that TCutsceneMgr.Init created for this component.
        Destroy(gameObject);
    }

    public void PlayCutscene()
    {
        if (mCutscene == null)
        {
            Debug.Log("Can not be found Cutscene!!");
            return;
        }
        // Arms the countdown with the cutscene's full length, for example 5 seconds, so the ending
        // branch in Update runs about 5 seconds after this call.
        mCloseCutsceneTime = mCutscene.GetTotalTime();
        bSetActive = true;
        mCutscene.playing = false;
        mCutscene.Play();
    }

    public void RewindPlayCutscene()
    {
        if (mCutscene == null)
        {
            Debug.Log("Can not be found Cutscene!!");
            return;
        }
        // Rewinds before Play so the cutscene restarts from the beginning, then re-arms the
        // countdown with the full length.
        mCutscene.Rewind();
        mCutscene.Play();
        mCloseCutsceneTime = mCutscene.GetTotalTime();
        bSetActive = true;
    }

    /// <summary>
    /// Returns early when no prefab exists, leaving mCutscene as it was. Otherwise it destroys the
    /// prefab and its Cutscene component and clears both references. StartCutscene calls it before
    /// it builds the next prefab.
    /// </summary>
    public void FreeActiveCR()
    {
        if (mActiveCRObj == null)
        {
            return;
        }
        Destroy(mActiveCRObj);
        // Goes through TCutsceneMgr.Self.mCutsceneUI, which is this same instance when
        // TCutsceneMgr.Init created it.
        TCutsceneMgr.Self.mCutsceneUI.mActiveCRObj = null;
        Destroy(mCutscene);
        mCutscene = null;
    }

    /// <summary>
    /// Builds the prefab at a world position, keeps the prefab's own scale, takes its Cutscene
    /// through the "Cutscene_Active" lookup, and attaches it with AddChild. It does not free a
    /// previous prefab, so callers run FreeActiveCR first, as StartCutscene does.
    /// </summary>
    public void SetACR(string iCRName, Vector3 iPos)
    {
        mActiveCRObj = GBuild.BuildPrefab(iCRName);
        mActiveCRObj.transform.position = iPos;
        mCutscene = mActiveCRObj.gameObject.GetComponent<Cutscene>("Cutscene_Active");
        TCutsceneMgr.Self.mCutsceneUI.AddChild(mActiveCRObj);
    }

    /// <summary>
    /// Same as the two-argument overload, but also sets localScale; TCutsceneMgr passes (2, 1, 2)
    /// here.
    /// </summary>
    public void SetACR(string iCRName, Vector3 iPos, Vector3 iScale)
    {
        mActiveCRObj = GBuild.BuildPrefab(iCRName);
        mActiveCRObj.transform.position = iPos;
        mActiveCRObj.transform.localScale = iScale;
        mCutscene = mActiveCRObj.gameObject.GetComponent<Cutscene>("Cutscene_Active");
        TCutsceneMgr.Self.mCutsceneUI.AddChild(mActiveCRObj);
    }

    /// <summary>
    /// Returns 0 when no cutscene is loaded.
    /// </summary>
    public float GetTotalTime()
    {
        if (mCutscene != null)
        {
            return mCutscene.GetTotalTime();
        }
        return 0.0f;
    }

    public bool GetStop()
    {
        return bStop;
    }

    public bool GetActive()
    {
        return bSetActive;
    }
}
