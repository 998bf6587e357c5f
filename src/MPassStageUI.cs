/*
 * Builds and fills a ranked panel of stage-clear teams from GManData.mPassStagePlayerData. Init
 * sizes one row per team, copies the template row for every later row, finds or creates five
 * soldier slots per row and stacks the rows vertically. FriendHelpToPassStage starts ShowUI, which
 * waits for SetContent to draw soldier pictures and write the name, power, evaluation, element
 * mark and rank text. Only after that does it show the panel and register a back button leading to
 * the friend-help screen. Init must run before SetContent, since SetContent reads the row array
 * that Init creates.
 */
using UnityEngine;
using System.Collections;
#pragma warning disable 0169 // field is never used.
#pragma warning disable 0219 // variable assigned but not used.
#pragma warning disable 0414 // private field assigned but not used.

public class MPassStageUI:MBaseUI {
  /// <summary>
  /// One entry per team row, holding its row object, text meshes, element sprite and soldier slots;
  /// the index matches TeamDataAy.
  /// </summary>
  private TPassSatgePlayerData[] mPassSatgePlayerData;
  private int PlayerDataCount;
  
  public MPassStageUI() { }
  
  /// <summary>
  /// Needs GManData.mPassStagePlayerData to hold at least one team, because row 0 is filled before
  /// the loop. Each later row starts with no Player, so it gets a copy of row 0 under the same
  /// parent, reset to unit scale.
  /// </summary>
  public void Init() {
    PlayerDataCount=GManData.mPassStagePlayerData.TeamDataAy.Length;
    mPassSatgePlayerData=new TPassSatgePlayerData[PlayerDataCount];
    mPassSatgePlayerData[0].Player=FindChild("Frame/Frame").gameObject;
    for(int i=0;i<mPassSatgePlayerData.Length;i++) {
      if (mPassSatgePlayerData[i].Player==null) {
        mPassSatgePlayerData[i].Player=mPassSatgePlayerData[0].Player.BuildGameObject();
        mPassSatgePlayerData[i].Player.transform.parent=mPassSatgePlayerData[0].Player.transform.parent;
        mPassSatgePlayerData[i].Player.LocalScale(Vector3.one);
      }
      // Each row's text meshes are found by child name and passed to TDynamicTextManager through
      // AddFont.
      mPassSatgePlayerData[i].Name=mPassSatgePlayerData[i].Player.GetComponent<TextMesh>("Word_PlayerName");
      TDynamicTextManager.Self.AddFont(mPassSatgePlayerData[i].Name);
      
      mPassSatgePlayerData[i].Rank=mPassSatgePlayerData[i].Player.GetComponent<TextMesh>("Word_1");
      TDynamicTextManager.Self.AddFont(mPassSatgePlayerData[i].Rank);
      mPassSatgePlayerData[i].FightPower=mPassSatgePlayerData[i].Player.GetComponent<TextMesh>("Word_2");
      TDynamicTextManager.Self.AddFont(mPassSatgePlayerData[i].FightPower);
      mPassSatgePlayerData[i].Evaluate=mPassSatgePlayerData[i].Player.GetComponent<TextMesh>("Word_3");
      TDynamicTextManager.Self.AddFont(mPassSatgePlayerData[i].Evaluate);
      mPassSatgePlayerData[i].Element=mPassSatgePlayerData[i].Player.GetComponent<UIFilledSprite>("Mark");
      // Each row has exactly five soldier slots, matching the five MDataAy entries SetContent
      // reads per team. An existing child named Soldier_n is reused; otherwise an empty object is
      // made under the row. Slot 0 sits at full scale on the left, and slots 1 to 4 sit at 0.6
      // scale on a shared y of about -43, roughly 69 units apart.
      mPassSatgePlayerData[i].SoldierAy=new GameObject[5];
      for(int ii=0;ii<mPassSatgePlayerData[i].SoldierAy.Length;ii++) {
        if (mPassSatgePlayerData[i].Player.FindChild("Soldier_"+ii)==null) {
          mPassSatgePlayerData[i].SoldierAy[ii]=new GameObject("Soldier_"+ii);
          mPassSatgePlayerData[i].SoldierAy[ii].transform.parent=mPassSatgePlayerData[i].Player.transform;
          if(ii==0) {
            mPassSatgePlayerData[i].SoldierAy[ii].LocalPostion(new Vector3(-230.0211f,-21.39777f,1));
            mPassSatgePlayerData[i].SoldierAy[ii].LocalScale(new Vector3(1f,1f,1f));
          }
          else if(ii==1) {
            mPassSatgePlayerData[i].SoldierAy[ii].LocalPostion(new Vector3(-144.3545f,-43.11247f,1));
            mPassSatgePlayerData[i].SoldierAy[ii].LocalScale(new Vector3(0.6f,0.6f,1f));
          }
          else if(ii==2) {
            mPassSatgePlayerData[i].SoldierAy[ii].LocalPostion(new Vector3(-75.04493f,-43.11247f,1));
            mPassSatgePlayerData[i].SoldierAy[ii].LocalScale(new Vector3(0.6f,0.6f,1f));
          }
          else if(ii==3) {
            mPassSatgePlayerData[i].SoldierAy[ii].LocalPostion(new Vector3(-6.606627f,-43.11247f,1));
            mPassSatgePlayerData[i].SoldierAy[ii].LocalScale(new Vector3(0.6f,0.6f,1f));
          }
          else if(ii==4) {
            mPassSatgePlayerData[i].SoldierAy[ii].LocalPostion(new Vector3(61.81866f,-43.11247f,1));
            mPassSatgePlayerData[i].SoldierAy[ii].LocalScale(new Vector3(0.6f,0.6f,1f));
          }
        }
        else {
          mPassSatgePlayerData[i].SoldierAy[ii]=mPassSatgePlayerData[i].Player.FindChild("Soldier_"+ii).gameObject;
        }
      }
      // Row 0 stays at the origin, row 1 drops 480 and each later row drops 240 more, so row 4
      // sits at -480-3*240=-1200; indices above 6 get no position here.
      if (i==0) {
        mPassSatgePlayerData[i].Player.LocalPostion(new Vector3(0,0,0));
      }
      else if (i==1) {
        mPassSatgePlayerData[i].Player.LocalPostion(new Vector3(0,-480,0));
      }
      else if (i==2) {
        mPassSatgePlayerData[i].Player.LocalPostion(new Vector3(0,-720,0));
      }
      else if (i==3) {
        mPassSatgePlayerData[i].Player.LocalPostion(new Vector3(0,-960,0));
      }
      else if (i==4) {
        mPassSatgePlayerData[i].Player.LocalPostion(new Vector3(0,-1200,0));
      }
      else if (i==5) {
        mPassSatgePlayerData[i].Player.LocalPostion(new Vector3(0,-1440,0));
      }
      else if (i==6) {
        // Row 6 sits at -1680, one step below row 5.
        mPassSatgePlayerData[i].Player.LocalPostion(new Vector3(0,-1680,0));
      }
    }
  }
  
