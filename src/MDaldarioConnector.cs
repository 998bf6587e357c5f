/*
 * Bridges an Android activity's login and payment calls with a game web service, and keeps the
 * last payment order on disk until the service settles it. Login and Pay call into the current
 * Unity player activity, and the four *Event methods take string results, record the member id and
 * raise the static events. A pay-success message is parsed into a DaldarioOrder, saved to the XML
 * backup and posted by ProcessOrder as a hashed form. The backup is deleted only on replies 0, 1
 * and 2, so CheckExistOrder and ReSend can replay an order whose report did not finish.
 */
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using System;

public class MDaldarioConnector : MonoBehaviour
{
    private const string PLAY_ORDER_FILE = "DaldarioOrderBack.xml";

    /// <summary>
    /// Shared instance exposed through Connector; set once by the first Start that passes the
    /// define check and never cleared here.
    /// </summary>
    private static MDaldarioConnector mConnector;
    /// <summary>
    /// Order record that is both saved to the XML backup and serialized to JSON as the message
    /// field of the post; ProcessPay fills every field from the message except packageName, which
    /// it sets to a fixed value.
    /// </summary>
    public struct DaldarioOrder
    {
        public string packageName;
        public string orderId;
        public string transId;
        public bool itemChange;
        public string payName;
        public double amount;
        public int paymentId;
    }


    /// <summary>
    /// Member id from the most recent LoginSuccessEvent; empty until a login succeeds.
    /// </summary>
    private static string mMemberId = string.Empty;

    /// <summary>
    /// Each event is raised by the matching *Event method with the raw message, and each raise is
    /// skipped when no handler is attached.
    /// </summary>
    public static event Action<string> OnLoginSuccess;
    public static event Action<string> OnLoginFail;
    public static event Action<string> OnPaySuccess;
    public static event Action<string> OnPayFail;

    public static MDaldarioConnector Connector
    {
        get
        {
            return mConnector;
        }
    }

    public static string memberId
    {
        get
        {
            return mMemberId;
        }
    }


    /// <summary>
    /// Runs only for the Puzzle_Android_TWDaldario define kind; otherwise the component removes
    /// itself. The first instance creates a new object holding the shared connector, hooks this
    /// instance's ProcessPay, DaldarioLoginFail and PayFailed to the pay-success, login-fail and
    /// pay-fail events, then removes itself. Later instances do nothing while mConnector is set.
    /// </summary>
    void Start()
    {
        if (DefineCenter.sDefineKind != eDefineKind.Puzzle_Android_TWDaldario)
        {
            Destroy(this);
            return;
        }

        if (mConnector == null)
        {
            mConnector = new GameObject("DaldarioConnector").AddComponent<MDaldarioConnector>();

            OnPaySuccess += ProcessPay;
            OnLoginFail += DaldarioLoginFail;
            OnPayFail += PayFailed;
            Destroy(this);

        }
    }

