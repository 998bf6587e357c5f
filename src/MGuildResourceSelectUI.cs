/*
 * Runs the popup for opening a boss stage with guild glory or guild resources instead of a key.
 * SetData copies one stage from MGuildFightListUI.sBossDataL and fills the texts. The glory and
 * resource buttons check the spend count against the stage's limit and the guild's stock against
 * the cost, store the choice in mOpenKind and ask for confirmation. Confirming sends the open
 * request with that kind and closes the popup with a shrinking tween.
 */
using UnityEngine;

public class MGuildResourceSelectUI : MonoBehaviour
{
    private GameObject mBlackFrame;
    private TextMesh mTitleText;
    private TextMesh mContentText;
    private TextMesh mGloBtnText;
    private TextMesh mResBtnText;

    private byte mOpenKind;

    private MGuildFightListUI.ListData mStageData;

    public void Init()
    {
        mBlackFrame = this.FindChild("BlackFrame").gameObject;

        UIEventListener vBtn = this.AddComponent<UIEventListener>("Button_1");
        vBtn.onClick += SpendGlory;
        vBtn.gameObject.GetComponent<BoxCollider>().size = new Vector3(370, 75, 0);
        mGloBtnText = vBtn.GetComponent<TextMesh>("Word");

        vBtn = this.AddComponent<UIEventListener>("Button_2");
        vBtn.onClick += SpendResource;
        vBtn.gameObject.GetComponent<BoxCollider>().size = new Vector3(370, 75, 0);
        mResBtnText = vBtn.GetComponent<TextMesh>("Word");

        vBtn = this.AddComponent<UIEventListener>("Button_3");
        vBtn.onClick += CloseInfoBox;
        vBtn.gameObject.GetComponent<BoxCollider>().size = new Vector3(370, 75, 0);

        mTitleText = this.GetComponent<TextMesh>("Title_Word");
        mTitleText.text = string.Empty;
        mContentText = this.GetComponent<TextMesh>("Main_Word");
        mContentText.transform.localPosition = new Vector3(1.257265f, 118.2721f, 68.98965f);

        // The popup starts hidden; ShowBox is what activates it.
        this.gameObject.SetActive(false);
    }
    public void Free()
    {
        Destroy(this.gameObject);
    }

    public void SetData(int iIndex)
    {
        // ListData is a struct, so this is a copy taken at the moment the popup is filled.
        mStageData = MGuildFightListUI.sBossDataL[iIndex];

        //設定內容文字
        mContentText.text = string.Format(TUITextManager.Self.GetUIText(101102), MGuildFightListUI.sKeyCount) + "\n\n" +
                            string.Format(TUITextManager.Self.GetUIText(101104), mStageData.GloCost.ToString(), mStageData.ResCost.ToString());

        //設定按鈕內容文字
        mGloBtnText.text = string.Format(TUITextManager.Self.GetUIText(101105), MGuildFightListUI.sGloSpendTime.ToString(), mStageData.GloTime.ToString());
        mResBtnText.text = string.Format(TUITextManager.Self.GetUIText(101106), MGuildFightListUI.sResSpendTime.ToString(), mStageData.ResTime.ToString());
    }

    #region UIEvent
    void SpendGlory(GameObject iObj)
    {
        // The count check comes first, so once sGloSpendTime has reached GloTime the limit message
        // shows even when the guild has enough glory. For example, a count of 3 against a GloTime
        // of 3 is refused.
        if (MGuildFightListUI.sGloSpendTime >= mStageData.GloTime)
        {
            ShowAlert(TUITextManager.Self.GetUIText(101110));
            return;
        }
        if (MGuildFightListUI.sGuildGlory < mStageData.GloCost)
        {
            ShowAlert(TUITextManager.Self.GetUIText(101108));
            return;
        }

        // 2 marks a glory opening; ShowConfirm picks the cost text by it and OpenBossStage sends
        // it.
        mOpenKind = 2;
        ShowConfirm();
    }

    void SpendResource(GameObject iObj)
    {
        if (MGuildFightListUI.sResSpendTime >= mStageData.ResTime)
        {
            ShowAlert(TUITextManager.Self.GetUIText(101110));
            return;
        }
        if (MGuildFightListUI.sGuildRes < mStageData.ResCost)
        {
            ShowAlert(TUITextManager.Self.GetUIText(101109));
            return;
        }

        mOpenKind = 3;
        ShowConfirm();
    }
    #endregion

    void ShowConfirm()
    {
        string vCost;
        // Any kind other than 2 or 3 shows "--" as the cost.
        if (mOpenKind == 2)
        {
            vCost = string.Format(TUITextManager.Self.GetUIText(101111), mStageData.GloCost);
        }
        else if (mOpenKind == 3)
        {
            vCost = string.Format(TUITextManager.Self.GetUIText(101112), mStageData.ResCost);
        }
        else
        {
            vCost = "--";
        }

        TInfoBoxData vData = new TInfoBoxData(
        eBoxType.TwoBtn,
        TUITextManager.Self.GetUIText(100001),
        TUITextManager.Self.GetUIText(100002),
        string.Empty,
        vCost,
        OpenBossStage,
        null
        );

        MInfoBox.Self.ShowBox(vData);
    }

    void ShowAlert(string iMsg)
    {
        MInfoBox.Self.ShowMessage(iMsg, string.Empty, null);
    }

    #region BoxLogic
    public void ShowBox()
    {
        this.gameObject.SetActive(true);
        // The tween starts from the current scale, so a popup that CloseInfoBox shrank to 0.01
        // grows back to full size.
        TweenScale.Begin(this.gameObject, 0.2f, Vector3.one);
        this.mBlackFrame.SetActive(true);
    }

    public void CloseInfoBox(GameObject iObj)
    {
        // The black frame is hidden even when the popup is already inactive; only the tween is
        // skipped in that case.
        mBlackFrame.SetActive(false);

        if (!this.gameObject.activeSelf)
            return;

        TweenScale.Begin(this.gameObject, 0.2f, new Vector3(0.01f, 0.01f, 1));

        // The TweenScale that Begin put on this object calls CloseEvent when it finishes, which
        // deactivates the popup after the shrink.
        TweenScale vScale = this.GetComponent<TweenScale>();
        vScale.callWhenFinished = "CloseEvent";
        vScale.eventReceiver = this.gameObject;
    }

    public void CloseEvent()
    {
        this.gameObject.SetActive(false);
    }
    #endregion

    void OpenBossStage()
    {
        // The message goes out before mOpenKind is reset to 0, so the request carries 2 or 3.
        GMsgPVP.Send_GuildBoss_Msg(5, mStageData.ID, mOpenKind);
        CloseInfoBox(null);
        mOpenKind = 0;
    }
}
