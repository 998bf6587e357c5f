/*
 * Lists the guilds held in TGuildManager's mExistGuildData as scrollable rows, each with a join
 * button and a look button. Init takes the existing child Frame/Frame as row 0, which also serves
 * as the template. ToJoinGuild and Reflash call BuildGuildObj to clone or destroy rows so that
 * their count matches the data, and then SetGuildData fills the rows. Each button carries an MItem
 * whose mIdx maps a click back to its data entry. Joining sends message 2 after local checks,
 * looking stores the guild in MGuildInfoUI.mGuildInfoData and sends message 12, and the back
 * button's second action requests a fresh list with message 11.
 */
using UnityEngine;

public class MGuildJoinUI : MBaseUI
{
    /// <summary>
    /// Row objects are indexed like mExistGuildData, and element 0 is the template that the other
    /// rows are cloned from.
    /// </summary>
    private GameObject[] mGuildObjAy = null;

    //UI拖曳用
    private UIDraggablePanel mDragPanel;

    public MGuildJoinUI()
    {

    }

    public void Init()
    {
        mGuildObjAy = new GameObject[1];
        mGuildObjAy[0] = (this.FindChild("Frame/Frame")).gameObject;
        mGuildObjAy[0].name = "Frame_0";

        UIButtonMessage tButton = mGuildObjAy[0].AddComponent<UIButtonMessage>("JoinBtn");
        tButton.trigger = UIButtonMessage.Trigger.OnClick;
        tButton.target = gameObject;
        tButton.functionName = "JoinEvent";

        // mIdx 0 ties this button to the first data entry, and the clones get their own index in
        // BuildGuildObj.
        MItem tItem = tButton.AddComponent<MItem>();
        tItem.mIdx = 0;


        UIButtonMessage tButton2 = mGuildObjAy[0].AddComponent<UIButtonMessage>("LookBtn");
        tButton2.trigger = UIButtonMessage.Trigger.OnClick;
        tButton2.target = gameObject;
        tButton2.functionName = "LookEvent";

        tItem = tButton2.AddComponent<MItem>();
        tItem.mIdx = 0;


        mDragPanel = this.GetComponent<UIDraggablePanel>("Frame");
    }

    //刪除
    public void    Free()
    {
        Destroy(gameObject);
    }

    public void    ToJoinGuild()
    {
        BuildGuildObj();
        
        SetGuildData();

        TMainUIManger.Self.mUI.mNowUI = this;
        
        Show();

        // JoinGuildToGuild and GetGuildDataEvent are private and are reached by name through this
        // call, so renaming them breaks the back and refresh actions.
        TMainUIManger.Self.BackBtn( "JoinGuildToGuild", gameObject, TUITextManager.Self.GetUIText( 200774 ), "GetGuildDataEvent", gameObject, TUITextManager.Self.GetUIText( 200775 ), 0 );
    }

    private void    JoinGuildToGuild()
    {
        UnShow();
        
        TGuildManager.Self.mUI.gameObject.SetActive(true);
        TMainUIManger.Self.mUI.RetrunBack(TGuildManager.Self.mUI.gameObject, "ToGuild");
    }

    private void    BuildGuildObj()
    {
        //建立dataObj
        if( mGuildObjAy.Length < TGuildManager.Self.mUI.mExistGuildData.Count )
        {
            // Grows the array so every data entry has a slot, and the new slots are null until the
            // loop below fills them.
            System.Array.Resize(ref mGuildObjAy, TGuildManager.Self.mUI.mExistGuildData.Count);
        }

        // The loop starts at 1 because row 0 is the template from Init, and existing rows are
        // reused while null slots get a clone.
        for( int i = 1; i < TGuildManager.Self.mUI.mExistGuildData.Count; i++ )
        {
            if( null == mGuildObjAy[i] )
            {
                mGuildObjAy[i] =  GBuild.BuildGameObject(mGuildObjAy[0]);
                mGuildObjAy[i].transform.parent = mGuildObjAy[0].transform.parent;
                mGuildObjAy[i].LocalScale(Vector3.one);
                // Rows stack downward 165 units apart, so row 2 sits at y = -330.
                mGuildObjAy[i].LocalPostion(new Vector3(0f, i * -165, 0f));

                // The row's JoinBtn and LookBtn indexes are set to i so that a click maps to data
                // entry i.
                mGuildObjAy[i].GetComponent<MItem>("JoinBtn").mIdx = i;

                mGuildObjAy[i].GetComponent<MItem>("LookBtn").mIdx = i;


                mGuildObjAy[i].name = "Frame_" + i.ToString();
            }
        }

        //刪除過資料obj
        bool isResize = false;
        // Rows beyond the data count are destroyed and the array is shrunk; for example, going
        // from 5 guilds to 3 destroys rows 3 and 4.
        for (int i = TGuildManager.Self.mUI.mExistGuildData.Count; i < mGuildObjAy.Length; i++ )
        {
            Destroy( mGuildObjAy[i] );
            isResize = true;
        }

        if (isResize)
        {
            System.Array.Resize(ref mGuildObjAy, TGuildManager.Self.mUI.mExistGuildData.Count);
        }

    }

