using System;
using Newtonsoft.Json;

/// <summary>
/// Readers for a received TNetMsg. Each call reads the next field of the payload
/// (Value.Data from Value.Index) and moves the cursor past it, so a handler must read the fields
/// in the order the server wrote them. Numbers are little-endian.
/// </summary>
public static class WelbeTec_Extension
{
	/// <summary>
	/// Cursor position of the next field, after checking that iCount bytes are left.
	/// </summary>
	private static int Take(TNetMsg iMsg, int iCount)
	{
		ByteArray aValue = iMsg.Value;
		if (aValue.Index + iCount > aValue.Size)
		{
			throw new InvalidOperationException("Message " + iMsg.MsgNo + "-" + iMsg.SubNo + " read past its end (" + aValue.Index + "+" + iCount + ">" + aValue.Size + ")");
		}
		int aIdx = aValue.Index;
		aValue.Index += iCount;
		return aIdx;
	}

	public static byte GetMsgToByte(this TNetMsg iMsg)
	{
		int aIdx = Take(iMsg, 1);
		return iMsg.Value.Data[aIdx];
	}

	public static ushort GetMsgToWord(this TNetMsg iMsg)
	{
		int aIdx = Take(iMsg, 2);
		byte[] aData = iMsg.Value.Data;
		return (ushort)(aData[aIdx] | (aData[aIdx + 1] << 8));
	}

	public static uint GetMsgToDWord(this TNetMsg iMsg)
	{
		int aIdx = Take(iMsg, 4);
		byte[] aData = iMsg.Value.Data;
		return (uint)aData[aIdx] | ((uint)aData[aIdx + 1] << 8) | ((uint)aData[aIdx + 2] << 16) | ((uint)aData[aIdx + 3] << 24);
	}

	public static int GetMsgToInt(this TNetMsg iMsg)
	{
		return unchecked((int)GetMsgToDWord(iMsg));
	}

	public static ulong GetMsgToUInt64(this TNetMsg iMsg)
	{
		ulong aLow = GetMsgToDWord(iMsg);
		ulong aHigh = GetMsgToDWord(iMsg);
		return aLow | (aHigh << 32);
	}

	public static float GetMsgToFloat(this TNetMsg iMsg)
	{
		return BitConverter.Int32BitsToSingle(GetMsgToInt(iMsg));
	}

	/// <summary>
	/// Word byte count, then the text in THandleMsg's encoding.
	/// </summary>
	public static string GetMsgToWordLenStr(this TNetMsg iMsg)
	{
		ushort aLen = GetMsgToWord(iMsg);
		int aIdx = Take(iMsg, aLen);
		return THandleMsg.Encoding.GetString(iMsg.Value.Data, aIdx, aLen);
	}

	/// <summary>
	/// A value sent as JSON text in a word-length string. iIsUTF8 reads the text as UTF-8 whatever
	/// the string encoding is; JSON with its non-ASCII characters escaped reads the same both ways.
	/// An empty string gives the type's default.
	/// </summary>
	public static T GetMsgToJsonType<T>(this TNetMsg iMsg, bool iIsUTF8 = false)
	{
		string aJson;
		if (iIsUTF8)
		{
			ushort aLen = GetMsgToWord(iMsg);
			int aIdx = Take(iMsg, aLen);
			aJson = System.Text.Encoding.UTF8.GetString(iMsg.Value.Data, aIdx, aLen);
		}
		else
		{
			aJson = GetMsgToWordLenStr(iMsg);
		}

		if (aJson.Length == 0)
		{
			return default(T);
		}
		return JsonConvert.DeserializeObject<T>(aJson, TPacket.sJsonSet);
	}

	/// <summary>
	/// Moves the rest of the message into a temp buffer read with the same readers:
	/// TPacket.RecTempBuf when iIsRec is true, TPacket.TempBuf otherwise.
	/// </summary>
	public static void GetMsgToTemp(this TNetMsg iMsg, bool iIsRec)
	{
		int aCount = iMsg.Value.Size - iMsg.Value.Index;
		int aIdx = Take(iMsg, aCount);

		TNetMsg aTemp = new TNetMsg();
		aTemp.MsgNo = iMsg.MsgNo;
		aTemp.SubNo = iMsg.SubNo;
		aTemp.Value.Data = new byte[aCount];
		Array.Copy(iMsg.Value.Data, aIdx, aTemp.Value.Data, 0, aCount);
		aTemp.Value.Size = aCount;
		aTemp.Value.Index = 0;

		if (iIsRec)
		{
			TPacket.RecTempBuf = aTemp;
		}
		else
		{
			TPacket.TempBuf = aTemp;
		}
	}
}
