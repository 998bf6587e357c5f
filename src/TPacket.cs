using System;
using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// The outgoing build buffer. GSocket.Clear empties it, the Push methods append fields in wire
/// order (little-endian), and GSocket.SendMsg frames and sends what was pushed.
/// </summary>
public static class TPacket
{
	/// <summary>
	/// Payload of the message being built.
	/// </summary>
	private static List<byte> mBuf = new List<byte>();

	/// <summary>
	/// Block of a received message copied out by GetMsgToTemp(false).
	/// </summary>
	public static TNetMsg TempBuf = new TNetMsg();

	/// <summary>
	/// Block of a received message copied out by GetMsgToTemp(true); read with the same
	/// GetMsgTo readers.
	/// </summary>
	public static TNetMsg RecTempBuf = new TNetMsg();

	/// <summary>
	/// JSON form of PushType / GetMsgToJsonType. Non-ASCII characters are escaped, so the text
	/// survives either string encoding.
	/// </summary>
	public static JsonSerializerSettings sJsonSet = new JsonSerializerSettings
	{
		StringEscapeHandling = StringEscapeHandling.EscapeNonAscii
	};

	public static void Clear()
	{
		mBuf.Clear();
	}

	/// <summary>
	/// Copy of the payload pushed so far.
	/// </summary>
	public static byte[] GetData()
	{
		return mBuf.ToArray();
	}

	public static void PushByte(byte iValue)
	{
		mBuf.Add(iValue);
	}

	/// <summary>
	/// A bool goes out as one byte, 1 or 0.
	/// </summary>
	public static void PushByte(bool iValue)
	{
		mBuf.Add(iValue ? (byte)1 : (byte)0);
	}

	public static void PushWord(ushort iValue)
	{
		mBuf.Add((byte)(iValue & 0xFF));
		mBuf.Add((byte)(iValue >> 8));
	}

	public static void PushDWord(uint iValue)
	{
		mBuf.Add((byte)(iValue & 0xFF));
		mBuf.Add((byte)((iValue >> 8) & 0xFF));
		mBuf.Add((byte)((iValue >> 16) & 0xFF));
		mBuf.Add((byte)(iValue >> 24));
	}

	/// <summary>
	/// An int pushed as a dword keeps its bits (-1 becomes 0xFFFFFFFF).
	/// </summary>
	public static void PushDWord(int iValue)
	{
		PushDWord(unchecked((uint)iValue));
	}

	public static void PushInt(int iValue)
	{
		PushDWord(unchecked((uint)iValue));
	}

	public static void PushFloat(float iValue)
	{
		PushInt(BitConverter.SingleToInt32Bits(iValue));
	}

	/// <summary>
	/// Word byte count, then the bytes in THandleMsg's encoding. Null goes out as an empty string.
	/// </summary>
	public static void PushStringByWordLen(string iValue)
	{
		byte[] aBytes = THandleMsg.Encoding.GetBytes(iValue == null ? string.Empty : iValue);
		if (aBytes.Length > ushort.MaxValue)
		{
			throw new InvalidOperationException("String too long for a word length: " + aBytes.Length);
		}
		PushWord((ushort)aBytes.Length);
		mBuf.AddRange(aBytes);
	}

	/// <summary>
	/// The value as JSON text in a word-length string.
	/// </summary>
	public static void PushType<T>(T iValue)
	{
		PushStringByWordLen(JsonConvert.SerializeObject(iValue, sJsonSet));
	}
}
