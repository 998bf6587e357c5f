/*
 * Builds and runs a scrollable reward list with two kinds of rows: pending gifts from
 * GManData.mGiftList, drawn first, and bonus rows from the TFileBonus table (or from
 * MNewUserGuide's prize table while the GMark.Is(GameMark, 1) test is false). Init sets up row 0
 * as a template, and BuildContent clones it into parallel arrays indexed by row. SetContent is a
 * coroutine guarded by mIsBuilding; it fills in text, stamps, lights and pictures, and hides rows
 * that have nothing to show. A click reaches ItemEvent or GiftEvent through UIButtonMessage, which
 * store the row in mSelectItem. GetBonusResult and GetGiftResult then read that field, apply the
 * reward and run SetContent again. Gift titles come from a list cached in GiftData.xml, which
 * ShowProcess updates from the web before it builds the rows.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MAwardUI : MBaseUI
{
    /// <summary>
    /// Local file that LoadXml reads and TextAssetToDataList rewrites, holding the ID-to-title list
    /// for gifts between sessions.
    /// </summary>
    private const string cXMLPath = "GiftData.xml";

    /// <summary>
    /// The row last clicked. GetBonusResult reads mIdx and mLevel from it, and GetGiftResult reads
    /// mIdx, so it must point at the claimed row when those methods run.
    /// </summary>
    public MItem                  mSelectItem;
    /// <summary>
    /// Row buttons; index 0 is the template found in Init, and every other entry is a clone made in
    /// BuildContent. Every array from here to mLightAy runs in parallel with this one, so index i
    /// in each of them belongs to the same row.
    /// </summary>
    private UIButtonMessage[]     mItemAy;
    /// <summary>
    /// Number of bonus rows. Init sets it from the bonus table size, so the default of 30 only
    /// matters if BuildContent runs before Init.
    /// </summary>
    private int                   mMaxCount = 30;
    private UIGrid                mGrid;
    private MDragUI               mDragUI;

    private TextMesh[]            mBonusTilteAy;
    private TextMesh[]            mBonusInfoAy;
    private TextMesh[]            mBonusConditionAy;
    private UISprite[]            mBonusPicAy;
    /// <summary>
    /// Per-row MItem data: mIdx is the gift-list index or the bonus-table index, mID the mark ID,
    /// mLevel the tier and mIsBool whether the row can be claimed now.
    /// </summary>
    private MItem[]               mItemDataAy;
    private UISprite[]            mStampAy;
    private ParticleSystem[]      mLightAy;

    /// <summary>
    /// Sprite names indexed directly by a bonus tier's IKind, so the array length must stay above
    /// the largest IKind in the table. Slots 6 and 7 are empty because those kinds are drawn with a
    /// Soldier object instead of a sprite.
    /// </summary>
    private readonly string[]     mKindToPicStr = 
    { 
        "0","ThingPic_0001", "ThingPic_0002", "ThingPic_0003", "ThingPic_0004", "ThingPic_0005",
        string.Empty,string.Empty,"ThingPic_0021", "ThingPic_0007", "ThingPic_0006", "ThingPic_0011",
        "ThingPic_0008", "STAPlusTool_0001", "STAPlusTool_0002", "STAPlusTool_0003"
    };

    /// <summary>
    /// Sprite names indexed directly by a gift's Kind, used the same way as mKindToPicStr. Slots 6
    /// to 12 are empty because kinds 5 to 12 are drawn with a Soldier object.
    /// </summary>
    private readonly string[] mKindToGiftStr = 
    { 
        "0",string.Empty,"ThingPic_0002", "ThingPic_0003", "ThingPic_0004", "ThingPic_0005",
        string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,string.Empty,
        string.Empty,"ThingPic_0001", "STAPlusTool_0001", "STAPlusTool_0002", "STAPlusTool_0003",
        "ThingPic_0021", "ThingPic_0011", "ThingPic_0044", "ThingPic_0006", "ThingPic_0045", "ThingPic_0033", "ThingPic_0036",
        "ThingPic_0042"
    };

    /// <summary>
    /// Count of rows that already exist. It starts at 1 because row 0 is the template, so
    /// BuildContent clones only from this index on.
    /// </summary>
    private int                     mNowItemNum = 1;
    /// <summary>
    /// Gift titles keyed by ID, filled by LoadXml and TextAssetToDataList. SetContent matches each
    /// gift's TextID against it.
    /// </summary>
    private List<TGiftWebData>      mGiftWebData;

    /// <summary>
    /// Sets up the template row and then builds all rows. It must run before ToAward or Show,
    /// because every other method indexes the arrays created here.
    /// </summary>
    public void Init()
    {
        mFrame_2 = transform.FindChild("Frame/Frame_2").gameObject;
        mThingPic = mFrame_2.GetComponent<UISprite>("Pic");
        if (mFrame_2 != null)
        {
            mFrame_2.SetActive(false);
        }
        // Bonus row count is the table size minus 3. For example, a table of 20 entries gives 17
        // rows, drawn from table items 0 to 16.
        mMaxCount = TFileBonus.Self.mData.Count - 3;
        mDragUI = this.AddComponent<MDragUI>();
        mDragUI.mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
        mGrid = this.GetComponent<UIGrid>("Frame");
        // The grid is turned off because rows are placed by hand at y = -130 * index in
        // BuildContent and SetContent.
        mGrid.enabled = false;

        // Each array starts with one slot for the template; BuildContent resizes them once the
        // final row count is known.
        mDragUI.mDragContentAy = new UIDragPanelContents[1];
        mStampAy = new UISprite[1];
        mItemDataAy = new MItem[1];
        mItemAy = new UIButtonMessage[1];
        mLightAy = new ParticleSystem[1];

        mItemAy[0] = this.AddComponent<UIButtonMessage>("Frame/Frame");
        // The collider is 130 units tall, matching the 130-unit row spacing used for placement and
        // drag limits, so clicks map to exactly one row.
        mItemAy[0].GetComponent<BoxCollider>().size = new Vector3(650, 130, 1);
        mItemDataAy[0] = mItemAy[0].AddComponent<MItem>();
        mItemDataAy[0].mIdx = 0;
        // Clicking the row calls ItemEvent on this object by name. Clones copy this setting, and
        // SetContent switches gift rows to GiftEvent.
        mItemAy[0].trigger = UIButtonMessage.Trigger.OnClick;
        mItemAy[0].target = gameObject;
        mItemAy[0].functionName = "ItemEvent";
        mLightAy[0] = mItemAy[0].GetComponent<ParticleSystem>("Light");
        mDragUI.mDragContentAy[0] = mItemAy[0].GetComponent<UIDragPanelContents>();

        // Each text mesh is registered with TDynamicTextManager. SetContent registers the text
        // meshes again for every bonus row, including clones that were never registered here.
        mBonusTilteAy = new TextMesh[1];
        mBonusTilteAy[0] = mItemAy[0].GetComponent<TextMesh>("Word_PlayerName");
        TDynamicTextManager.Self.AddFont(mBonusTilteAy[0]);
        mBonusInfoAy = new TextMesh[1];
        mBonusInfoAy[0] = mItemAy[0].GetComponent<TextMesh>("Word_Info");
        TDynamicTextManager.Self.AddFont(mBonusInfoAy[0]);
        mBonusConditionAy = new TextMesh[1];
        mBonusConditionAy[0] = mItemAy[0].GetComponent<TextMesh>("Word_Num");
        TDynamicTextManager.Self.AddFont(mBonusConditionAy[0]);
        mBonusPicAy = new UISprite[1];
        mBonusPicAy[0] = mItemAy[0].GetComponent<UISprite>("Pic");
        mBonusPicAy[0].LocalPostion(new Vector3(-284.596f, 47.56836f, -19.33112f));

        mStampAy[0] = mItemAy[0].GetComponent<UISprite>("Stamp");
        mBG = mItemAy[0].GetComponent<UISlicedSprite>("Bg");

        // Clones the template into as many rows as bonus entries plus current gifts.
        BuildContent();
    }

    private UISlicedSprite mBG;
    private UISprite mThingPic;
    private GameObject mFrame_2;
    /// <summary>
    /// Destroys the whole screen object, so the screen cannot be used after this call.
    /// </summary>
    public void Free()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Marks this screen as the active UI first, then starts the Show flow.
    /// </summary>
    public void ToAward()
    {
        TMainUIManger.Self.mUI.mNowUI = this;
        Show();
    }

    /// <summary>
    /// Grows the parallel arrays to mMaxCount plus the gift count and clones the template into the
    /// new slots. Arrays never shrink. If the gift list gets shorter, the extra rows stay and
    /// SetContent hides them.
    /// </summary>
    private void BuildContent()
    {
        // Resizing keeps existing entries, so rows built earlier survive, and only slots from
        // mNowItemNum up are filled below. Example: 17 bonus rows and 2 gifts give 19 slots; if a
        // third gift arrives later, the arrays grow to 20 and only row 19 is cloned.
        if (mItemAy.Length < mMaxCount + GManData.mGiftList.Count)
        {
            Array.Resize(ref mItemAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mItemDataAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mDragUI.mDragContentAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mBonusTilteAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mBonusInfoAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mBonusConditionAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mBonusPicAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mStampAy, mMaxCount + GManData.mGiftList.Count);
            Array.Resize(ref mLightAy, mMaxCount + GManData.mGiftList.Count);
        }
        for (int i = mNowItemNum; i < mMaxCount + GManData.mGiftList.Count; i++)
        {
            // The clone carries the template's MItem, colliders and child objects, so the
            // GetComponent calls below find the clone's own parts by the same child names.
            mItemAy[i] = GBuild.BuildGameObject(mItemAy[0].gameObject).GetComponent<UIButtonMessage>();
            mItemDataAy[i] = mItemAy[i].GetComponent<MItem>();
            mItemDataAy[i].mIdx = i;
            mDragUI.mDragPanel.AddChild(mItemAy[i].gameObject);
            mItemAy[i].LocalScale(Vector3.one);
            // Each row sits 130 units below the one before it. SetContent moves the rows again so
            // that hidden rows leave no gaps.
            mItemAy[i].LocalPostion(new Vector3(0, -130 * i, 0));
            mDragUI.mDragContentAy[i] = mItemAy[i].GetComponent<UIDragPanelContents>();

            mBonusTilteAy[i] = mItemAy[i].GetComponent<TextMesh>("Word_PlayerName");
            mBonusInfoAy[i] = mItemAy[i].GetComponent<TextMesh>("Word_Info");
            mBonusConditionAy[i] = mItemAy[i].GetComponent<TextMesh>("Word_Num");
            mBonusPicAy[i] = mItemAy[i].GetComponent<UISprite>("Pic");
            mStampAy[i] = mItemAy[i].GetComponent<UISprite>("Stamp");
            mLightAy[i] = mItemAy[i].GetComponent<ParticleSystem>("Light");
        }
        // Records how many rows exist so that the next call starts cloning after the last one.
        mNowItemNum = mItemAy.Length;
    }

    /// <summary>
    /// Fills in every row. It hides all rows first, then shows gift rows (normal mode only), then
    /// bonus rows, packing visible rows top to bottom. It yields while picture coroutines load, so
    /// callers that need the finished list must yield on it, as ShowProcess does.
    /// </summary>
    public IEnumerator SetContent()
    {
        // A second call while a build is in progress ends at once without doing anything.
        // GetBonusResult and GetGiftResult start this coroutine without waiting, so their refresh
        // is lost if a build is already running.
        if (mIsBuilding == false)
        {
            mIsBuilding = true;
            int lItemIdx = 0;
            // Hiding every row and disabling its drag content resets state from the last build, so
            // rows whose gift or tier has gone stay hidden.
            for (int x = 0; x < mItemDataAy.Length; x++ )
            {
                mItemDataAy[x].gameObject.SetActive(false);
                mDragUI.mDragContentAy[x].enabled = false;
            }
            // Gift rows are shown only in normal mode. In guide mode lItemIdx stays 0, so bonus
            // rows start at row 0.
            if (GMark.Is(GManData.mPlayer.GameMark, 1))
            {
                for (int lCount = 0; lCount < GManData.mGiftList.Count; lCount++)
                {
                    // The title is cleared first so that an empty text after the search means no
                    // web title matched this gift's TextID.
                    mBonusTilteAy[lCount].text = string.Empty;

                    for (int i = 0; i < mGiftWebData.Count; i++)
                    {
                        if (GManData.mGiftList[lCount].TextID == mGiftWebData[i].ID)
                        {
                            mBonusTilteAy[lCount].text = mGiftWebData[i].Tilte.ToHtmlColor("#ffff99");
                            break;
                        }
                    }
                    if (mBonusTilteAy[lCount].text == string.Empty)
                    {
                        mBonusTilteAy[lCount].text = TUITextManager.Self.GetUIText(200190).ToHtmlColor("#ffff99");
                    }

                    // Info text for each gift Kind is a localized label, with the amount after an
                    // "X" for count-based kinds. Kinds 5 and 6 look up the monster or equipment
                    // name by Value1 instead, and an unknown Kind gets the fallback text 200190.
                    switch (GManData.mGiftList[lCount].Kind) //1-金幣；2-銀幣；3-GB；4-大臣報銜令；5-怪物；6-裝備；7-食材；壓縮餅乾；11-魔力果實；12-古代時之書
                    {
                        case 1:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200201) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 2:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200202) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 3:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200203) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 4:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200204) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 5:
                            TFileMonsterDataC lMonsterData = TFileMonster.Self.mMonster.FindData(GManData.mGiftList[lCount].Value1);
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200205) + (TUITextManager.Self.GetUIText(lMonsterData.NameID)).ToHtmlColor("#66FFFF");
                            break;
                        case 6:
                            TFileEquipDataC lEquipData = TEquip.Self.mData.FindData(GManData.mGiftList[lCount].Value1);
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200206) + (TUITextManager.Self.GetUIText(lEquipData.NameID)).ToHtmlColor("#66FFFF");
                            break;
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 12:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200207) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 13:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200208) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 14:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200209) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 15:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200210) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 16:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200211) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 17:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(25907) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 18:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(41) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 19:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(201050) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 20:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(25904) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 21:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(201051) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 22:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(201052) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 23:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200984) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        case 24:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(201034) + "X" + GManData.mGiftList[lCount].Value1;
                            break;
                        default:
                            mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(200190);
                            break;
                    }

                    // Gift rows have no condition line and always show the claimable stamp and
                    // light, because a pending gift can always be claimed.
                    mBonusConditionAy[lCount].gameObject.SetActive(false);
                    mStampAy[lCount].spriteName = "Stamp_0002";
                    mLightAy[lCount].gameObject.SetActive(true);
                    // Placement uses lItemIdx, the count of rows placed so far, rather than the
                    // array index. Here the two are equal, but the bonus loop below relies on the
                    // same counter to close gaps.
                    mItemAy[lCount].LocalPostion(new Vector3(0, -130 * lItemIdx, 0));
                    lItemIdx++;
                    // Gift rows send clicks to GiftEvent. The bonus loop sets the handler back to
                    // ItemEvent, so a row reused for a different kind gets the right handler.
                    mItemAy[lCount].functionName = "GiftEvent";
                    mItemDataAy[lCount].mIdx = lCount;
                    mItemDataAy[lCount].gameObject.SetActive(true);
                    mDragUI.mDragContentAy[lCount].enabled = true;
                    // Kinds 5 to 12 show a model under a child named Soldier instead of the flat
                    // picture. The child is created once per row and reused on later builds.
                    if (GManData.mGiftList[lCount].Kind >= 5 && GManData.mGiftList[lCount].Kind <= 12)
                    {
                        mBonusPicAy[lCount].gameObject.SetActive(false);
                        GameObject lGameObject;
                        if (mItemAy[lCount].FindChild("Soldier") == null)
                        {
                            lGameObject = new GameObject("Soldier");
                            mItemAy[lCount].AddChild(lGameObject);
                            lGameObject.LocalScale(new Vector3(0.95f, 0.95f, 1));
                            lGameObject.LocalPostion(new Vector3(-233.4067f, -6.935638f, 0));
                        }
                        else
                        {
                            lGameObject = mItemAy[lCount].FindChild("Soldier").gameObject;
                        }

                        if (lGameObject != null)
                        {
                            lGameObject.SetActive(true);
                        }
                        switch (GManData.mGiftList[lCount].Kind)
                        {
                            case 5:
                                byte lRank = 0;
                                byte lCorp = 0;
                                // Value2 and Value3 feed rank and corps flags into byte masks
                                // through GMark.Is. Value3 is also passed to SetMonterPic
                                // directly.
                                if (GManData.mGiftList[lCount].Value2 != 0)
                                {
                                    GMark.Is(ref lRank, 1, true);
                                }
                                if (GManData.mGiftList[lCount].Value3 != 0)
                                {
                                    GMark.Is(ref lCorp, GManData.mGiftList[lCount].Value3 - 1, true);   
                                }
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(lGameObject, GManData.mGiftList[lCount].Value1, true, true, 0, 0, 0, (byte)GManData.mGiftList[lCount].Value3, lCorp, lRank, 0));
                                break;
                            case 6:
                                byte lUpgrade = 0;
                                if (GManData.mGiftList[lCount].Value2 != 0)
                                {
                                    GMark.Is(ref lUpgrade, 1, true);
                                }
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, GManData.mGiftList[lCount].Value1, true, false, 0, lUpgrade));
                                break;
                            case 7:
                                // Kinds 7 to 12 always show fixed equipment pictures with IDs 8011
                                // to 8016, whatever the gift's values are.
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, 8011, false, false, 0, 0));
                                break;
                            case 8:
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, 8012, false, false, 0, 0));
                                break;
                            case 9:
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, 8013, false, false, 0, 0));
                                break;
                            case 10:
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, 8014, false, false, 0, 0));
                                break;
                            case 11:
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, 8015, false, false, 0, 0));
                                break;
                            case 12:
                                yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, 8016, false, false, 0, 0));
                                break;
                        }
                    }
                    else
                    {
                        mBonusPicAy[lCount].gameObject.SetActive(true);
                        if (mItemAy[lCount].FindChild("Soldier") != null)
                        {
                            mItemAy[lCount].FindChild("Soldier").gameObject.SetActive(false);
                        }
                        // Picks the atlas that holds the sprite for this Kind, then takes the
                        // sprite name from mKindToGiftStr. Any Kind not listed falls back to the
                        // background sprite's atlas.
                        if (GManData.mGiftList[lCount].Kind == 3 || GManData.mGiftList[lCount].Kind == 4 || GManData.mGiftList[lCount].Kind == 18)
                        {
                            mBonusPicAy[lCount].atlas = mStampAy[0].atlas;
                            mBonusPicAy[lCount].spriteName = mKindToGiftStr[GManData.mGiftList[lCount].Kind];
                        }
                        else if (GManData.mGiftList[lCount].Kind == 14 || GManData.mGiftList[lCount].Kind == 15 || GManData.mGiftList[lCount].Kind == 16)
                        {
                            mBonusPicAy[lCount].atlas = TMainUIManger.Self.mUI.mRightBtnBg.atlas;
                            mBonusPicAy[lCount].spriteName = mKindToGiftStr[GManData.mGiftList[lCount].Kind];
                        }
                        else if (GManData.mGiftList[lCount].Kind == 19 || GManData.mGiftList[lCount].Kind == 21 || GManData.mGiftList[lCount].Kind == 22 || GManData.mGiftList[lCount].Kind == 23 || GManData.mGiftList[lCount].Kind == 24)
                        {
                            mBonusPicAy[lCount].atlas = mThingPic.atlas;
                            mBonusPicAy[lCount].spriteName = mKindToGiftStr[GManData.mGiftList[lCount].Kind];
                        }
                        else
                        {
                            mBonusPicAy[lCount].atlas = mBG.atlas;
                            mBonusPicAy[lCount].spriteName = mKindToGiftStr[GManData.mGiftList[lCount].Kind];
                        }
                    }
                }
            }
            // lTempIdx carries on row placement after the gift rows. lIdx walks bonus-table
            // entries from 0 while lCount walks screen rows from lItemIdx, so row lCount shows
            // table entry lCount - lItemIdx.
            int lTempIdx = lItemIdx;
            int lIdx = 0;
            for (int lCount = lItemIdx; lCount < mMaxCount + lItemIdx; lCount++ )
            {
                TFileBonusPrizeDataC lFileBonus;
                if (!GMark.Is(GManData.mPlayer.GameMark, 1))
                {
                    // In guide mode the prize-table index is capped at 1, so rows 0 and 1 use
                    // tables 0 and 1, and any row after that uses table 1 again.
                    int lTempLCount = lCount;
                    if (lCount > 1) lTempLCount = 1;
                    lFileBonus = MNewUserGuide.Self.GetPrizeTable(lTempLCount);
                }
                else
                {
                    lFileBonus = TFileBonus.Self.mData.Items(lIdx);
                }
                mItemDataAy[lCount].mIdx = lIdx;
                lIdx++;

                TDynamicTextManager.Self.AddFont(mBonusTilteAy[lCount]);
                TDynamicTextManager.Self.AddFont(mBonusInfoAy[lCount]);
                TDynamicTextManager.Self.AddFont(mBonusConditionAy[lCount]);
                int lIndex;
                // Chooses the tier to show, and -1 means hide the row. In guide mode, row 0 shows
                // tier 1 when PrizeFlag is 1 and tier 0 otherwise. Row 1 is hidden when PrizeFlag
                // is 3 and shows tier 0 otherwise. Later rows, or rows whose first tier has an
                // IValue of 0, are hidden. Normal mode asks GetBonusLevel.
                if (!GMark.Is(GManData.mPlayer.GameMark, 1))
                {
                    if (lCount < 2 && lFileBonus.ItemAy[0].IValue != 0)
                    {
                        if (lCount == 0)
                        {
                            if (MNewUserGuide.Self.PrizeFlag == 1)
                            {
                                lIndex = 1;
                            }
                            else
                            {
                                lIndex = 0;
                            }
                        }
                        else if (lCount == 1 && MNewUserGuide.Self.PrizeFlag == 3)
                        {
                            lIndex = -1;
                        }
                        else
                        {
                            lIndex = 0;
                        }
                    }
                    else
                    {
                        lIndex = -1;
                    }
                }
                else
                {
                    lIndex = GetBonusLevel(lFileBonus);
                }

                // Hidden rows do not advance lTempIdx, so the next visible row takes their place
                // in the list.
                if (lIndex < 0)
                {
                    mItemDataAy[lCount].gameObject.SetActive(false);
                    mDragUI.mDragContentAy[lCount].enabled = false;
                    continue;
                }

                // The handler is reset to ItemEvent because this row may have been a GiftEvent row
                // in an earlier build when there were more gifts.
                mItemAy[lCount].functionName = "ItemEvent";
                mItemAy[lCount].LocalPostion(new Vector3(0, -130 * lTempIdx, 0));
                lTempIdx++;
                String lMessageStr = string.Empty;
                // mID is the tier's mark ID, later sent to the server and used as mark index mID -
                // 1. mLevel is the tier index into ItemAy. mIsBool stays false unless the
                // condition below is met.
                mItemDataAy[lCount].mID = lFileBonus.ItemAy[lIndex].MarkID;
                mItemDataAy[lCount].mLevel = lIndex;
                mItemDataAy[lCount].mIsBool = false;
                mBonusTilteAy[lCount].text = TUITextManager.Self.GetUIText(lFileBonus.ItemAy[lIndex].TitleID).ToHtmlColor("#ffff99");
                mBonusInfoAy[lCount].text = TUITextManager.Self.GetUIText(lFileBonus.ItemAy[lIndex].ExplainID).ToHtmlColor("#ffffff");
                mStampAy[lCount].spriteName = "Stamp_0001"; 
                mLightAy[lCount].gameObject.SetActive(false);
                mDragUI.mDragContentAy[lCount].enabled = true;
                mItemDataAy[lCount].gameObject.SetActive(true);
                // RKind chooses which player value is compared with the tier's RValue. When the
                // condition is met, the row becomes claimable, gets the claimable text, the
                // Stamp_0002 stamp and the light. Otherwise it shows "current/required" progress.
                // If no case matches, the message stays empty and the row cannot be claimed.
                switch (lFileBonus.RKind)
                {
                    case 1:
                        if (GManData.mPlayer.ADay < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + GManData.mPlayer.ADay + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 2:
                        if (GManData.mPlayer.CDay < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr =  TUITextManager.Self.GetUIText(200040) + ":" + GManData.mPlayer.CDay + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 3:
                        if (GManData.mPlayer.LV < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + GManData.mPlayer.LV + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true); 
                        }
                        break;
                    case 4:
                        if (GManData.mPlayer.KeepData.AddDia < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + GManData.mPlayer.KeepData.AddDia + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true); 
                        }
                        break;
                    case 5:
                        // These ID-based conditions count as met only when the player's value is
                        // strictly above RValue, and progress is always shown as a fixed 0/1
                        // instead of the real value.
                        if (GManData.mPlayer.NFID <= lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + 0 + "/" + 1;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 6:
                        if (GManData.mPlayer.KeepData.VIP < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + GManData.mPlayer.KeepData.VIP + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 7:
                        if (GManData.mPlayer.NowFNum < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + GManData.mPlayer.NowFNum + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 8:
                        int lPartner = GManData.SCollectNum();
                        if (lPartner < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + lPartner + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 9:
                        // Kind 9 always shows progress of 0 out of RValue and never becomes
                        // claimable on this screen.
                        lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + 0 + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        break;
                    case 10:  
                        if (GManData.mPlayer.Reputation < lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + GManData.mPlayer.Reputation + "/" + lFileBonus.ItemAy[lIndex].RValue;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 11:
                        if (GManData.mPlayer.NPID <= lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + 0 + "/" + 1;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 12:
                        if (GManData.mPlayer.SPID <= lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + 0 + "/" + 1;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 13:
                        if (GManData.mPlayer.HPID <= lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + 0 + "/" + 1;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 14:
                        if (GManData.mPlayer.HPID <= lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + 0 + "/" + 1;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 15:
                        // This condition depends only on mark 2 in EverMark and uses text 200313
                        // instead of 200040 for the unmet label.
                        if (!GMark.Is(GManData.mPlayer.KeepData.EverMark, 2))
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200313) + ":" + 0 + "/" + 1;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                    case 16:
                        if (GManData.mPlayer.SFID <= lFileBonus.ItemAy[lIndex].RValue)
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200040) + ":" + 0 + "/" + 1;
                        }
                        else
                        {
                            lMessageStr = TUITextManager.Self.GetUIText(200041); //可領取
                            mItemDataAy[lCount].mIsBool = true;
                            mStampAy[lCount].spriteName = "Stamp_0002";
                            mLightAy[lCount].gameObject.SetActive(true);
                        }
                        break;
                }

                // The condition line is shown again here because the gift pass hides it on rows
                // that bonus rows may reuse.
                mBonusConditionAy[lCount].text = lMessageStr.ToHtmlColor("#66FFFF");
                mBonusConditionAy[lCount].gameObject.SetActive(true);
                mBonusPicAy[lCount].gameObject.SetActive(true);

                // IKind 6 (monster) and 7 (equipment) are drawn as models under the reused Soldier
                // child. Every other IKind uses the flat sprite.
                if (lFileBonus.ItemAy[lIndex].IKind == 6 || lFileBonus.ItemAy[lIndex].IKind == 7)
                {
                    mBonusPicAy[lCount].gameObject.SetActive(false);
                    GameObject lGameObject;
                    if (mItemAy[lCount].FindChild("Soldier") == null)
                    {
                        lGameObject = new GameObject("Soldier");
                        mItemAy[lCount].AddChild(lGameObject);
                        lGameObject.LocalScale(new Vector3(0.95f, 0.95f, 1));
                        lGameObject.LocalPostion(new Vector3(-233.4067f, -6.935638f, 0));
                    }
                    else
                    {
                        lGameObject = mItemAy[lCount].FindChild("Soldier").gameObject;
                    }
                    lGameObject.SetActive(true);
                    if (lFileBonus.ItemAy[lIndex].IKind == 6) //怪物
                    {
                        byte lRank = 0;
                        byte lCorp = 0;
                        // An SP of 1 sets the rank mask to 0x2. A nonzero SP2 sets corps flag SP2
                        // - 1, and SP2 is also passed as a byte.
                        if (lFileBonus.ItemAy[lIndex].SP == 1)
                        {
                            lRank = 0x2;
                        }
                        if (lFileBonus.ItemAy[lIndex].SP2 != 0)
                        {
                            GMark.Is(ref lCorp, lFileBonus.ItemAy[lIndex].SP2 - 1, true);
                        }
                        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(lGameObject, lFileBonus.ItemAy[lIndex].IValue, true, true, 0, 0, 0, (byte)lFileBonus.ItemAy[lIndex].SP2, lCorp, lRank, 0));
                    }
                    else //裝備
                    {
                        byte lUpgrade = 0;
                        if (lFileBonus.ItemAy[lIndex].SP == 1)  //0=N、1=S、2=SS
                        {
                            lUpgrade = 0x2;
                        }
                        yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetEquipPic(lGameObject, lFileBonus.ItemAy[lIndex].IValue, true, true, 0, lUpgrade));
                    }
                }
                else
                {
                    mBonusPicAy[lCount].gameObject.SetActive(true);
                    if (mItemAy[lCount].FindChild("Soldier") != null)
                    {
                        mItemAy[lCount].FindChild("Soldier").gameObject.SetActive(false);
                    }
                    // IKind 4, 5 and 11 use the stamp atlas, 13 to 15 the right-button atlas, and
                    // all others the background atlas. The sprite name always comes from
                    // mKindToPicStr at that IKind.
                    if (lFileBonus.ItemAy[lIndex].IKind == 4 || lFileBonus.ItemAy[lIndex].IKind == 5 || lFileBonus.ItemAy[lIndex].IKind == 11)
                    {
                        mBonusPicAy[lCount].atlas = mStampAy[0].atlas;
                        mBonusPicAy[lCount].spriteName = mKindToPicStr[lFileBonus.ItemAy[lIndex].IKind];
                    }
                    else if (lFileBonus.ItemAy[lIndex].IKind == 13 || lFileBonus.ItemAy[lIndex].IKind == 14 || lFileBonus.ItemAy[lIndex].IKind == 15)
                    {
                        mBonusPicAy[lCount].atlas = TMainUIManger.Self.mUI.mRightBtnBg.atlas;
                        mBonusPicAy[lCount].spriteName = mKindToPicStr[lFileBonus.ItemAy[lIndex].IKind];
                    }
                    else
                    {
                        mBonusPicAy[lCount].atlas = mBG.atlas;
                        mBonusPicAy[lCount].spriteName = mKindToPicStr[lFileBonus.ItemAy[lIndex].IKind];
                    }
                }
            }
            // The lower drag limit lets the list scroll past the first 4 rows, 130 units per row.
            // For example, 19 rows give mUpLimit + 1950. The count includes hidden rows, so the
            // list can scroll past its last visible row.
            mDragUI.mDownLimit = mDragUI.mUpLimit + 130 * (mMaxCount + GManData.mGiftList.Count - 4);
            // Dragging is turned on only in normal mode and only when there are more than 4 rows.
            if (mMaxCount + GManData.mGiftList.Count > 4 && GMark.Is(GManData.mPlayer.GameMark, 1))
            {
                mDragUI.mDragPanel.enabled = true;
            }
            else
            {
                mDragUI.mDragPanel.enabled = false;
            }
            // Released only after the last picture coroutine finishes, which lets the next
            // SetContent call run.
            mIsBuilding = false;
        }
    }

    //非主動道具
    private void ItemEvent(GameObject iObj)
    {
        // In guide mode the reward is granted at once without checking mIsBool. In normal mode the
        // click only sends the claim request for a claimable row. The ushort and byte casts cut
        // mID and the table entry's ID to those sizes.
        MItem lMite = iObj.GetComponent<MItem>();
        if (!GMark.Is(GManData.mPlayer.GameMark, 1)) 
        {
            mSelectItem = lMite;
            GetBonusResult();
            MNewUserGuide.Self.DeMarkArea();
            return;
        } 

        if (lMite.mIsBool == false)
        {
            return;
        }
        // mIdx on a bonus row is the bonus-table index set in SetContent, so the same entry is
        // looked up here.
        TFileBonusPrizeDataC lFileBonus = TFileBonus.Self.mData.Items(lMite.mIdx);
        GMsgGiftBouns.Send_GetBouns_Msg((ushort)lMite.mID, (byte)lFileBonus.ID);
        mSelectItem = lMite;
    }

    //主動道具
    private void GiftEvent(GameObject iObj)
    {
        // mIdx on a gift row is the gift's index in GManData.mGiftList. It goes to the server as a
        // byte, and GetGiftResult uses it to remove that gift.
        MItem lMite = iObj.GetComponent<MItem>();

        GMsgGiftBouns.Send_GetGift_Msg((byte)lMite.mIdx);
        mSelectItem = lMite;
    }


    /// <summary>
    /// In guide mode the screen is built at once. Otherwise the call only requests player data,
    /// with argument 14 when gifts are pending and 16 when not, and shows nothing itself.
    /// </summary>
    public override void Show()
    {
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MGameSys.DoStartCoroutine(ShowProcess());
            return;
        }
        if (GManData.mIsGift)
        {
            GMsgCommon.Send_GetPlayerData_Msg(14);
        }
        else
        {
            GMsgCommon.Send_GetPlayerData_Msg(16);
        }
    }

    /// <summary>
    /// Set while SetContent is running, so that calls overlapping it are skipped.
    /// </summary>
    private bool mIsBuilding = false;
    /// <summary>
    /// Order matters: the cached titles are loaded, then updated from the web, then rows are built
    /// for the current gift count, and only then are the rows filled. SetContent reads mGiftWebData
    /// and the resized arrays.
    /// </summary>
    public IEnumerator ShowProcess()
    {
        if (GManData.mIsGift)
        {
            LoadXml();
            yield return MGameSys.DoStartCoroutine(UpdateXML());
            BuildContent();
        }
        yield return MGameSys.DoStartCoroutine(SetContent());
        // After the rows are laid out, AutoSet and the show call with the ShowFinish callback run,
        // then the back button to the store and the claimable-count badge are set.
        mDragUI.AutoSet();

        Show(gameObject, "ShowFinish");
        TMainUIManger.Self.BackBtn("AwardToStore", gameObject, TUITextManager.Self.GetUIText(10142));
        // The badge shows the store UI's BonusCount when it is above zero and is hidden otherwise.
        // If there is no store manager, the count is 0 and the badge is hidden.
        int lCanGet = 0;
        if (TStoreManager.Self != null)
        {
            lCanGet = TStoreManager.Self.mUI.BonusCount();
        }
        if(lCanGet > 0)
        {
            TMainUIManger.Self.mUI.mRightBtnNumFrame.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.mRightBtnNumWord.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.mRightBtnNumWord.text = lCanGet.ToString();
        }
        else
        {
            TMainUIManger.Self.mUI.mRightBtnNumFrame.gameObject.SetActive(false);
            TMainUIManger.Self.mUI.mRightBtnNumWord.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Back-button target registered in ShowProcess. It shows the store UI, registers the way back,
    /// and hides this screen.
    /// </summary>
    private void AwardToStore()
    {
        TStoreManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TStoreManager.Self.mUI.gameObject, "ToStore");
        UnShow();
    }

    /// <summary>
    /// Returns the tier index to show for a bonus entry, or -1 to hide it. Tiers are checked in
    /// order, and a MarkID of 0 ends the list with -1. When RKind is not 2, the first tier whose
    /// mark MarkID - 1 in BPMAy is not set is returned. When RKind is 2, GetBonusResult clears the
    /// mark on claim, so the first tier whose mark is still set, or whose CDay target is not yet
    /// reached, is returned.
    /// </summary>
    public static int GetBonusLevel(TFileBonusPrizeDataC iData)
    {
        int lCount = iData.ItemAy.Length;
        for (int i = 0; i < lCount; i++)
        {
            if (iData.ItemAy[i].MarkID == 0)
            {
                return -1;
            }
            if (GMark.Is(GManData.mPlayer.BPMAy, iData.ItemAy[i].MarkID - 1) == false && iData.RKind != 2)
            {
                return i;
            }
            // Example for RKind 2: tiers with RValue 3 and 7, both marks cleared, CDay 5. Tier 0
            // is passed because 5 is not below 3, and tier 1 is returned because 5 is below 7, so
            // the row shows 5/7 progress.
            if (iData.RKind == 2)
            {
                if (GMark.Is(GManData.mPlayer.BPMAy, iData.ItemAy[i].MarkID - 1))
                {
                    return i;
                }
                if (GManData.mPlayer.CDay < iData.ItemAy[i].RValue)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    /// <summary>
    /// Applies the reward for mSelectItem. In guide mode it reads the guide's prize table and
    /// advances PrizeFlag. In normal mode it updates the row's mark, clearing it when RKind is 2
    /// and setting it otherwise, so GetBonusLevel moves on to the next tier.
    /// </summary>
    public void GetBonusResult()
    {
        TFileBonusPrizeDataC lFileBonus;
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            lFileBonus = MNewUserGuide.Self.GetPrizeTable(mSelectItem.mIdx);
            MNewUserGuide.Self.PrizeFlag++;
        }
        else
        {
            lFileBonus = TFileBonus.Self.mData.Items(mSelectItem.mIdx);
            if (lFileBonus.RKind == 2)
            {
                GMark.Is(ref GManData.mPlayer.BPMAy, mSelectItem.mID - 1, false);
            }
            else
            {
                GMark.Is(ref GManData.mPlayer.BPMAy, mSelectItem.mID - 1, true);
            }
        }
        // The reward comes from tier mLevel of the entry. IKind 6 and 7 add nothing here, while
        // their pictures are shown in SetContent.
        switch (lFileBonus.ItemAy[mSelectItem.mLevel].IKind)
        {                 
            case 1:
                GManData.AddBonusDimond(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 2:
                GManData.AddMoney(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 3:
                GManData.AddSilver(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 4:
                GManData.AddGBrand(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 5:
                GManData.AddEdicts(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 6:
                break;
            case 7:
                break;
            case 8:
                GManData.AddReputation(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 9:
                GManData.AddMaxEnergy(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 10:
                GManData.AddFShip(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 11:
                GManData.AddLeadPower(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 12:
                GManData.AddMaxFNum(lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 13:
                GManData.AddEngeryItem(0, lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 14:
                GManData.AddEngeryItem(1, lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
            case 15:
                GManData.AddEngeryItem(2, lFileBonus.ItemAy[mSelectItem.mLevel].IValue);
                break;
        }
        // Only in guide mode does closing the message box move the guide to its next step through
        // NewbieChangeState.
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, NewbieChangeState); //領取成功
        }
        else
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null); //領取成功
        }
        // Rebuilds the rows so the claimed tier gives way to the next one, without waiting. If a
        // build is already running, this call is skipped.
        MGameSys.DoStartCoroutine(SetContent());
        int lCanGet = 0;
        if (TStoreManager.Self != null)
        {
            lCanGet = TStoreManager.Self.mUI.BonusCount();
        }
        if(lCanGet > 0)
        {
            TMainUIManger.Self.mUI.mRightBtnNumFrame.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.mRightBtnNumWord.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.mRightBtnNumWord.text = lCanGet.ToString();
        }
        else
        {
            TMainUIManger.Self.mUI.mRightBtnNumFrame.gameObject.SetActive(false);
            TMainUIManger.Self.mUI.mRightBtnNumWord.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Applies the gift at mSelectItem.mIdx by Kind and removes it from the list. Kinds 5, 6, 12
    /// and 22 add nothing locally.
    /// </summary>
    public void GetGiftResult()
    {
        switch (GManData.mGiftList[mSelectItem.mIdx].Kind) //1-金幣；2-銀幣；3-GB；4-大臣報銜令；5-怪物；6-裝備；7-食材；壓縮餅乾；11-魔力果實；12-古代時之書)
        {
            case 1:
                GManData.AddMoney(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 2:
                GManData.AddSilver(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 3:
                GManData.AddGBrand(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 4:
                GManData.AddEdicts(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 5:
                break;
            case 6:
                break;
            case 7:
                GManData.AddMtarial(0, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 8:
                GManData.AddMtarial(1, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 9:
                GManData.AddMtarial(2, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 10:
                GManData.AddMtarial(3, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 11:
                GManData.AddMtarial(4, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 13:
                GManData.AddBonusDimond(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 14:
                GManData.AddEngeryItem(0, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 15:
                GManData.AddEngeryItem(1, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 16:
                GManData.AddEngeryItem(2, GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 17:
                GManData.AddReputation(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 18:
                GManData.AddLeadPower(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 19:
                GManData.AddMaxEnergy(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 20:
                GManData.AddFShip(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 21:
                GManData.AddGuildActive(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 22:
                break;
            case 23:
                GManData.AddMKey(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
            case 24:
                GManData.AddBadge(GManData.mGiftList[mSelectItem.mIdx].Value1);
                break;
        }
        // Removing the gift shifts later gifts down by one. The SetContent call below assigns mIdx
        // again from 0, so row indexes match the list again. When the list is empty, mIsGift is
        // cleared, so ShowProcess stops reloading titles.
        GManData.mGiftList.RemoveAt(mSelectItem.mIdx);
        if (GManData.mGiftList.Count == 0)
        {
            GManData.mIsGift = false;
        }
        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200042), string.Empty, null); //領取成功
        
        MGameSys.DoStartCoroutine(SetContent());
        int lCanGet = TStoreManager.Self.mUI.BonusCount();
        if(lCanGet > 0)
        {
            TMainUIManger.Self.mUI.mRightBtnNumFrame.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.mRightBtnNumWord.gameObject.SetActive(true);
            TMainUIManger.Self.mUI.mRightBtnNumWord.text = lCanGet.ToString();
        }
        else
        {
            TMainUIManger.Self.mUI.mRightBtnNumFrame.gameObject.SetActive(false);
            TMainUIManger.Self.mUI.mRightBtnNumWord.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Asks the gift web service for entries after the last cached ID, for example "?lastcode=42",
    /// or 0 when the cache is empty. On error it logs and leaves the cache as it is, and otherwise
    /// it merges the reply.
    /// </summary>
    private IEnumerator UpdateXML()
    {
        int lNum = 0;
        if (mGiftWebData.Count > 0)
        {
            lNum = mGiftWebData[mGiftWebData.Count - 1].ID;
        }
        WWW as_get_Request = new WWW(CSystem.WebGiftURL + "?lastcode=" + lNum);
        Debug.Log(CSystem.WebGiftURL + "?lastcode=" + lNum);
        yield return as_get_Request;
        if (as_get_Request.error != null && as_get_Request.error != string.Empty)
        {
            Debug.Log(as_get_Request.error);
            as_get_Request.Dispose();
            yield break;
        }
        TextAssetToDataList(as_get_Request.text);
        as_get_Request.Dispose();
    }

    /// <summary>
    /// A missing or unreadable cache becomes an empty list, so UpdateXML and SetContent can use
    /// Count without a null check.
    /// </summary>
    private void LoadXml()
    {
        mGiftWebData = XmlSaveLoad<List<TGiftWebData>>.LoadXml(cXMLPath);
        if (mGiftWebData == null)
        {
            mGiftWebData = new List<TGiftWebData>();
        }
    }

    /// <summary>
    /// Parses the reply into gift titles and merges them into the cache. Each line is "ID|title",
    /// for example "12|Spring pack" gives ID 12 with that title. Lines with fewer than two fields
    /// are skipped. A known ID replaces its entry in place, and a new ID is added at the end, which
    /// then becomes the lastcode for the next request.
    /// </summary>
    private void TextAssetToDataList(String iText)
    {
        if (iText == string.Empty)
        {
            return;
        }
        // Carriage returns and tabs are stripped before the split, so titles carry neither
        // character.
        String[] lStr = iText.Replace("\r", string.Empty).Replace("\t", string.Empty).Split('\n');
        for (int i = 0, j = lStr.Length; i < j; i++)
        {
            String[] lStr2 = lStr[i].Split('|');
            if (lStr2.Length < 2)
            {
                continue;
            }
            TGiftWebData lData = new TGiftWebData();
            lData.ID = lStr2[0].ToInt();
            lData.Tilte = lStr2[1];
            bool lIsUpdate = false;
            for (int k = 0; k < mGiftWebData.Count; k++)
            {
                if (lData.ID == mGiftWebData[k].ID)
                {
                    mGiftWebData[k] = lData;
                    lIsUpdate = true;
                    break;
                }
            }
            if (!lIsUpdate)
            {
                mGiftWebData.Add(lData);
            }
        }
        // The whole merged list is saved every time, even when no line was added or changed.
        XmlSaveLoad<List<TGiftWebData>>.SaveXML(cXMLPath, mGiftWebData);
    }

    /// <summary>
    /// Message-box callback in guide mode, which runs after GetBonusResult has already advanced
    /// PrizeFlag. A WarStepTmp of 3 or less goes to Run2_3, a PrizeFlag of 2 goes to Run2_2, and
    /// anything else goes to Run3_1.
    /// </summary>
    private void NewbieChangeState()
    {
        if (MNewUserGuide.Self.WarStepTmp <= 3)
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_3;
        }
        else if (MNewUserGuide.Self.PrizeFlag == 2)
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_2;
        }
        else
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run3_1;
        }
    }

    /// <summary>
    /// Called by name once the show finishes. It moves the guide to Run2_2, but only in guide mode.
    /// </summary>
    private void ShowFinish()
    {
        if (!GMark.Is(GManData.mPlayer.GameMark, 1))
        {
            MNewUserGuide.Self.mStep = MNewUserGuide.NewUserGuideStep.Lobby_Step_Run2_2;
        }
    }
}
