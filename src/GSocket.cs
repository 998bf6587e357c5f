using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// The TCP link to the game server. Connecting and receiving run on a background thread; Update,
/// called once a frame by MGameSys, raises the link events and hands each received message to
/// the handler registered for its main and sub kind, on the main thread.
/// SendMsg sends at once on a live link; without one it keeps the message and connects, and the
/// kept messages go out after the re-login (HandleAfterLink).
/// </summary>
public static class GSocket
{
	/// <summary>
	/// Handler of one received message kind.
	/// </summary>
	public delegate void TMsgProc(ref TNetMsg iMsg);

	/// <summary>
	/// Link established.
	/// </summary>
	public static TOnEvent sOnConnect;

	/// <summary>
	/// Established link lost or closed.
	/// </summary>
	public static TOnEvent sOnDiconnect;

	/// <summary>
	/// Connect attempt failed.
	/// </summary>
	public static TOnEvent sOnLinkFail;

	/// <summary>
	/// The server sent a stream that cannot be cut into packets; the link is closed.
	/// </summary>
	public static TOnEvent sOnSystemError;

	/// <summary>
	/// Seconds a connect attempt may take before it counts as failed.
	/// </summary>
	private const int cConnectTimeOut = 10;

	private enum eLinkEvent
	{
		Connect,
		LinkFail,
		Disconnect,
		SystemError
	}

	private static Dictionary<int, TMsgProc> mProcDic;

	private static string mIP = "127.0.0.1";
	private static int mPort = 15800;

	private static TcpClient mClient;
	private static NetworkStream mStream;

	/// <summary>
	/// Raised each time a link is started or dropped, so a background thread of an older link
	/// reports nothing.
	/// </summary>
	private static int mLinkID;

	private static volatile bool mIsConnecting;
	private static volatile bool mIsConnected;

	private static object mLock = new object();
	private static Queue<TNetMsg> mRecQueue = new Queue<TNetMsg>();
	private static Queue<eLinkEvent> mEventQueue = new Queue<eLinkEvent>();

	/// <summary>
	/// Packets sent with SendMsg while there was no link.
	/// </summary>
	private static List<byte[]> mWaitSendList = new List<byte[]>();

	public static void Initialization()
	{
		mProcDic = new Dictionary<int, TMsgProc>();
		lock (mLock)
		{
			mRecQueue.Clear();
			mEventQueue.Clear();
		}
		mWaitSendList.Clear();
		TPacket.Clear();
	}

	public static void Finalization()
	{
		Close();
		if (mProcDic != null)
		{
			mProcDic.Clear();
		}
		lock (mLock)
		{
			mRecQueue.Clear();
			mEventQueue.Clear();
		}
		mWaitSendList.Clear();
	}

	public static void SetIPPort(string iIP, int iPort)
	{
		mIP = iIP;
		mPort = iPort;
	}

	/// <summary>
	/// Registers the handler of one message kind; a second registration of the same kind replaces
	/// the first.
	/// </summary>
	public static void AddMsgProcs(byte iMain, byte iSub, TMsgProc iProc)
	{
		if (mProcDic == null)
		{
			mProcDic = new Dictionary<int, TMsgProc>();
		}
		mProcDic[(iMain << 8) | iSub] = iProc;
	}

	/// <summary>
	/// Starts connecting to the address set by SetIPPort, dropping any current link. The result
	/// comes through sOnConnect or sOnLinkFail.
	/// </summary>
	public static void Connect()
	{
		Close();

		int aLinkID;
		lock (mLock)
		{
			mLinkID++;
			aLinkID = mLinkID;
			mIsConnecting = true;
		}
		string aIP = mIP;
		int aPort = mPort;
		Thread aThread = new Thread(() => LinkThread(aLinkID, aIP, aPort));
		aThread.IsBackground = true;
		aThread.Name = "GSocket";
		aThread.Start();
	}

	/// <summary>
	/// Closes the link and drops unsent and unhandled messages. A live link reports sOnDiconnect.
	/// </summary>
	public static void Disconnect()
	{
		bool aWasConnected = mIsConnected;
		Close();
		lock (mLock)
		{
			mRecQueue.Clear();
			mEventQueue.Clear();
		}
		mWaitSendList.Clear();

		if (aWasConnected && sOnDiconnect != null)
		{
			sOnDiconnect();
		}
	}

	/// <summary>
	/// Empties the build buffer before a new message is pushed.
	/// </summary>
	public static void Clear()
	{
		TPacket.Clear();
	}

	/// <summary>
	/// Sends what was pushed since Clear as message (main, sub). Without a link the message is
	/// kept and a connect starts; it goes out after the re-login.
	/// </summary>
	public static void SendMsg(byte iMain, byte iSub)
	{
		byte[] aPacket = THandleMsg.MakePacket(iMain, iSub, TPacket.GetData());
		if (mIsConnected)
		{
			Send(aPacket);
			return;
		}

		mWaitSendList.Add(aPacket);
		if (!mIsConnecting)
		{
			Connect();
		}
	}

	/// <summary>
	/// Sends only on a live link; without one the message is dropped.
	/// </summary>
	public static void SendMsgDontConnect(byte iMain, byte iSub)
	{
		byte[] aPacket = THandleMsg.MakePacket(iMain, iSub, TPacket.GetData());
		if (!mIsConnected)
		{
			Debug.Log("GSocket not connected, drop " + iMain + "-" + iSub);
			return;
		}
		Send(aPacket);
	}