    /// <summary>
    /// Calls Login on the current Unity player activity with an empty argument and returns no
    /// result; the using blocks dispose both Java handles after the call.
    /// </summary>
    public static void Login()
    {
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            // 執行 Plugin 中的 login(String data) 方法
            Debug.Log("Go Login");
            activity.Call("Login", string.Empty);
        }
    }

    /// <summary>
    /// Forwards all six arguments, in this order, to the activity's Pay method, with price passed
    /// as a float; this method never calls PaySuccessEvent or PayFailEvent itself.
    /// </summary>
    public static void Pay(string productName, string productInfo, string productCode, float price, string dollarType, string orderId)
    {
        using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (var activity = actClass.GetStatic<AndroidJavaObject>("currentActivity"))
        {
            activity.Call("Pay", productName, productInfo, productCode, price, dollarType, orderId);
        }

    }

    /// <summary>
    /// The member id is stored before OnLoginSuccess is raised, so handlers already see the new
    /// memberId.
    /// </summary>
    public void LoginSuccessEvent(string iMessage)
    {
        Debug.Log("LoginSuccess: " + iMessage);
        mMemberId = iMessage;

        if (OnLoginSuccess != null)
            OnLoginSuccess(iMessage);

        Debug.Log("MemberId:= " + mMemberId);
    }

    public void LoginFailEvent(string iMessage)
    {
        Debug.Log("LoginFail: " + iMessage);

        if (OnLoginFail != null)
            OnLoginFail(iMessage);
    }

    /// <summary>
    /// The message goes unchanged to OnPaySuccess, where ProcessPay expects at least six
    /// comma-separated fields.
    /// </summary>
    public void PaySuccessEvent(string iMessage)
    {
        Debug.Log("PaySuccess: " + iMessage);

        if (OnPaySuccess != null)
            OnPaySuccess(iMessage);
    }

    public void PayFailEvent(string iMessage)
    {
        Debug.Log("PayFail: " + iMessage); 

        if (OnPayFail != null)
            OnPayFail(iMessage);
    }

    /// <summary>
    /// Handler for OnPayFail; it ignores the message and always shows the same pair of UI texts.
    /// </summary>
    public void PayFailed(string iMessage)
    {
        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200605), TUITextManager.Self.GetUIText(100009));
    }

    /// <summary>
    /// True when the backup holds an order with a non-empty orderId, meaning a payment was saved
    /// but not yet settled by the service.
    /// </summary>
    public bool CheckExistOrder()
    {
        DaldarioOrder aLast = XmlSaveLoad<DaldarioOrder>.LoadXml(PLAY_ORDER_FILE);

        if (aLast.orderId == string.Empty || aLast.orderId == null)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Replays the saved order by starting ProcessUnfinishedPay through MGameSys.
    /// </summary>
    public void ReSend()
    {
        MGameSys.DoStartCoroutine(ProcessUnfinishedPay());
    }

    /// <summary>
    /// An empty orderId means there is nothing to resend, so the backup is removed and the
    /// coroutine ends; otherwise the saved order goes through ProcessOrder with notification on,
    /// and this coroutine waits for it.
    /// </summary>
    public IEnumerator ProcessUnfinishedPay()
    {
        DaldarioOrder aOrder = new DaldarioOrder();
        aOrder = XmlSaveLoad<DaldarioOrder>.LoadXml(PLAY_ORDER_FILE);

        if (aOrder.orderId == string.Empty)
        {
            XmlSaveLoad<DaldarioOrder>.DeleteXML(PLAY_ORDER_FILE);
            yield break;
        }

        yield return MGameSys.DoStartCoroutine(ProcessOrder(aOrder, true));
    }

    /// <summary>
    /// Reads the fields in the order orderId, transId, itemChange, payName, amount, paymentId; for
    /// example "A1,T9,True,card,150,3" gives itemChange true (compared case-insensitively), amount
    /// 150.0 and paymentId 3. Messages with fewer than six fields are dropped silently, extra
    /// fields are ignored, and a non-numeric fifth or sixth field makes Convert throw.
    /// </summary>
    public void ProcessPay(string iMessage)
    {
        DaldarioOrder aOrder = new DaldarioOrder();
        var _Splitcontent = iMessage.Split(',');
        if (_Splitcontent.Length < 6)
            return;
        aOrder.orderId = _Splitcontent[0];
        aOrder.transId = _Splitcontent[1];
        aOrder.itemChange = (_Splitcontent[2].ToLower() == "true" ? true : false);
        aOrder.payName = _Splitcontent[3];
        aOrder.amount = Convert.ToDouble(_Splitcontent[4]);
        aOrder.paymentId = Convert.ToInt32(_Splitcontent[5]);
        // packageName is not part of the message, so every order gets this fixed value.
        aOrder.packageName = "android.daldario.puzzle";

        MGameSys.DoStartCoroutine(ProcessOrder(aOrder, true));
    }

    /// <summary>
    /// The order is saved before posting, so a crash or lost reply leaves it on disk for ReSend.
    /// iNotify only decides whether message boxes are shown and which player data is requested on
    /// success.
    /// </summary>
    public IEnumerator ProcessOrder(DaldarioOrder iOrder,bool iNotify)
    {
        XmlSaveLoad<DaldarioOrder>.SaveXML(PLAY_ORDER_FILE, iOrder);

        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200604), string.Empty);

        string aOrderJson = JsonConvert.SerializeObject(iOrder);

        string aJson = aOrderJson;
        //正式用Key
        string aKey = "YOUR_SIGNING_KEY";
        string aUid = GManData.mPlayer.ManID.ToString();
        // serverno is the last two decimal digits of ManID, e.g. ManID 12345 gives "45".
        string aServerno = (GManData.mPlayer.ManID % 100).ToString();
        string aFlow = GManData.mDBID.ToString();
        // The hash input joins uid, serverno, flow, the JSON and the key with no separators, in
        // the same order as the form fields; changing any field or the order changes the hash.
        string aHash = (aUid + aServerno + aFlow + aJson + aKey).ToMD5().ToLower();

        string aUrl = CSystem.WebServiceURL;
        Debug.Log(aUrl);
        Debug.Log("uid=" + aUid + "&serverno=" + aServerno + "&flow=" + aFlow + "&message=" + aJson + "&hash=" + aHash);

        // Passing body bytes makes this a POST to WebServiceURL, and the coroutine resumes once
        // the response or error arrives.
        WWW aWWW = new WWW
        (
            aUrl,
            ("uid=" + aUid + "&serverno=" + aServerno + "&flow=" + aFlow + "&message=" + aJson + "&hash=" + aHash).ToByteArray()
        );
        Debug.Log(aWWW.url);
        yield return aWWW;

        //If there are some errors occurring, stop it.
        if (aWWW.error != null && aWWW.error !=string.Empty)
        {
            // On a transport error the backup is kept on disk, so the order can be sent again
            // later.
            if(iNotify)
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200596), TUITextManager.Self.GetUIText(100009));
            if (aWWW.error =="couldn't connect to host")
            {
                Debug.Log(aWWW.error);
            }
            else
            {
                Debug.Log(aWWW.error);
            }
            yield break;
        }

        // The empty check comes first, so Substring is never called on an empty body; a body
        // starting with "<" is also not taken as a result code, and the backup is kept.
        if (aWWW.text == string.Empty || aWWW.text.Substring(0, 1) == "<")
        {
            if (iNotify)
            {
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009));
                Debug.Log("訊息是空的");
                yield break;
            }
        }
        else
        {

            string aResult = aWWW.text;

            // Replies 0, 1 and 2 settle the order and delete the backup; 3, 4 and any other reply
            // keep it for a later ReSend.
            switch (aResult)
            {
                case "0":
                    Debug.Log("Suscess0");
                    if (iNotify)
                    {
                        // With notification on, the full player data is requested; without it,
                        // only gold.
                        GMsgCommon.Send_GetPlayerData_Msg((ushort)PCmd.ALL, ALL_2.INFO, true);
                    }
                    else
                    {
                        GMsgCommon.Send_GetPlayerData_Msg((ushort)PCmd.ALL, ALL_2.GOLD, true);
                    }
                    XmlSaveLoad<DaldarioOrder>.DeleteXML(PLAY_ORDER_FILE);
                    yield break;
                case "1": //購買資料有誤
                    Debug.Log("1: 購買資料有誤");
                    if (iNotify)
                    {
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009));
                    }
                    XmlSaveLoad<DaldarioOrder>.DeleteXML(PLAY_ORDER_FILE);
                    yield break;
                case "2": //訂單已存在
                    Debug.Log("2: 此訂單已存在");
                    if (iNotify)
                    {
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200399), TUITextManager.Self.GetUIText(100009));
                    }
                    XmlSaveLoad<DaldarioOrder>.DeleteXML(PLAY_ORDER_FILE);
                    GMsgCommon.Send_GetPlayerData_Msg((ushort)PCmd.ALL, ALL_2.GOLD, true);
                    yield break;
                case "3":  //伺服器維護
                    Debug.Log("3: 伺服器維護中");
                    if (iNotify)
                    {
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009));
                    }
                    yield break;
                case "4": 
                    //儲值初始化失敗
                    Debug.Log("4: 儲值失敗");
                    if (iNotify)
                    {
                        // Code 4 with notification also closes the connection through
                        // TConnectManager before showing the message.
                        TConnectManager.Self.Close();
                        MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009));

                    }
                    yield break;
            }

            // Any other reply is shown in front of the message text and gold is refreshed, but the
            // backup stays.
            if (iNotify)
            {
                MInfoBox.Self.ShowMessage(aResult + TUITextManager.Self.GetUIText(200058), TUITextManager.Self.GetUIText(100009));
            }           
            GMsgCommon.Send_GetPlayerData_Msg((ushort)PCmd.ALL, ALL_2.GOLD, true);

        }



    }

    /// <summary>
    /// Handler for OnLoginFail; the error code is the second comma-separated field, e.g. "x,E003"
    /// selects text 200599. E006 and E007 share one message, and unlisted codes or messages with
    /// fewer than two fields show nothing.
    /// </summary>
    private void DaldarioLoginFail(string iMessage)
    {
        var _Splitcontent = iMessage.Split(',');

        if (_Splitcontent.Length < 2)
            return;

        switch (_Splitcontent[1])
        {
            case "E001":
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200597), TUITextManager.Self.GetUIText(100009));
                break;
            case "E002":
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200598), TUITextManager.Self.GetUIText(100009));
                break;
            case "E003":
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200599), TUITextManager.Self.GetUIText(100009));
                break;
            case "E006":
            case "E007":
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200600), TUITextManager.Self.GetUIText(100009));
                break;
            case "E008":
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200601), TUITextManager.Self.GetUIText(100009));
                break;
            case "E009":
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200602), TUITextManager.Self.GetUIText(100009));
                break;
            case "E010":
                MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200603), TUITextManager.Self.GetUIText(100009));
                break;
        }
    }
}
