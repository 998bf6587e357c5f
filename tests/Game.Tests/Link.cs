using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;

// A player on a link of its own to a run's server (no host): logs in to its account (and makes its character when
// given a name), sends what the client sends and keeps all it gets; iHeard sees each message as it comes.
public sealed class Link : IDisposable
{
	readonly TcpClient mTcp;
	readonly List<byte[]> mGot = new List<byte[]>();
	readonly Action<Link, byte[]> mHeard;

	public Link(GameRun iRun, string iAccount, string iPassword, string iName = null, Action<Link, byte[]> iHeard = null)
	{
		mHeard = iHeard;
		mTcp = new TcpClient("127.0.0.1", iRun.mGamePort);
		new Thread(Read) { IsBackground = true }.Start();
		Ask(new GameServer.Packet(1, 71).Put(DefineCenter.sBundleVer).Put(iAccount).Put(iPassword));
		if (iName != null) Ask(new GameServer.Packet(1, 72).Put("{\"Name\":\"" + iName + "\",\"Sex\":1,\"Feature\":1,\"PlayerKind\":1}"));
	}

	public void Send(GameServer.Packet iPacket)
	{
		byte[] aFrame = iPacket.Frame();
		lock (mTcp) mTcp.GetStream().Write(aFrame, 0, aFrame.Length);
	}

	// Sends iPacket and returns the first message after it that begins with iAnswer (by default the packet's own main
	// and sub), main and sub included; null when none comes within 5 s.
	public byte[] Ask(GameServer.Packet iPacket, params byte[] iAnswer)
	{
		if (iAnswer.Length == 0) iAnswer = new[] { iPacket.mMain, iPacket.mSub };
		int aFrom;
		lock (mGot) aFrom = mGot.Count;
		Send(iPacket);
		for (int i = 0; i < 200; i++)
		{
			lock (mGot)
			{
				byte[] aGot = mGot.Skip(aFrom).FirstOrDefault(b => b.Take(iAnswer.Length).SequenceEqual(iAnswer));
				if (aGot != null) return aGot;
			}
			Thread.Sleep(25);
		}
		return null;
	}

	void Read()
	{
		try
		{
			NetworkStream aStream = mTcp.GetStream();
			byte[] aHead = new byte[2];
			while (ReadAll(aStream, aHead))
			{
				byte[] aBody = new byte[BitConverter.ToUInt16(aHead, 0)];
				if (!ReadAll(aStream, aBody)) return;
				lock (mGot) mGot.Add(aBody);
				if (mHeard != null) mHeard(this, aBody);
			}
		}
		catch (Exception) { }
	}

	static bool ReadAll(NetworkStream iStream, byte[] iBuf)
	{
		for (int aGot = 0, n; aGot < iBuf.Length; aGot += n)
			if ((n = iStream.Read(iBuf, aGot, iBuf.Length - aGot)) <= 0) return false;
		return true;
	}

	public void Dispose() { mTcp.Close(); }
}