  public void Free() {
    Destroy (this.gameObject);
  }
  
  /// <summary>
  /// Returns at once while ShowUI runs as a coroutine on this component.
  /// </summary>
  public void FriendHelpToPassStage() {
    StartCoroutine(ShowUI());
  }
  
  private IEnumerator ShowUI() {
    // Content is filled first so the panel is not shown half drawn. Only then does it become the
    // current UI and register PassStageTOFriendHelp by name as the back action, labelled with UI
    // text 201048.
    yield return StartCoroutine(SetContent());
    TMainUIManger.Self.mUI.mNowUI=this;
    Show();
    TMainUIManger.Self.BackBtn("PassStageTOFriendHelp",this.gameObject,TUITextManager.Self.GetUIText(201048));
  }
  
  /// <summary>
  /// Back action named in ShowUI: it reactivates the friend-help panel, hides this one and passes
  /// the friend-help object to RetrunBack.
  /// </summary>
  private void PassStageTOFriendHelp() {
    TFriendHelpManager.Self.mUI.gameObject.SetActive(true);
    UnShow();
    TMainUIManger.Self.mUI.RetrunBack(TFriendHelpManager.Self.mUI.gameObject,"SecondWarToFriendHelp");
  }
  
  /// <summary>
  /// Walks rows and slots in order and waits on each soldier picture before starting the next, so
  /// total time grows with the number of filled slots.
  /// </summary>
  private IEnumerator SetContent() {
    for(int i=0;i<mPassSatgePlayerData.Length;i++) {
      for(int j=0;j<mPassSatgePlayerData[i].SoldierAy.Length;j++) {
        TMMonsterData aSoldierData=GManData.mPassStagePlayerData.TeamDataAy[i].MDataAy[j];
        // An ID of 0 marks an empty slot, which is hidden instead of drawn; the final argument is
        // the sum of AtkBonus, HpBonus and RhpBonus.
        if((int)aSoldierData.ID!=0) {
          yield return MGameSys.Self.StartCoroutine(TSoldierPicManager.Self.SetMonterPic(mPassSatgePlayerData[i].SoldierAy[j],
                                                                             (int)aSoldierData.ID,
                                                                             true,
                                                                             true,                                                                             
                                                                             aSoldierData.LV,
                                                                             (int)aSoldierData.EquipAy[0].ID,
                                                                             (int)aSoldierData.Equip2nd.ID,
                                                                             aSoldierData.FWP,
                                                                             aSoldierData.EMK,
                                                                             aSoldierData.Mark,
                                                                             (byte)(0),
                                                                             aSoldierData.AtkBonus+aSoldierData.HpBonus+aSoldierData.RhpBonus
                                                                            )
                              );
          mPassSatgePlayerData[i].SoldierAy[j].SetActive(true);
        }
        else {
          mPassSatgePlayerData[i].SoldierAy[j].SetActive(false);
        }
      }
      mPassSatgePlayerData[i].Name.text=(string)GManData.mPassStagePlayerData.TeamDataAy[i].PlayerName;
      
      // The fight power and evaluation labels join UI text with a value after a colon and are
      // coloured green and cyan. GManData.GetPVPEvaluate derives the evaluation from the same
      // fight power.
      mPassSatgePlayerData[i].FightPower.text=(TUITextManager.Self.GetUIText(10224)+":"+GManData.mPassStagePlayerData.TeamDataAy[i].FightPower).ToHtmlColor("#66ff00");
      
      mPassSatgePlayerData[i].Evaluate.text=(TUITextManager.Self.GetUIText(10226)+":"+GManData.GetPVPEvaluate(GManData.mPassStagePlayerData.TeamDataAy[i].FightPower)).ToHtmlColor("#00ffFF");
      
      // The element mark follows the team's first soldier: its EME indexes CSystem.mMarkEMEAy for
      // the sprite name, and EME 0 hides the mark. This lookup runs even when that slot's ID is 0.
      TMMonsterData aMonsterData=GManData.mPassStagePlayerData.TeamDataAy[i].MDataAy[0];
      TFileMonsterDataC aData=TFileMonster.Self.mMonster.FindData((int)aMonsterData.ID);
      mPassSatgePlayerData[i].Element.spriteName=CSystem.mMarkEMEAy[(int)(aData.EME)];

      if((int)aData.EME==0)
        mPassSatgePlayerData[i].Element.gameObject.SetActive(false);
      else
        mPassSatgePlayerData[i].Element.gameObject.SetActive(true);

      
      // Rank text IDs run from 201083 to 201089 for rows 0 to 6, so row 3 shows text 201086 in
      // yellow; higher rows keep their existing rank text.
      if(i==0) {
        mPassSatgePlayerData[i].Rank.text=TUITextManager.Self.GetUIText(201083).ToHtmlColor("#FFff00");
      }
      else if(i==1) {
        mPassSatgePlayerData[i].Rank.text=TUITextManager.Self.GetUIText(201084).ToHtmlColor("#FFff00");
      }
      else if(i==2) {
        mPassSatgePlayerData[i].Rank.text=TUITextManager.Self.GetUIText(201085).ToHtmlColor("#FFff00");
      }
      else if(i==3) {
        mPassSatgePlayerData[i].Rank.text=TUITextManager.Self.GetUIText(201086).ToHtmlColor("#FFff00");
      }
      else if(i==4) {
        mPassSatgePlayerData[i].Rank.text=TUITextManager.Self.GetUIText(201087).ToHtmlColor("#FFff00");
      }
      else if(i==5) {
        mPassSatgePlayerData[i].Rank.text=TUITextManager.Self.GetUIText(201088).ToHtmlColor("#FFff00");
      }
      else if(i==6) {
        mPassSatgePlayerData[i].Rank.text=TUITextManager.Self.GetUIText(201089).ToHtmlColor("#FFff00");
      }
    }
    
  }
}
