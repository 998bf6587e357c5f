using System;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// Cuts the byte stream from the game server into messages and holds the text encoding used by
/// every word-length string on the wire.
/// A packet is: word length of the rest, byte main kind, byte sub kind, payload. Numbers are
/// little-endian.
/// </summary>
public static class THandleMsg
{
	/// <summary>
	/// Encoding of word-length strings, set at startup from DefineCenter.IsServerLanguageUTF8.
	/// </summary>
	public static EExtLanguage sLanguage = EExtLanguage.ASCII;

	/// <summary>
	/// The .NET encoding for sLanguage.
	/// </summary>
	public static Encoding Encoding
	{
		get
		{
			if (sLanguage == EExtLanguage.UTF8)
			{
				return Encoding.UTF8;
			}
			return Encoding.ASCII;
		}
	}

	/// <summary>
	/// Adds received bytes to ioRecBuf (the bytes of one link not yet cut into packets) and returns
	/// every packet they complete, in order. A packet shorter than its two kind bytes cannot be
	/// read and throws.
	/// </summary>
	public static List<TNetMsg> Receive(List<byte> ioRecBuf, byte[] iBuf, int iCount)
	{
		List<TNetMsg> aMsgList = new List<TNetMsg>();
		for (int i = 0; i < iCount; i++)
		{
			ioRecBuf.Add(iBuf[i]);
		}

		while (ioRecBuf.Count >= 2)
		{
			int aLen = ioRecBuf[0] | (ioRecBuf[1] << 8);
			if (aLen < 2)
			{
				throw new InvalidOperationException("Bad packet length " + aLen);
			}
			if (ioRecBuf.Count < 2 + aLen)
			{
				break;
			}

			TNetMsg aMsg = new TNetMsg();
			aMsg.MsgNo = ioRecBuf[2];
			aMsg.SubNo = ioRecBuf[3];
			aMsg.Value.Data = ioRecBuf.GetRange(4, aLen - 2).ToArray();
			aMsg.Value.Size = aMsg.Value.Data.Length;
			aMsg.Value.Index = 0;
			aMsgList.Add(aMsg);

			ioRecBuf.RemoveRange(0, 2 + aLen);
		}
		return aMsgList;
	}

	/// <summary>
	/// Frames a payload as one packet for the wire.
	/// </summary>
	public static byte[] MakePacket(byte iMain, byte iSub, byte[] iPayload)
	{
		int aLen = iPayload.Length + 2;
		if (aLen > ushort.MaxValue)
		{
			throw new InvalidOperationException("Packet too long: " + iMain + "-" + iSub + " " + aLen);
		}
		byte[] aPacket = new byte[aLen + 2];
		aPacket[0] = (byte)(aLen & 0xFF);
		aPacket[1] = (byte)(aLen >> 8);
		aPacket[2] = iMain;
		aPacket[3] = iSub;
		Array.Copy(iPayload, 0, aPacket, 4, iPayload.Length);
		return aPacket;
	}
}
