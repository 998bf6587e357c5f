/*
 * Dispatches data replies by a word-sized kind that follows a success byte; kind 3 is read as a
 * count, then that many pairs of a byte and JSON monster data from TPacket.TempBuf.
 */
using UnityEngine;

public class GMsgGetData
{
    public static void Rec_GetData_Msg(ref TNetMsg iMsg)
    {
        byte msgToByte = iMsg.GetMsgToByte();
        if (msgToByte == 1)
        {
            var dataKind = iMsg.GetMsgToWord();
            switch (dataKind)
            {
                case 3:
                    Rec_GetFriendLeadMonsterData(ref iMsg);
                    break;
            }
        }
    }

    private static void Rec_GetFriendLeadMonsterData(ref TNetMsg iMsg)
    {
        var count = iMsg.GetMsgToByte();
        iMsg.GetMsgToTemp(true);
        for (var i = 0; i < count; i++)
        {
            var num = TPacket.TempBuf.GetMsgToByte();
            var data = TPacket.TempBuf.GetMsgToJsonType<TFMonsterData>();
        }
    }
}