	/// <summary>
	/// After a re-login on a new link, sends the messages kept while the link was down.
	/// </summary>
	public static void HandleAfterLink()
	{
		List<byte[]> aList = new List<byte[]>(mWaitSendList);
		mWaitSendList.Clear();
		for (int i = 0; i < aList.Count; i++)
		{
			if (!mIsConnected)
			{
				mWaitSendList.AddRange(aList.GetRange(i, aList.Count - i));
				return;
			}
			Send(aList[i]);
		}
	}

	/// <summary>
	/// Runs each frame: link events first, then every received message in arrival order.
	/// </summary>
	public static void Update()
	{
		while (true)
		{
			eLinkEvent aEvent;
			lock (mLock)
			{
				if (mEventQueue.Count == 0)
				{
					break;
				}
				aEvent = mEventQueue.Dequeue();
			}
			DoLinkEvent(aEvent);
		}

		while (true)
		{
			TNetMsg aMsg;
			lock (mLock)
			{
				if (mRecQueue.Count == 0)
				{
					break;
				}
				aMsg = mRecQueue.Dequeue();
			}
			DoMsg(aMsg);
		}
	}

	private static void DoLinkEvent(eLinkEvent iEvent)
	{
		switch (iEvent)
		{
			case eLinkEvent.Connect:
				if (sOnConnect != null)
				{
					sOnConnect();
				}
				break;
			case eLinkEvent.LinkFail:
				if (sOnLinkFail != null)
				{
					sOnLinkFail();
				}
				break;
			case eLinkEvent.Disconnect:
				if (sOnDiconnect != null)
				{
					sOnDiconnect();
				}
				break;
			case eLinkEvent.SystemError:
				if (sOnSystemError != null)
				{
					sOnSystemError();
				}
				break;
		}
	}

	private static void DoMsg(TNetMsg iMsg)
	{
		TMsgProc aProc;
		if (mProcDic == null || !mProcDic.TryGetValue((iMsg.MsgNo << 8) | iMsg.SubNo, out aProc))
		{
			Debug.Log("GSocket no handler for " + iMsg.MsgNo + "-" + iMsg.SubNo);
			return;
		}

		try
		{
			aProc(ref iMsg);
		}
		catch (Exception e)
		{
			Debug.LogError("GSocket handler " + iMsg.MsgNo + "-" + iMsg.SubNo + " : " + e);
		}
	}

	private static void Send(byte[] iPacket)
	{
		NetworkStream aStream = mStream;
		try
		{
			aStream.Write(iPacket, 0, iPacket.Length);
		}
		catch (Exception e)
		{
			Debug.Log("GSocket send fail : " + e.Message);
			LinkLost(mLinkID);
		}
	}

	/// <summary>
	/// Closes the current link without raising any event.
	/// </summary>
	private static void Close()
	{
		TcpClient aClient;
		lock (mLock)
		{
			mLinkID++;
			mIsConnecting = false;
			mIsConnected = false;
			aClient = mClient;
			mClient = null;
			mStream = null;
		}
		if (aClient != null)
		{
			try
			{
				aClient.Close();
			}
			catch (Exception)
			{
			}
		}
	}

	/// <summary>
	/// Closes the link of iLinkID if it is still the current one and reports the loss.
	/// </summary>
	private static void LinkLost(int iLinkID)
	{
		TcpClient aClient;
		lock (mLock)
		{
			if (iLinkID != mLinkID || !mIsConnected)
			{
				return;
			}
			mLinkID++;
			mIsConnected = false;
			aClient = mClient;
			mClient = null;
			mStream = null;
			mEventQueue.Enqueue(eLinkEvent.Disconnect);
		}
		try
		{
			aClient.Close();
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Background thread of one link: connects, then reads until the link ends.
	/// </summary>
	private static void LinkThread(int iLinkID, string iIP, int iPort)
	{
		TcpClient aClient = new TcpClient();
		aClient.NoDelay = true;
		bool aOK;
		try
		{
			aOK = aClient.ConnectAsync(iIP, iPort).Wait(cConnectTimeOut * 1000) && aClient.Connected;
		}
		catch (Exception e)
		{
			Debug.Log("GSocket connect fail : " + e.Message);
			aOK = false;
		}

		NetworkStream aStream = null;
		lock (mLock)
		{
			if (iLinkID != mLinkID)
			{
				aOK = false;
			}
			else
			{
				mIsConnecting = false;
				if (aOK)
				{
					aStream = aClient.GetStream();
					mClient = aClient;
					mStream = aStream;
					mIsConnected = true;
					mEventQueue.Enqueue(eLinkEvent.Connect);
				}
				else
				{
					mEventQueue.Enqueue(eLinkEvent.LinkFail);
				}
			}
		}
		if (!aOK)
		{
			aClient.Close();
			return;
		}

		byte[] aBuf = new byte[8192];
		List<byte> aRecBuf = new List<byte>();
		while (true)
		{
			int aCount;
			try
			{
				aCount = aStream.Read(aBuf, 0, aBuf.Length);
			}
			catch (Exception)
			{
				aCount = 0;
			}
			if (aCount <= 0)
			{
				LinkLost(iLinkID);
				return;
			}

			List<TNetMsg> aMsgList;
			try
			{
				aMsgList = THandleMsg.Receive(aRecBuf, aBuf, aCount);
			}
			catch (Exception e)
			{
				Debug.Log("GSocket bad stream : " + e.Message);
				lock (mLock)
				{
					if (iLinkID == mLinkID)
					{
						mEventQueue.Enqueue(eLinkEvent.SystemError);
					}
				}
				LinkLost(iLinkID);
				return;
			}

			lock (mLock)
			{
				if (iLinkID != mLinkID)
				{
					return;
				}
				for (int i = 0; i < aMsgList.Count; i++)
				{
					mRecQueue.Enqueue(aMsgList[i]);
				}
			}
		}
	}
}
