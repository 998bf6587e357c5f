using UnityEngine;

//訊息對話框
public class MsgBox
{

    //外遊有按下按鍵事件
    //BtnEvent
    public static event TOnString mOnAlertBtnClick;

    //訊息對話框顯示(文字)
    public static void Show(string iStrText)
    {
    }


    //訊息對話框按鈕事件傳回
    private static void DoAlertBtnClick(string iBtnText)
    {
        // The event is cleared before the handlers subscribed through Show run, so each callback
        // fires for one click only and a box a handler opens keeps its own callback.
        TOnString aOnClick = mOnAlertBtnClick;
        mOnAlertBtnClick = null;

        if (aOnClick != null)
            aOnClick(iBtnText);
    }

    //訊息對話框顯示
    public static void Show(int iMsgKeyID)
    {
    }

    //訊息對話框顯示
    public static void Show(int iMsgKeyID, TOnString iOnOKBtnClick)
    {
        // Handlers are added rather than replaced; several Show calls before a click all fire on
        // that click.
        mOnAlertBtnClick += iOnOKBtnClick;
        Show(iMsgKeyID);
    }

    //訊息對話框顯示(文字)
    public static void Show(string iMsgText, TOnString iOnOKBtnClick)
    {
        mOnAlertBtnClick += iOnOKBtnClick;
        Show(iMsgText);
    }

    //訊息對話框顯示(文字)
    public static void Show(string iMsgText ,string iBtnText)
    {
    }

    //訊息對話框按鈕事件傳回
    public static void BtnEvent()
    {
        // Button clicks always pass an empty string to the handlers.
        DoAlertBtnClick(string.Empty);
    }

    //訊息對話框顯示
    public static void Show(int iMsgKeyID, int iOKBtnTextKeyID)
    {
    }

    //訊息對話框顯示
    public static void Show(int iMsgKeyID, int iOKBtnTextKeyID, TOnString iOnOKBtnClick)
    {
        mOnAlertBtnClick += iOnOKBtnClick;
        Show(iMsgKeyID, iOKBtnTextKeyID);
    }
}
