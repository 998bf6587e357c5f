/*
 * Holds one shared TWebServiceMsg, created with DoError as its error callback, and forwards sends
 * to it. The URL and MonoBehaviour are passed in through properties that can be set but not read.
 */
using System.Net.Sockets;
using UnityEngine;

public static class GWebMsg
{
    private static TWebServiceMsg mMsg;

    static GWebMsg()
    {
        mMsg = new TWebServiceMsg();
        // Web service errors that reach this handler are only logged, with the error code and both
        // message kinds.
        mMsg.mOnError = DoError;        
    }
  
    public static string WebServiceURL
    {
        set
        {            
            mMsg.mWebServiceURL = value;
        }
    }

    public static MonoBehaviour SystemMono
    {
        set
        {
            mMsg.mSysMono = value;
        }
    }


    //錯誤事件
    private static void DoError(int iError, byte iKind1, byte iKind2)
    {
        Debug.Log("Web Service Error [" + iError + "] Kind1 : " + iKind1 + ", Kind2 : " + iKind2);
    }

    // 送出訊息
    public static void SendMsg(byte iKind1, byte iKind2, params object[] iMsgAy)
    {
        // Passes null as the per-call error callback.
        SendMsg(null, iKind1, iKind2, iMsgAy);
    }

    public static void SendMsg(TOnIntByte2 iErrEvt, byte iKind1, byte iKind2, params object[] iMsgAy)
    {
        mMsg.SendMsg(iErrEvt, iKind1, iKind2, iMsgAy);
    }
    
}
