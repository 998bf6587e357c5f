/*
 * Shows the guild boss stages held in the static sBossDataL as a scrolling grid and routes a tap
 * on a stage to the next step. Init hides a row template and starts BuildList, which sorts the
 * list by ID and clones one row per entry. A row's MItem index points into the sorted list.
 * BossSelect uses that index either to open the stage with a key or to hand it to the
 * resource-select popup, which also reads the other static counts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MGuildFightListUI : MBaseUI
{
	public static ushort sKeyCount;
    public static int sGuildGlory;
    public static byte sGloSpendTime;
    public static int sGuildRes;
    public static byte sResSpendTime;
    public static List<ListData> sBossDataL = new List<ListData>();

    private UIGrid mGrid;
    private GameObject mBossObj;

    private MItem[] mItemAy;
    private int mTargetIndex;

    public void Init()
    {
        GetComponent<UIPanel>("Frame").clipRange = new Vector4(0, -180f, 650f, 515f);

        mGrid = GetComponent<UIGrid>("Frame");
        mGrid.sorted = false;

        //ListObj
        mBossObj = FindChild("Frame/Frame").gameObject;
        GameObject vPic = new GameObject("BossPic");
        mBossObj.AddChild(vPic);
        vPic.transform.localPosition = new Vector3(-227.0761f, -6.488022f, 0);
        vPic.transform.localScale = new Vector3(1, 1, 1);

        mBossObj.SetActive(false);

        //建列表
        MGameSys.DoStartCoroutine(BuildList());
    }

    public void Free()
    {
        Destroy(this.gameObject);
    }

    public void ToFightList()
    {
        GetComponent<UILabel>("KeyNumber/Label").text = sKeyCount.ToString();
		this.gameObject.SetActive(true);
		TMainUIManger.Self.mUI.mNowUI = this;
        this.Show();

        TMainUIManger.Self.BackBtn("ToGuildLobby", TGuildMainManager.Self.mUI.gameObject, TUITextManager.Self.GetUIText(101100));
    }

    IEnumerator BuildList()
    {
		int vCount = sBossDataL.Count;

        //*SORTING*
        sBossDataL.Sort(SortByID);

        int i = 0;

        while (i < vCount)
        {
            GameObject vBossObj = GBuild.BuildGameObject(mBossObj);
            vBossObj.transform.parent = mGrid.transform;
            vBossObj.transform.localPosition = Vector3.zero;
            vBossObj.transform.localScale = Vector3.one;

            vBossObj.GetComponent<TextMesh>("Word_WarName").text = sBossDataL[i].Name.ToHtmlColor("#FFFF98");
            // The level is the last digit of the ID, with 0 shown as 10: ID 23 gives LV.3 and ID
            // 30 gives LV.10.
            vBossObj.GetComponent<TextMesh>("Word_WarLevel").text = ("LV." + ((sBossDataL[i].ID % 10 == 0) ? 10 : (sBossDataL[i].ID % 10))).ToHtmlColor("#FFFF98");
            vBossObj.AddComponent<MItem>().mIdx = i;
            vBossObj.AddComponent<UIEventListener>().onClick += BossSelect;

            GameObject vPic = vBossObj.FindChild("BossPic").gameObject;
            // Waiting on each picture makes the rows appear one at a time, and a row becomes
            // active only after its picture is set.
            yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(vPic, sBossDataL[i].PicID, true, false));

            vBossObj.SetActive(true);
            i++;
        }
        mGrid.repositionNow = true;
        //當數量少於4時，把拖曳屬性關閉
        if (vCount < 4) mGrid.GetComponent<UIDraggablePanel>().enabled = false;
    }

    //用UIEventListener委派出去
    void BossSelect(GameObject iObj)
    {
        mTargetIndex = iObj.GetComponent<MItem>().mIdx;

        // With at least one key, the player confirms in a two-button box that opens the stage by
        // key. With no keys, the resource-select popup is filled for this index and shown instead.
        if (MGuildFightListUI.sKeyCount > 0)
        {
            TInfoBoxData vData = new TInfoBoxData(
            eBoxType.TwoBtn,
            TUITextManager.Self.GetUIText(101000),
            TUITextManager.Self.GetUIText(101001),
            string.Empty,
            string.Format(TUITextManager.Self.GetUIText(101102), MGuildFightListUI.sKeyCount) + "\n" + TUITextManager.Self.GetUIText(101103),
            OpenBossStageByKey,
            null
            );

            MInfoBox.Self.ShowBox(vData);
        }
        else
        {
            TGuildResourceSelectManager.Self.mUI.SetData(mTargetIndex);
            TGuildResourceSelectManager.Self.mUI.ShowBox();
        }
    }

    void OpenBossStageByKey()
    {
        // The last argument, 1, is used for a key opening; MGuildResourceSelectUI sends 2 for
        // glory and 3 for resource through the same message.
        GMsgPVP.Send_GuildBoss_Msg(5, sBossDataL[mTargetIndex].ID, 1);
    }

    #region data struct
    /// <summary>
    /// Read-only record of one boss stage. The constructor takes ID first and name second, then
    /// picture, then GloCost and GloTime, then ResCost and ResTime.
    /// </summary>
    public struct ListData
    {
        private string mName;
        private int mID;
        private int mGloCost;
        private byte mGloTime;
        private int mResCost;
        private byte mResTime;
        private int mPicID;

        public ListData(int iId, string iName, int iPicID, int iGloCost, byte iGloTime, int iResCost, byte iResTime)
        {
            this.mName = iName;
            this.mID = iId;
            this.mPicID = iPicID;
            this.mGloCost = iGloCost;
            this.mGloTime = iGloTime;
            this.mResCost = iResCost;
            this.mResTime = iResTime;
        }

        public string Name
        {
            get { return mName; }
        }

        public int ID
        {
            get { return mID; }
        }

        public int GloCost
        {
            get { return mGloCost; }
        }

        public byte GloTime
        {
            get { return mGloTime; }
        }

        public int ResCost
        {
            get { return mResCost; }
        }

        public byte ResTime
        {
            get { return mResTime; }
        }

        public int PicID
        {
            get { return mPicID; }
        }
    }
    #endregion

    #region Sorting
    static int SortByID(ListData Data1, ListData Data2)
    {
        return Data1.ID - Data2.ID;
    }
    #endregion
}
