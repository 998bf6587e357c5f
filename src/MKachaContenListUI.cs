/*
 * Builds and shows a scrollable grid of soldier icons for a Kacha content list, then routes a tap
 * on an icon to the soldier info screen. Init must run first, because it creates the clipped
 * draggable panel, the grid and mSoldierList that later calls use. ToKachaContentList gathers
 * unique, non-zero soldier IDs from TKachaContentManager rows according to the static
 * mKachaContenListMode, then creates one clickable icon per ID before showing the view. Leaving
 * back toward the Kacha or card package screen destroys the icons and empties the ID list, but a
 * trip to soldier info and back keeps them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MKachaContenListUI : MBaseUI 
{
    /// <summary>
    /// Unique soldier IDs in display order; each entry becomes one icon, and mObjAy holds the icon
    /// created for the ID at the same index.
    /// </summary>
    List<int> mSoldierList;
    /// <summary>
    /// Icon objects from the last SetContent run; ClearContent destroys them and nulls the slots
    /// but keeps the array length.
    /// </summary>
    GameObject[] mObjAy;
    UIGrid mGrid;
    UIDraggablePanel mDragPanel;
    /// <summary>
    /// Static, so the caller sets it before ToKachaContentList; SetSoldierListID reads it to pick
    /// which ID columns to collect.
    /// </summary>
    public static eKachaContentMode mKachaContenListMode;
    /// <summary>
    /// ID of the last tapped icon, kept in a field because the info screen may be opened only after
    /// BuildSoldierInfoUI finishes.
    /// </summary>
    int mSelectID;

    public MKachaContenListUI()
    {

    }

    /// <summary>
    /// Creates the view hierarchy: a soft-clipped UIPanel with a UIDraggablePanel, and under it a
    /// UIGrid with a large collider for dragging.
    /// </summary>
    public void Init()
    {
        mSoldierList = new List<int>();

        UIPanel aFrame = new GameObject("Frame").AddComponent<UIPanel>();
        aFrame.transform.parent = gameObject.transform;
        aFrame.LocalScale(Vector3.one);
        aFrame.LocalPostion(Vector3.zero);

        aFrame.clipping = UIDrawCall.Clipping.SoftClip;
        // Clip region centred at (250, -200), 700 wide and 560 tall; the 20-unit softness fades
        // icons at its edges.
        aFrame.clipRange = new Vector4(250f, -200f, 700f, 560f);
        aFrame.clipSoftness = new Vector2(20f, 20f);

        mDragPanel = aFrame.AddComponent<UIDraggablePanel>();
        // A zero x and z scale with y at 1 limits dragging to vertical scrolling.
        mDragPanel.scale = new Vector3(0, 1, 0);

        mGrid = new GameObject("Frame").AddComponent<UIGrid>();
        mGrid.transform.parent = mDragPanel.transform;
        mGrid.LocalScale(Vector3.one);
        mGrid.LocalPostion(Vector3.zero);
        // Five 120-unit cells per row give a 600-unit-wide grid inside the 700-unit clip width; 12
        // icons, for example, fill three rows.
        mGrid.maxPerLine = 5;
        mGrid.cellHeight = 120;
        mGrid.cellWidth = 120;
        mGrid.sorted = false;

        // This tall collider lets a drag that starts on empty space between icons still reach the
        // draggable panel through UIDragPanelContents.
        BoxCollider collider = mGrid.AddComponent<BoxCollider>();
        collider.center = new Vector3(225,-3000,0);
        collider.size = new Vector3(800,8000,0);
        UIDragPanelContents uiDrag = mGrid.AddComponent<UIDragPanelContents>();
        uiDrag.draggablePanel = mDragPanel;

    }

    public void Free()
    {
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Collects IDs, then waits for every icon to be built before showing the view, so the grid is
    /// complete when it appears; TConnectManager is opened with true before this work and with
    /// false after it.
    /// </summary>
    public IEnumerator ToKachaContentList()
    {
        TConnectManager.Self.Open(true);
        SetSoldierListID();
        yield return StartCoroutine(SetContent());
        TConnectManager.Self.Open(false);

        TMainUIManger.Self.mUI.mNowUI = this;
        Show();

        // Passes the name of KachaContentListToKacha as a string, so that method and this string
        // must be renamed together.
        TMainUIManger.Self.BackBtn("KachaContentListToKacha", gameObject,TUITextManager.Self.GetUIText(200913));
    }

    /// <summary>
    /// Hides this view and reactivates the screen matching MKachaUI.mKachaMode; for any other mode
    /// nothing is reactivated, but the icons are still cleared so the next visit rebuilds them.
    /// </summary>
    void KachaContentListToKacha()
    {
        UnShow();
        if (MKachaUI.mKachaMode == eKachaMode.Kacha)
        {
            TKachaManager.Self.mUI.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.RetrunBack(TKachaManager.Self.mUI.gameObject, "ToKacha");
        }
        else if (MKachaUI.mKachaMode == eKachaMode.CardPackage)
        {
            TCardPackageManager.Self.mUI.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.RetrunBack(TCardPackageManager.Self.mUI.gameObject, "ToCardPackage");
        }
        // Clearing here means a later ToKachaContentList starts from an empty list instead of
        // adding to the old icons.
        ClearContent();
        
    }

    /// <summary>
    /// Fills mSoldierList from every row of TKachaContentManager.Self.mData; it returns early
    /// without changes if that manager is absent.
    /// </summary>
    void SetSoldierListID()
    {
        if (TKachaContentManager.Self == null)
            return;
        
        if(mSoldierList == null)
            mSoldierList = new List<int>();
        
        // Candidate IDs in order: first the mode's own column for all rows, then any extra columns
        // for all rows, before zeros and duplicates are dropped.
        List<int> aList = new List<int>();
        //加入Bannerid Top7ID 8 9 10
        if (mKachaContenListMode == eKachaContentMode.Banner_1)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForBanner_1);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Banner_2)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForBanner_2);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_1)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_1);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_2)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_2);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_3)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_3);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_4)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_4);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_5)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_5);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_6)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_6);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_7)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_7);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_8)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_8);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_9)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_9);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        else if (mKachaContenListMode == eKachaContentMode.Pack_10)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_10);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        // These blocks use separate ifs rather than else if, but a mode equals at most one value,
        // so at most one block in the whole method runs; a mode matching none leaves aList empty.
        if (mKachaContenListMode == eKachaContentMode.Pack_11)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_11);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        if (mKachaContenListMode == eKachaContentMode.Pack_12)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_12);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        if (mKachaContenListMode == eKachaContentMode.Pack_13)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_13);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        if (mKachaContenListMode == eKachaContentMode.Pack_14)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_14);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
            {
                aList.Add(TKachaContentManager.Self.mData[i].IDForTop7);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor8);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor9);
                aList.Add(TKachaContentManager.Self.mData[i].IDFor10);
            }
        }
        // Pack_15 adds only its own column, with no extra top columns.
        if (mKachaContenListMode == eKachaContentMode.Pack_15)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_15);
        }
        // Pack_16 through Pack_20 add their own column and then their matching _Top10 column from
        // each row.
        if (mKachaContenListMode == eKachaContentMode.Pack_16)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_16);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_16_Top10);
        }
        if (mKachaContenListMode == eKachaContentMode.Pack_17)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_17);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_17_Top10);
        }
        if (mKachaContenListMode == eKachaContentMode.Pack_18)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_18);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_18_Top10);
        }
        if (mKachaContenListMode == eKachaContentMode.Pack_19)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_19);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_19_Top10);
        }
        if (mKachaContenListMode == eKachaContentMode.Pack_20)
        {
            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_20);

            for (int i = 0; i < TKachaContentManager.Self.mData.Length; i++)
                aList.Add(TKachaContentManager.Self.mData[i].IDForPack_20_Top10);
        }

        //排除重覆
        for (int i = 0; i < aList.Count; i++)
        {
            // A zero ID starts marked as skipped, so it is never added even when mSoldierList is
            // empty and the inner loop does not run.
            bool aB = aList[i] == 0;
            // IDs already in mSoldierList, including ones left from earlier calls, are skipped;
            // for candidates [5, 0, 5, 7] and an empty list the result is [5, 7].
            for (int j = 0; j < mSoldierList.Count; j++)
            {
                if (mSoldierList[j] == aList[i] || aList[i] == 0)
                {
                    aB = true;
                    break;
                }

            }
            if (!aB)
            {
                mSoldierList.Add(aList[i]);
            }
        }

    }

    /// <summary>
    /// Builds one icon per ID under the grid, in list order, waiting for each picture to load
    /// before the next icon starts.
    /// </summary>
    IEnumerator SetContent()
    {
        // With no IDs it stops before resizing, so mObjAy stays as it was and the grid is not
        // repositioned.
        if (mSoldierList.Count == 0)
            yield break;
        
        // Array.Resize creates the array when mObjAy is null and otherwise resizes it to match the
        // list.
        System.Array.Resize<GameObject>(ref mObjAy, mSoldierList.Count);

        for (int i = 0; i < mSoldierList.Count; i++)
        {
            mObjAy[i] = new GameObject("Soldier");
            mObjAy[i].transform.parent = mGrid.transform;
            mObjAy[i].LocalScale(Vector3.one);


            // The picture is loaded before the collider and handlers are added, so each icon is
            // fully set up before the loop moves on.
            yield return StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mObjAy[i], mSoldierList[i]));

            BoxCollider aBox = mObjAy[i].AddComponent<BoxCollider>();
            aBox.size = new Vector3(100, 100, 1);
            // A 100 by 100 hit area fits inside the 120-unit cell, shifted slightly from the
            // icon's centre.
            aBox.center = new Vector3(-10, 5, 0);

            // MItem carries the soldier ID that SoldierInfoEvent reads back from the clicked
            // object.
            mObjAy[i].AddComponent<MItem>().mID = mSoldierList[i];

            // Lets a drag that starts on an icon scroll the panel rather than being taken by the
            // icon.
            UIDragPanelContents aDrag = mObjAy[i].AddComponent<UIDragPanelContents>();
            aDrag.draggablePanel = mDragPanel;

            // On click, NGUI sends the SoldierInfoEvent message with the clicked icon to this
            // view's gameObject, so that method name must match this string.
            UIButtonMessage aBtnEvent = mObjAy[i].AddComponent<UIButtonMessage>();
            aBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
            aBtnEvent.target = gameObject;
            aBtnEvent.functionName = "SoldierInfoEvent";
        }

        // Repositioning runs once, after all icons exist, to lay them out in rows of five;
        // ResetPosition then moves the scroll back to the start.
        mGrid.Reposition();
        mDragPanel.ResetPosition();

    }

    /// <summary>
    /// Destroys every icon still present and replaces mSoldierList with a new empty list; it
    /// expects mSoldierList to exist, since Init creates it.
    /// </summary>
    public void ClearContent()
    {
        if (mObjAy != null)
        {
            for(int i=0;i<mObjAy.Length;i++)
            {
                if(mObjAy[i]!=null)
                {
                    GameObject.Destroy(mObjAy[i]);
                    mObjAy[i] = null;
                }
            }
        }
        mSoldierList.Clear();
        mSoldierList = new List<int>();
    }

    /// <summary>
    /// Saves the clicked icon's ID first, then either opens soldier info at once or builds
    /// TSoldierInfoListManager and opens it when done.
    /// </summary>
    void SoldierInfoEvent(GameObject iObj)
    {
        mSelectID = iObj.GetComponent<MItem>().mID;

        if (TSoldierInfoListManager.Self == null)
            StartCoroutine(BuildSoldierInfoUI());
        else
            OpenSoldierInfoUI();
        
    }

    /// <summary>
    /// Init runs through MGameSys.DoStartCoroutine, with TConnectManager opened with true before it
    /// and false after, and the info screen opens only after Init finishes.
    /// </summary>
    IEnumerator BuildSoldierInfoUI()
    {
        TConnectManager.Self.Open(true);
        yield return MGameSys.DoStartCoroutine(TSoldierInfoListManager.Init());
        TConnectManager.Self.Open(false);
        OpenSoldierInfoUI();
    }

    /// <summary>
    /// Hands mSelectID to the info UI before it is shown; the string "KachaToSoldierInfoList" is
    /// what RetrunBack receives for coming back here.
    /// </summary>
    void OpenSoldierInfoUI()
    {
        TSoldierInfoListManager.Self.mUI.SetKachaSoldierID(mSelectID);
        UnShow();
        TSoldierInfoListManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TSoldierInfoListManager.Self.mUI.gameObject, "KachaToSoldierInfoList");
    }

    /// <summary>
    /// Returns from soldier info without rebuilding: the icons and mSoldierList were not cleared on
    /// the way out, so showing the view again reuses them, and the back button is registered once
    /// more.
    /// </summary>
    public void SoldierInfoListToKachaContentList()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();

        TMainUIManger.Self.BackBtn("KachaContentListToKacha", gameObject,TUITextManager.Self.GetUIText(200913));
    }
}
