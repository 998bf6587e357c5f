/*
 * Drives a map screen of up to eleven city buttons, each with up to eight district buttons, from
 * which the player picks one war in the TFileWar tables. Awake sizes the arrays and picks a
 * starting city from the player's RubuMID progress; Init must run afterwards to wire the buttons,
 * tweens and story text, and to find the war kind whose first war has WKD 8. Clicking an unlocked
 * city selects it, a second click zooms the map in and opens the city UI, and the back button
 * reverses the zoom. The selection fields index
 * TFileWar.Self.mWarIDAy[mWarKind].War[mSelectCity].SecondWarAy[mSelectDistrict] throughout, and
 * Update types the selected war's story one character at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MLubuWarUI : MBaseUI
{
    /// <summary>
    /// UI references for one city slot: its click target, its district buttons and their completion
    /// marks, the frame shown while zoomed in, its building sprite and its energy label.
    /// </summary>
    public struct TCity
    {
        public UIButtonMessage CityEvent;
        public UIButtonMessage[] DistrictEvent;
        public GameObject       Reel;
        public GameObject[]     DistrictMark;
        public UISprite         CityPic;
        public UILabel          Energy;
    }

    public struct TDistrict
    {
        public UIButtonMessage[] District;
    }

    /// <summary>
    /// One entry per city slot; slots whose WarBtn_n child is absent keep null references, which
    /// later loops test through CityEvent or CityPic.
    /// </summary>
    TCity[] mCity;

    GameObject          mLubuMap;
    /// <summary>
    /// Captured in Init before any tween runs, so CityToLubuWar and ResetLubuMapSize can restore
    /// the unzoomed map.
    /// </summary>
    Vector3             mLubuMapOriginalPosition;
    Vector3             mLubuMapOriginalScale;
    TweenScale          mLubuMapTweenScale;
    TweenPosition       mLubuMapTweenPosition;

    int                 mCityCount;
    /// <summary>
    /// Zero-based city index, while mCityID is always mSelectCity + 1 after a selection and names
    /// the P_ anchor used for zooming.
    /// </summary>
    int                 mSelectCity;

    TextMesh            mCityStory;
    int                 mCityID;
    /// <summary>
    /// Stays -1 until Init finds a matching war kind; GetStory and SetMainWarSchedule do nothing
    /// while it is negative.
    /// </summary>
    int                 mWarKind;
    bool                mhaveWar;
    //Story
    String              mCityStoryStr;
    /// <summary>
    /// Number of characters already typed into mCityStoryStr; it is set back to 0, with the string
    /// cleared, whenever the city or district changes, so the new story restarts from its first
    /// character.
    /// </summary>
    int                 mStoryStrCount;
    bool                mStartShowStory;
    /// <summary>
    /// Time gathered since the last typed character; one character is added each time it reaches
    /// 0.03 seconds.
    /// </summary>
    float               mWordTime;
    /// <summary>
    /// Duration in seconds of the zoom tweens, also the wait before the city UI appears.
    /// </summary>
    float               mMoveTime;

    GameObject          mStoryObj;

    //War
    int                 mSelectDistrict;
    int                 mDistrictCount;

    #region Property
    public int SelectCity
    {
        get { return mSelectCity; }
    }

    public int WarKind
    {
        get { return mWarKind; }
    }

    public int District
    {
        get { return mSelectDistrict; }
    }
    #endregion 

    /// <summary>
    /// With RubuMID 0 the start is city 0; otherwise the recorded war, or its NextWarID war when
    /// that is nonzero, supplies WID and the city index is WID - 1. Example: a recorded war with
    /// NextWarID 0 and WID 3 selects index 2 and sets mCityID to 3.
    /// </summary>
    void Awake()
    {
        mStartShowStory = false;

        //LubuWar初始化，求職路線
        mWarKind = -1;

        if (GManData.mPlayer.RubuMID != 0)
        {
            TFileWarDataC aEndWar = TFileWar.Self.FindWar(GManData.mPlayer.RubuMID);
            if (aEndWar.NextWarID == 0)
            {
                mSelectCity = aEndWar.WID - 1;
            }
            else
            {
                TFileWarDataC aEndNextWar = TFileWar.Self.FindWar(aEndWar.NextWarID);
                mSelectCity = aEndNextWar.WID - 1;
            }
        }
        else
        {
            mSelectCity = 0;
        }       


        mCityID         = mSelectCity + 1; 
        mhaveWar        = false;

        mCityStoryStr           = string.Empty;
        mStoryStrCount          = 0;
        mWordTime               = 0f;
        mMoveTime               = 0.5f;

        mSelectDistrict         = 0;

        // Fixed slot counts; Init fills only the slots whose named children exist in the loaded
        // UI.
        mCityCount              = 11;
        mDistrictCount          = 8;

        mCity                   = new TCity[mCityCount];

        for (int i = 0; i < mCityCount; i ++)
        {
            mCity[i].DistrictEvent  = new UIButtonMessage[mDistrictCount];
            mCity[i].DistrictMark   = new GameObject[mDistrictCount];
        }
    }

    /// <summary>
    /// Must run after Awake, because it writes into the arrays Awake allocates. The tweens are
    /// added disabled, linear and one-shot, and the map's transform is captured before either runs.
    /// </summary>
    public void Init()
    {
        GetComponent<UIDraggablePanel>().enabled = false;

        //LuBu Map
        mLubuMap                    = this.FindChild("MapFrame/Map").gameObject;
        mLubuMapOriginalScale       = mLubuMap.transform.localScale;
        mLubuMapOriginalPosition    = mLubuMap.transform.localPosition;
        mLubuMapTweenScale          = mLubuMap.AddComponent<TweenScale>();
        mLubuMapTweenScale.method   = UITweener.Method.Linear;
        mLubuMapTweenScale.style    = UITweener.Style.Once;
        mLubuMapTweenScale.enabled  = false;
        mLubuMapTweenPosition       = mLubuMap.AddComponent<TweenPosition>();
        mLubuMapTweenPosition.method = UITweener.Method.Linear;
        mLubuMapTweenPosition.style  = UITweener.Style.Once;
        mLubuMapTweenPosition.enabled = false;

        //Story

        mStoryObj                   = this.FindChild("MapFrame/InfoFrame").gameObject;
        mCityStory                  = this.GetComponent<TextMesh>("MapFrame/InfoFrame/Word");
        TDynamicTextManager.Self.AddFont(mCityStory);
        mCityStory.text             = string.Empty;
        mCityStory.characterSize *= 0.857142857f;

        #region Check有沒有求職路線
        // Takes the first war kind whose first city's first district war has WKD 8. If none
        // matches, text 200016 is shown here and again on every city click, and no buttons are
        // wired.
        for (int i = 0; i < TFileWar.Self.mWarIDAy.Length; i++)
        {
            int aWarIndex = TFileWar.Self.mWarIDAy[i].War[0].SecondWarAy[0];

            if (TFileWar.Self.mWar.FindData(aWarIndex).WKD == 8)
            {
                mWarKind = i;
                mhaveWar = true;
                break;
            }
        }
        #endregion
        #region 沒有開啟路線
        if (!mhaveWar)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200016), string.Empty, null);
        }
        #endregion

        if (mWarKind >= 0)
        {
            for (int i = 0; i < mCityCount; i ++)
            {
                // Button names are one-based (WarBtn_1 to WarBtn_11) while the array is
                // zero-based; MItem.mIdx keeps the zero-based index for CityEvent to read back.
                if (this.FindChild("MapFrame/Map/WarBtn_" + (i + 1)) != null)
                {
                    mCity[i].CityEvent              = this.AddComponent<UIButtonMessage>("MapFrame/Map/WarBtn_" + (i + 1));
                    mCity[i].CityEvent.trigger      = UIButtonMessage.Trigger.OnClick;
                    mCity[i].CityEvent.target       = gameObject;
                    mCity[i].CityEvent.functionName = "CityEvent";
                    mCity[i].CityEvent.AddComponent<MItem>().mIdx = i;

                    mCity[i].Reel                   = mCity[i].CityEvent.FindChild("Frame").gameObject;
                    mCity[i].Reel.SetActive(false);
                    mCity[i].CityPic                = mCity[i].CityEvent.GetComponent<UISprite>("Bg/Building");
                    mCity[i].Energy                 = mCity[i].CityEvent.GetComponent<UILabel>("Bg/Word_STA");
                    mCity[i].Energy.gameObject.SetActive(false);

                    for (int k = 0; k < mDistrictCount; k ++)
                    {
                        if (mCity[i].CityEvent.FindChild("Frame/War/War/Btn_" + (k + 1)) != null)
                        {
                            // Each district reports only its own index k, so DistrictEvent pairs
                            // it with mSelectCity to find the war.
                            mCity[i].DistrictEvent[k]                 = mCity[i].CityEvent.AddComponent<UIButtonMessage>("Frame/War/War/Btn_" + (k + 1));
                            mCity[i].DistrictEvent[k].trigger         = UIButtonMessage.Trigger.OnClick;
                            mCity[i].DistrictEvent[k].target          = gameObject;
                            mCity[i].DistrictEvent[k].functionName    = "DistrictEvent";
                            mCity[i].DistrictEvent[k].AddComponent<MItem>().mIdx = k;
                            mCity[i].DistrictEvent[k].AddComponent<UIDragPanelContents>();

                            mCity[i].DistrictMark[k]    = mCity[i].DistrictEvent[k].FindChild("Mark").gameObject;
                        }
                    }
                }
            }
        }
    }
    public void Free()
    {
        Destroy(gameObject);
    }

    #region Event

    /// <summary>
    /// Refreshes city dimming and the back button, then lets Update begin typing the story.
    /// </summary>
    public void ToLubuWar()
    {
        ToLubuWarEnd();
        mStartShowStory     = true;
    }

    /// <summary>
    /// Back-button target set in ToLubuWarEnd: shows the war kind UI, passes ToWarKind to
    /// RetrunBack and hides this screen.
    /// </summary>
    void LubuWarToWarKind()
    {
        TWarKindManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TWarKindManager.Self.mUI.gameObject, "ToWarKind");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns the MWStoryID text of the selected city and district's war, or an empty string while
    /// no war kind was found, which makes Update return at once.
    /// </summary>
    string GetStory()
    {
        string aStr = string.Empty;

        if (mWarKind >= 0 && mSelectCity >= 0)
        {
            TFileWarDataC aWar      = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[mWarKind].War[mSelectCity].SecondWarAy[mSelectDistrict]);
            aStr                    = TUITextManager.Self.GetUIText(aWar.MWStoryID);
        }

        return aStr;
    }

    /// <summary>
    /// City 0 is always let through, other cities need CheckMainWarSchedule. The first click on a
    /// city only selects it; a click on the city already held in mCityID opens it via ToCity.
    /// Example: after Awake picks index 2, clicking WarBtn_3 (aID 2) opens the city at once.
    /// </summary>
    void CityEvent(GameObject iObj)
    {
        if (!mhaveWar)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200016), string.Empty, null);
            return;
        }

        int aID = iObj.GetComponent<MItem>().mIdx;

        if (aID != 0)
            if (!CheckMainWarSchedule(aID))
            {
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201092), TUITextManager.Self.GetUIText(200156), null); //敬請期待 // 尚無開啟
                return;
            }

        if (mSelectDistrict != 0)
        {
            mStoryStrCount      = 0;
            mCityStoryStr       = string.Empty;
        }
        mSelectDistrict = 0;

        if (mCityID == (aID + 1))
        {
            ToCity();
        }
        else
        {
            mCityID = aID + 1;   
            //Story
            if (mSelectCity != aID)
            {
                mSelectCity         = aID;
                mStoryStrCount      = 0;
                mCityStoryStr       = string.Empty;
            }
        }
    }


    /// <summary>
    /// Builds the city manager the first time through BuildCityUI and reuses it afterwards; both
    /// paths end in OpenCityUI.
    /// </summary>
    void ToCity()
    {
        if (TCityManager.Self == null)
        {
            StartCoroutine(BuildCityUI());
        }
        else
        {
            StartCoroutine(OpenCityUI());
        }
    }

    IEnumerator BuildCityUI()
    {
        // Brackets TCityManager.Init between Open(true, 1) and Open(false, 1) on the connect
        // manager, then starts OpenCityUI.
        TConnectManager.Self.Open(true, 1);
        yield return StartCoroutine(TCityManager.Init());
        TConnectManager.Self.Open(false, 1);
        StartCoroutine(OpenCityUI());
    }

    /// <summary>
    /// Hides the story, turns off the selected button's collider so it can't be clicked again,
    /// hides every other existing city, and refreshes district marks before zooming.
    /// </summary>
    IEnumerator OpenCityUI()
    {
        mStoryObj.SetActive(false);
        mCity[mSelectCity].CityEvent.GetComponent<BoxCollider>().enabled = false;
        for (int i = 0; i < mCity.Length; i ++)
        {
            if (mCity[i].CityEvent != null)
            {
                if (i != mSelectCity)
                    mCity[i].CityEvent.gameObject.SetActive(false);
            }
        }

        CheckSecondWarSchedule(mSelectCity);

        // The map tweens to scale 0.6 and moves by the offset from the selected button to anchor
        // P_<mCityID>, times 0.6 over the original x scale, times the original scale per axis.
        // Example: original scale 1, anchor (100, 0), button (300, 50) gives (-200, -50) times
        // 0.6, so the map moves by (-120, -30) from its original position, keeping the original z.
        float aRatio                    = 0;
        Vector3 aMapScale               = new Vector3(0.6f, 0.6f, 0.6f); 
        TweenScale.Begin(mLubuMap, mMoveTime, aMapScale);
        aRatio                          = 0.6f / mLubuMapOriginalScale.x;

        Vector3 aMovePos                = this.FindChild("MapFrame/Map/P_" + mCityID).localPosition;
        aMovePos                        = (aMovePos - mCity[mSelectCity].CityEvent.transform.localPosition) * aRatio;
        aMovePos                        = new Vector3(aMovePos.x * mLubuMapOriginalScale.x, aMovePos.y * mLubuMapOriginalScale.y, mLubuMapOriginalPosition.z);
        aMovePos                        = new Vector3(mLubuMapOriginalPosition.x + aMovePos.x, mLubuMapOriginalPosition.y + aMovePos.y, mLubuMapOriginalPosition.z);
        TweenPosition.Begin(mLubuMap, mMoveTime, aMovePos);

        // Passes ToCityEnd by name to the main UI's RetrunBack, the same pattern each transition
        // on this screen uses.
        TMainUIManger.Self.mUI.RetrunBack(gameObject, "ToCityEnd");

        // The city frame, city UI and energy label appear only after the zoom time has passed.
        yield return new WaitForSeconds(mMoveTime);
        mCity[mSelectCity].Reel.SetActive(true);
        TCityManager.Self.mUI.gameObject.SetActive(true);
        TCityManager.Self.mUI.SetContent();
        SetEnergy();
    }

    /// <summary>
    /// Writes text 10008, a colon and the ENG value of the selected district's war onto the
    /// selected city's label and shows it.
    /// </summary>
    void SetEnergy()
    {
        TFileWarDataC aWar      = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[mWarKind].War[mSelectCity].SecondWarAy[mSelectDistrict]);
        mCity[mSelectCity].Energy.text = TUITextManager.Self.GetUIText(10008) + ":" + aWar.ENG.ToString();
        mCity[mSelectCity].Energy.gameObject.SetActive(true);
    }

    /// <summary>
    /// Sets the back button to call CityToLubuWar, labelled with the selected war's MWNID text.
    /// </summary>
    void ToCityEnd()
    {
        TFileWarDataC aWar      = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[mWarKind].War[mSelectCity].SecondWarAy[mSelectDistrict]);
        TMainUIManger.Self.BackBtn("CityToLubuWar", gameObject, TUITextManager.Self.GetUIText(aWar.MWNID));
    }

    /// <summary>
    /// Reverses OpenCityUI: hides the city UI, restores the buttons, tweens the map back to the
    /// captured scale and position, then passes ToLubuWarEnd to RetrunBack.
    /// </summary>
    void CityToLubuWar()
    {
        TCityManager.Self.mUI.gameObject.SetActive(false);
        ResetLubuWarUI();

        TweenScale.Begin(mLubuMap, mMoveTime, mLubuMapOriginalScale);
        TweenPosition.Begin(mLubuMap, mMoveTime, mLubuMapOriginalPosition);

        TMainUIManger.Self.mUI.RetrunBack(gameObject, "ToLubuWarEnd");
    }

    /// <summary>
    /// Undoes OpenCityUI's changes for the selected city and shows every other existing city again.
    /// </summary>
    void ResetLubuWarUI()
    {
        mCity[mSelectCity].Reel.SetActive(false);
        mCity[mSelectCity].CityEvent.GetComponent<BoxCollider>().enabled = true;
        mStoryObj.SetActive(true);
        for (int i = 0; i < mCity.Length; i++)
        {
            if (mCity[i].CityEvent != null)
            {
                if (i != mSelectCity)
                    mCity[i].CityEvent.gameObject.SetActive(true);
            }
        }
        mCity[mSelectCity].Energy.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same reset as CityToLubuWar, but snaps the map back at once instead of tweening.
    /// </summary>
    public void ResetLubuMapSize()
    {
        ResetLubuWarUI();
        mLubuMap.LocalPostion(mLubuMapOriginalPosition);
        mLubuMap.LocalScale(mLubuMapOriginalScale);
    }

    void ToLubuWarEnd()
    {
        SetMainWarSchedule();
        TMainUIManger.Self.BackBtn("LubuWarToWarKind", gameObject, TUITextManager.Self.GetUIText(200920)); //求職路線
    }

    /// <summary>
    /// Locked cities are greyed to 0.35 and unlocked ones set white; the loop starts at 1, so city
    /// 0 keeps its colour, matching CityEvent letting index 0 through.
    /// </summary>
    void SetMainWarSchedule()
    {
        if (mWarKind < 0)
            return;

        for (int i = 1; i < mCityCount; i ++)
        {
            if (mCity[i].CityPic == null)
                continue;

            if (CheckMainWarSchedule(i))
            {
                mCity[i].CityPic.color = new Color(1f, 1f, 1f);
            }
            else
            {
                mCity[i].CityPic.color = new Color(0.35f, 0.35f, 0.35f);
            }
        }
    }

    /// <summary>
    /// A city is unlocked only when RubuMID is nonzero, the city's first district war has a nonzero
    /// NextWarID, and the progress ID reaches that war's ID; progress is the recorded war's
    /// NextWarID when nonzero, else its own ID. Example: a recorded war with NextWarID 106 unlocks
    /// a city whose first war has ID 106 but not one with ID 107.
    /// </summary>
    bool CheckMainWarSchedule(int iCityIndex)
    {
        TFileWarDataC aWarA = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[mWarKind].War[iCityIndex].SecondWarAy[0]);
        if (GManData.mPlayer.RubuMID != 0)
        {
            TFileWarDataC aWarB = TFileWar.Self.FindWar(GManData.mPlayer.RubuMID);

            if (aWarA.NextWarID != 0)
            {
                if (aWarB.NextWarID == 0)
                {
                    if (aWarB.ID >= aWarA.ID)
                    {
                        return true;
                    }
                }
                else
                {
                    if (aWarB.NextWarID >= aWarA.ID)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Shows the mark of each district whose war ID is at or below the raw RubuMID and hides it
    /// otherwise; slots without a Mark object are skipped.
    /// </summary>
    public void CheckSecondWarSchedule(int iCityIndex)
    {
        for (int i = 0; i < TFileWar.Self.mWarIDAy[mWarKind].War[iCityIndex].SecondWarAy.Length; i ++)
        {
            TFileWarDataC aWar = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[mWarKind].War[iCityIndex].SecondWarAy[i]);
            if (mCity[iCityIndex].DistrictMark[i] != null)
            {
                if (GManData.mPlayer.RubuMID >= aWar.ID)
                {
                    mCity[iCityIndex].DistrictMark[i].SetActive(true);
                }
                else
                {
                    mCity[iCityIndex].DistrictMark[i].SetActive(false);
                }
            }
        } 
    }

    /// <summary>
    /// Same lock rule per district: with RubuMID 0 only city 0, district 0 opens; otherwise the
    /// district war's ID must not exceed the progress ID. A locked choice shows texts 201092 and
    /// 200156 and leaves the selection unchanged.
    /// </summary>
    void DistrictEvent(GameObject iObj)
    {
        int aID                         = iObj.GetComponent<MItem>().mIdx;
        TFileWarDataC aFighterWar       = TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[mWarKind].War[mSelectCity].SecondWarAy[aID]);

        #region Schedule
        if (GManData.mPlayer.RubuMID == 0)
        {
            if (mSelectCity != 0 || aID != 0)
            {
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201092), TUITextManager.Self.GetUIText(200156), null); 
                return;
            }
        }
        else
        {
            TFileWarDataC aWarData = TFileWar.Self.FindWar(GManData.mPlayer.RubuMID);

            if (aWarData.NextWarID == 0)
            {
                if (aWarData.ID < aFighterWar.ID)
                {
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201092), TUITextManager.Self.GetUIText(200156), null); 
                    return;
                }
            }
            else
            {
                if (aWarData.NextWarID < aFighterWar.ID)
                {
                    MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(201092), TUITextManager.Self.GetUIText(200156), null);
                    return;
                }
            }
        }
        #endregion
        

        // A new district restarts the story typing; content and energy are then refreshed for it.
        if (mSelectDistrict != aID)
        {
            mStoryStrCount      = 0;
            mCityStoryStr       = string.Empty;
        }
        mSelectDistrict = aID;

        #region Content
        if (TCityManager.Self != null)
        {
            TCityManager.Self.mUI.SetContent();
        }
        #endregion

        #region 體力
        SetEnergy();
        #endregion
    }


    /// <summary>
    /// Puts back the back button that ToCityEnd sets for the city view.
    /// </summary>
    void FreindHelpToLubuWar()
    {
        ToCityEnd();
    }

    #endregion

    /// <summary>
    /// DataLookIndex of the war at the current kind, city and district.
    /// </summary>
    public int StageIndex
    {
        get
        {
            return TFileWar.Self.FindWar(TFileWar.Self.mWarIDAy[mWarKind].War[mSelectCity].SecondWarAy[mSelectDistrict]).DataLookIndex;
        }
    }

    /// <summary>
    /// While mStartShowStory is set, adds one character per 0.03 seconds; the story is fetched
    /// again every frame, so a selection change with its reset count starts typing anew. The text
    /// goes through ToNewline with 75 for EN, 125 for TAI and 60 otherwise, then ToHtmlColor with
    /// white.
    /// </summary>
    void Update()
    {
        if (!gameObject.activeSelf) return;
                String aStr = string.Empty;   

                aStr = GetStory();
                Char[] aChar = aStr.ToCharArray();
                // Stops once every character is shown, until a reset sets the count back to 0.
                if (mStoryStrCount >= aChar.Length)
                    return;

                if (mStartShowStory)
                {
                    mWordTime   += Time.deltaTime;
                }

                if (mWordTime >= 0.03f)
                {
                    mWordTime       = 0;

                    mCityStoryStr   += aChar[mStoryStrCount];
                    if (mCityStory != null)
                    {
                        if (CSystem.cLanguage == "EN")
                        {
                            mCityStory.text = (mCityStoryStr.ToNewline(75)).ToHtmlColor("#ffffff");
                        }
                        else if (CSystem.cLanguage == "TAI")
                        {
                            mCityStory.text = (mCityStoryStr.ToNewline(125)).ToHtmlColor("#ffffff");
                        }
                        else
                        {
                            mCityStory.text = (mCityStoryStr.ToNewline(60)).ToHtmlColor("#ffffff");
                        }
                    }

                    mStoryStrCount ++;
                }
    }

}
