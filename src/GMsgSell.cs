/*
 * Sends sell requests for the selected soldiers as message 3 sub 1 and applies the server's reply.
 * A single sale sends the current selection in one packet. A large sale sends batches of at most
 * 10 and records each batch size in mDecLargeSellNum. Each success then removes those items and
 * the front of the selection and lowers mLargeSellNum, then sends the next batch until none
 * remain. Rec_SellSoldier_Msg reads the result code and routes success to the large-sale path
 * while mLargeSellNum is above zero.
 */
using UnityEngine;
using System;

//003 =========================================
public class GMsgSell {
    public GMsgSell() {}

    //003_001
    static int mDecLargeSellNum = 0;
    public static void Send_SellSolier_Msg() {
        // Both counters are zeroed so that Rec_SellSoldier_Msg handles the reply on the
        // single-sale path.
        mDecLargeSellNum = 0;
        TSoldierListManager.Self.mUI.mLargeSellNum = 0;
        if (TConnectManager.Self != null)
            TConnectManager.Self.Open(true, 0);
        GSocket.Clear ();
        TSellDataType Aaaa;
        Aaaa = new TSellDataType ();
        Aaaa.Num = Convert.ToByte(TSoldierListManager.Self.mUI.mSelectedList.Count);
        // These arrays always hold 10 entries while Num says how many are filled; the large-sale
        // sender sizes them to Num instead.
        Aaaa.IDXAy = new ushort[10];
        Aaaa.NoAy = new uint[10];
        for (int Ai=0; Ai<Aaaa.Num ; Ai++) {
			// The selection holds indices into mSoldierIconArray; each icon's mIndex is the item's
			// slot in ItemAy, and that slot is sent together with its stack count.
			int ItemIndex = TSoldierListManager.Self.mUI.mSelectedList[Ai];
            Aaaa.IDXAy[Ai] = Convert.ToUInt16(TSoldierListManager.Self.mUI.mSoldierIconArray[ItemIndex].mIndex);
            Aaaa.NoAy[Ai] = GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.mSoldierIconArray[ItemIndex].mIndex].NumStack;
        }
        TPacket.PushType <TSellDataType>(Aaaa);
        GSocket.SendMsg(3, 1);
    }

    public static void Send_LargeSellSolier_Msg() {
        if (TConnectManager.Self != null)
            TConnectManager.Self.Open(true, 0);
        GSocket.Clear();
        TSellDataType Aaaa;
        Aaaa = new TSellDataType();
        // Caps each batch at 10. Example: mLargeSellNum 23 gives batches of 10, 10 and 3.
        if (TSoldierListManager.Self.mUI.mLargeSellNum >= 10) {
            Aaaa.Num = 10;
        } else {
            Aaaa.Num = (byte)TSoldierListManager.Self.mUI.mLargeSellNum;
        }

        Aaaa.IDXAy = new ushort[Aaaa.Num];
        Aaaa.NoAy = new uint[Aaaa.Num];
        mDecLargeSellNum = Aaaa.Num;
        for (int Ai = 0; Ai < Aaaa.Num; Ai++) {
            int ItemIndex = TSoldierListManager.Self.mUI.mSelectedList[Ai];
            Aaaa.IDXAy[Ai] = Convert.ToUInt16(TSoldierListManager.Self.mUI.mSoldierIconArray[ItemIndex].mIndex);
            Aaaa.NoAy[Ai] = GManData.mPlayer.ItemAy[TSoldierListManager.Self.mUI.mSoldierIconArray[ItemIndex].mIndex].NumStack;
        }
        TPacket.PushType<TSellDataType>(Aaaa);
        GSocket.SendMsg(3, 1);
    }

    public static void Rec_LargeSellSoldier_Msg() {
        int Aprice = 0;
        // The first mDecLargeSellNum selection entries are exactly the batch just sent, and each
        // of their items is removed from the inventory.
        for (int Ai = 0; Ai < mDecLargeSellNum; Ai++) {
            int ItemIndex = TSoldierListManager.Self.mUI.mSelectedList[Ai];
            int Idx = TSoldierListManager.Self.mUI.mSoldierIconArray[ItemIndex].mIndex;
            TSaveItem tSel = GManData.mPlayer.ItemAy[Idx];
            TFileMonsterDataC tAll = TFileMonster.Self.mMonster.FindData(tSel.ID);
            //小兵=售價*強化值
            Aprice += tAll.SEC * tSel.Lv;
            GManData.RemoveItem(Idx);
        }

        //把box_已經賣出去的u小兵清除
        for (int AaI = 0; AaI < mDecLargeSellNum; AaI++) {
            // Removing from the front drops the processed entries, so the next batch again starts
            // at selection index 0.
            TSoldierListManager.Self.mUI.mSelectedList.RemoveAt(0);
        }
        
        // If soldiers remain, the next batch is sent at once; at zero a success text is shown and
        // the list returns to its previous view.
        TSoldierListManager.Self.mUI.mLargeSellNum -= mDecLargeSellNum;
        if (TSoldierListManager.Self.mUI.mLargeSellNum > 0) {
            Send_LargeSellSolier_Msg();
        } else {
            //出售成功 
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(25918), string.Empty);
            TSoldierListManager.Self.mUI.SoldierListToLargeSellForBack();
        }
    }

    public static void Rec_LargeSellSoldier_ErrMsg() {
        // Clearing the selection and both counters ends the batch loop, so a later reply takes the
        // single-sale path.
        TSoldierListManager.Self.mUI.mSelectedList.Clear();
        TSoldierListManager.Self.mUI.mLargeSellNum = 0;
        mDecLargeSellNum = 0;
        //大量出售失敗
        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(25919), string.Empty);
        TSoldierListManager.Self.mUI.SoldierListToLargeSellForBack();
    }

    public static void Rec_SellSoldier_Msg(ref TNetMsg iMsg) {
        byte Code = iMsg.GetMsgToByte();

        // The connection state is closed before any result is handled, whatever the code.
        if(TConnectManager.Self != null)
            TConnectManager.Self.Open(false, 0);

        switch (Code) {
            //成功 
            case 1: {
                // Large-sale replies arrive as this same message and code; a positive
                // mLargeSellNum is what marks them.
                if(TSoldierListManager.Self.mUI.mLargeSellNum > 0) {
                    Rec_LargeSellSoldier_Msg();
                    return;
                }
                

                int Aprice = 0;
			
                for(int Ai = 0 ; Ai < TSoldierListManager.Self.mUI.mSelectedList.Count ; Ai++) {
                    int ItemIndex = TSoldierListManager.Self.mUI.mSelectedList[Ai];
                    
                    int Idx = TSoldierListManager.Self.mUI.mSoldierIconArray[ItemIndex].mIndex;
                    TSaveItem tSel = GManData.mPlayer.ItemAy[Idx];
                    TFileMonsterDataC tAll = TFileMonster.Self.mMonster.FindData(tSel.ID);
                    //小兵=售價*強化值
                    Aprice += tAll.SEC * tSel.Lv;
                    GManData.RemoveItem(Idx);
                }

                TSoldierListManager.Self.mUI.ClearMultiSelection();
                TSoldierListManager.Self.mUI.ResetIconState();
                TSoldierListManager.Self.mUI.UpdateBoxNum();
                TSoldierListManager.Self.mUI.UpdatePanel2Info_SellSoldier();//更新賣小兵游標與格子資訊
                TSoldierListManager.Self.mObj.SetActive(true);

                TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "SoldierMenuToSoldierList_SellSoldier"); break;//返小兵倉庫會有SellSoldier的聲音
                
            }

            //失敗
            case 2: {
                // A failure carries a second byte: codes 1 to 4 map to UI texts and any other
                // value is shown as its number.
                byte ErrCode = iMsg.GetMsgToByte();
                Debug.Log("失敗 Get 003_001 : " + Code + "_" + ErrCode);

                string AsystemText = string.Empty;
                switch (ErrCode) {
                    case 1: AsystemText = TUITextManager.Self.GetUIText(10211); ; break;//該物件不能賣
                    case 2: AsystemText = TUITextManager.Self.GetUIText(10212); ; break;//該物件不能賣
                    case 3: AsystemText = TUITextManager.Self.GetUIText(10213); ; break;//該物件不能賣
                    case 4: AsystemText = TUITextManager.Self.GetUIText(10199); ; break;//撞期
                    default: AsystemText = ErrCode.ToString(); break;
                }

                TInfoBoxData Adata = new TInfoBoxData(eBoxType.OnlyBtn, TUITextManager.Self.GetUIText(10037),
                    null, TUITextManager.Self.GetUIText(10214)+": ", AsystemText,
                    null, null, true, true, true, string.Empty);
                MInfoBox.Self.ShowBox(Adata);


                TSoldierListManager.Self.mUI.ClearMultiSelection();
                TSoldierListManager.Self.mUI.ResetIconState();
                TSoldierListManager.Self.mUI.UpdateBoxNum();
                TSoldierListManager.Self.mObj.SetActive(true);
                TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "SoldierMenuToSoldierList_SellSoldier"); break;//返小兵倉庫會有SellSoldier的聲音
            }

            //特殊
            default: {
                // Any other code is only logged, and the list is reset and returned to without a
                // message.
                Debug.Log("失敗 Get 003_001 : " + Code);
                TSoldierListManager.Self.mUI.ClearMultiSelection();
                TSoldierListManager.Self.mUI.ResetIconState();
                TSoldierListManager.Self.mUI.UpdateBoxNum();
                TSoldierListManager.Self.mObj.SetActive(true);
                TMainUIManger.Self.mUI.RetrunBack(TSoldierListManager.Self.mObj, "SoldierMenuToSoldierList_SellSoldier"); break;//返小兵倉庫會有SellSoldier的聲音
            }
        }        
    }


}