    //建立資料
    private void    SetGuildData()
    {
        for (int i = 0; i < TGuildManager.Self.mUI.mExistGuildData.Count; i++)
        {
            TextMesh tWord = mGuildObjAy[i].GetComponent<TextMesh>("Word_Title");
            TDynamicTextManager.Self.AddFont( tWord );
            tWord.text = TGuildManager.Self.mUI.mExistGuildData[i].Name;

            tWord = mGuildObjAy[i].GetComponent<TextMesh>("Word_Num");
            TDynamicTextManager.Self.AddFont( tWord );
            tWord.text = TUITextManager.Self.GetUIText( 200784 ) + " : " + TGuildManager.Self.mUI.mExistGuildData[i].PeopleNumber.ToString() + " / " + TGuildManager.Self.mUI.mExistGuildData[i].MaxPeopleNumber;

            tWord = mGuildObjAy[i].GetComponent<TextMesh>("Word_Name");
            TDynamicTextManager.Self.AddFont( tWord );
            tWord.text = TUITextManager.Self.GetUIText( 200782 ) + " : " + TGuildManager.Self.mUI.mExistGuildData[i].Captain;

            tWord = mGuildObjAy[i].GetComponent<TextMesh>("JoinBtn/Word");
            TDynamicTextManager.Self.AddFont( tWord );
            tWord.text = TUITextManager.Self.GetUIText( 200797 );

            tWord = mGuildObjAy[i].GetComponent<TextMesh>("LookBtn/Word");
            TDynamicTextManager.Self.AddFont( tWord );
            tWord.text = TUITextManager.Self.GetUIText( 200798 );

            UILabel tLabel = mGuildObjAy[i].GetComponent<UILabel>("Word");
            tLabel.text = "LV." + TGuildManager.Self.mUI.mExistGuildData[i].Level;

            if( TGuildManager.Self.mUI.mExistGuildData[i].Level < 10 )
            {
                mGuildObjAy[i].GetComponent<UISprite>("Pic").spriteName = "BadgePic_000" + TGuildManager.Self.mUI.mExistGuildData[i].Level.ToString();
            }
            else
            {
                mGuildObjAy[i].GetComponent<UISprite>("Pic").spriteName = "BadgePic_00" + TGuildManager.Self.mUI.mExistGuildData[i].Level.ToString();
            }

            mGuildObjAy[i].SetActive(true);
        }

        //不超過3不能拖曳
        if (TGuildManager.Self.mUI.mExistGuildData.Count > 3)
        {
            mDragPanel.enabled = true;
        }
        else
        {
            mDragPanel.enabled = false;
        }

        mDragPanel.ResetPosition();
    }

    //加入
    void JoinEvent(GameObject iObj)
    {
        // Each check below stops at the first failure and shows only its own message, in this
        // order: the player is already in a guild, the join delay is nonzero (and is shown in the
        // text), an application to this same guild is pending, then the player's level is under
        // 15.
        int idx = iObj.GetComponent<MItem>().mIdx;

        //有公會
        if (GManData.mPlayer.Gang.GangID != 0)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200791), TUITextManager.Self.GetUIText(200088), null);
            
            return;
        }

        //時間延遲
        if (GManData.mPlayer.Gang.Delay != 0)
        {
            MInfoBox.Self.ShowMessage(string.Format(TUITextManager.Self.GetUIText(200806), GManData.mPlayer.Gang.Delay), TUITextManager.Self.GetUIText(200088), null);

            return;
        }

        //申請過此公會
        if( GManData.mPlayer.Gang.ApplyID == TGuildManager.Self.mUI.mExistGuildData[idx].ID )
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200807), TUITextManager.Self.GetUIText(200088), null);

            return;
        }

        //15等
        if (GManData.mPlayer.LV < 15)
        {
            MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200805), TUITextManager.Self.GetUIText(200088), null);

            return;
        }

        // All checks passed, so message 2 carries the chosen guild's ID.
        GMsgGuild.Send_Guild_Msg(2, TGuildManager.Self.mUI.mExistGuildData[idx].ID);
    }

    //看
    void LookEvent(GameObject iObj)
    {
        int idx = iObj.GetComponent<MItem>().mIdx;

        // The guild is stored before the request because MGuildInfoUI.SetContent reads this static
        // field rather than taking a parameter.
        MGuildInfoUI.mGuildInfoData = TGuildManager.Self.mUI.mExistGuildData[idx];

        GMsgGuild.Send_Guild_Msg(12, TGuildManager.Self.mUI.mExistGuildData[idx].ID, 0);
    }

    //收取公會資料
    private void GetGuildDataEvent()
    {
        // The list kind is set before the send, so it is already 2 when Send_Guild_Msg runs.
        GMsgGuild.mListKind = 2;
        GMsgGuild.Send_Guild_Msg(11);
    }

    public void Reflash()
    {
        // Does the same rebuild and fill as ToJoinGuild, without changing the current UI or the
        // back button.
        BuildGuildObj();

        SetGuildData();
    }
}
