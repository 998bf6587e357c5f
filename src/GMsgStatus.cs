/// <summary>
/// Sends a stamina-update request under the Status kind and reads status replies in field order: a
/// word and a server time for stamina, and a type byte and a 64-bit value for status updates.
/// </summary>
public class GMsgStatus
{
	public GMsgStatus ()
	{

	}
    //請求精力值更新
    public static void Send_UpdatePowerValue_Msg()
    {
        GSocket.Clear();
        GSocket.SendMsg((byte)MsgKind.Status, (byte)GMsgStatusKind.C_UpdatePowerValue);
    }
    //接收精力值更新
    public static void Rec_UpdatePowerValue_Msg(ref TNetMsg iMsg)
    {
        ushort nValue = iMsg.GetMsgToWord(); // 剩餘精力值 
        TDateTime nDateTime = iMsg.GetMsgToJsonType<TDateTime>(false); // 當前伺服器時間
    }
    public static void Rec_UpdateStatus_Msg(ref TNetMsg iMsg)
    {
        byte nType = iMsg.GetMsgToByte(); // 更新資料種類 1=精力值
        ulong nValue = iMsg.GetMsgToUInt64();
    }
}
