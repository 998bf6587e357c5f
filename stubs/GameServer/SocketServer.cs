// Stand-in for the game's socket server: accepts clients on loopback TCP, frames packets as the client does
// (ushort length of the rest, byte main, byte sub, payload; little-endian) and hands each to its handler.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace GameServer
{
	public class Packet
	{
		public byte mMain, mSub;
		readonly byte[] mData;
		int mPos;
		readonly List<byte> mOut = new List<byte>();

		public Packet(byte iMain, byte iSub, byte[] iData = null)
		{
			mMain = iMain;
			mSub = iSub;
			mData = iData ?? new byte[0];
		}

		public bool More { get { return mPos < mData.Length; } }
		public byte Byte() { return mData[mPos++]; }
		public ushort Word() { mPos += 2; return BitConverter.ToUInt16(mData, mPos - 2); }
		public uint DWord() { mPos += 4; return BitConverter.ToUInt32(mData, mPos - 4); }
		public int Int() { return unchecked((int)DWord()); }
		public string Str()
		{
			int aLen = Word();
			mPos += aLen;
			return Encoding.ASCII.GetString(mData, mPos - aLen, aLen);
		}
		public T Json<T>() { return JsonConvert.DeserializeObject<T>(Str()); }

		public Packet Put(byte iValue) { mOut.Add(iValue); return this; }
		public Packet Put(bool iValue) { mOut.Add(iValue ? (byte)1 : (byte)0); return this; }
		public Packet Put(ushort iValue) { mOut.AddRange(BitConverter.GetBytes(iValue)); return this; }
		public Packet Put(uint iValue) { mOut.AddRange(BitConverter.GetBytes(iValue)); return this; }
		public Packet Put(int iValue) { mOut.AddRange(BitConverter.GetBytes(iValue)); return this; }
		public Packet Put(ulong iValue) { mOut.AddRange(BitConverter.GetBytes(iValue)); return this; }
		public Packet Put(float iValue) { mOut.AddRange(BitConverter.GetBytes(iValue)); return this; }
		public Packet Put(string iValue)
		{
			byte[] aBytes = Encoding.ASCII.GetBytes(iValue ?? "");
			Put((ushort)aBytes.Length);
			mOut.AddRange(aBytes);
			return this;
		}
		public Packet PutJson(object iValue)
		{
			return Put(JsonConvert.SerializeObject(iValue, new JsonSerializerSettings { StringEscapeHandling = StringEscapeHandling.EscapeNonAscii }));
		}

		public byte[] Frame()
		{
			byte[] aFrame = new byte[4 + mOut.Count];
			BitConverter.GetBytes((ushort)(2 + mOut.Count)).CopyTo(aFrame, 0);
			aFrame[2] = mMain;
			aFrame[3] = mSub;
			mOut.CopyTo(aFrame, 4);
			return aFrame;
		}
	}

	// One connected client.
	public class Session
	{
		public readonly TcpClient mClient;
		public State.Player mPlayer;
		public State.Account mAccount;
		public bool mInLobby, mShowOthers = true;
		// The server time this client holds: what it was last told (1/1 on the link, 4/105 at login).
		public DateTime mClock;

		public Session(TcpClient iClient) { mClient = iClient; }

		// A message to a player whose link has closed is dropped.
		public void Send(Packet iPacket)
		{
			byte[] aFrame = iPacket.Frame();
			try { lock (this) mClient.GetStream().Write(aFrame, 0, aFrame.Length); }
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			catch (InvalidOperationException) { }
		}
	}

	public partial class SocketServer
	{
		readonly State mState;
		readonly TcpListener mListener;
		readonly List<Session> mSessions = new List<Session>();
		readonly Dictionary<int, Action<Session, Packet>> mHandlers = new Dictionary<int, Action<Session, Packet>>();

		public SocketServer(State iState, int iPort)
		{
			mState = iState;
			mListener = new TcpListener(IPAddress.Loopback, iPort);
			Register();
			RegisterSocial();
			RegisterSoldier();
			RegisterKacha();
			RegisterStore();
			RegisterBattle();
			RegisterGuild();
			RegisterOther();
			RegisterPVP();
		}

		void On(int iMain, int iSub, Action<Session, Packet> iHandler) { mHandlers[iMain * 256 + iSub] = iHandler; }

		// The handlers of each area, registered beside the login and lobby ones.
		partial void RegisterSocial();
		partial void RegisterSoldier();
		partial void RegisterKacha();
		partial void RegisterStore();
		partial void RegisterBattle();
		partial void RegisterGuild();
		partial void RegisterOther();
		partial void RegisterPVP();

		public void Start()
		{
			mListener.Start();
			new Thread(Accept) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			mListener.Stop();
			lock (mSessions) foreach (Session s in mSessions) s.mClient.Close();
		}

		void Accept()
		{
			while (true)
			{
				TcpClient aClient;
				try { aClient = mListener.AcceptTcpClient(); }
				catch (Exception) { return; }
				Session aSession = new Session(aClient);
				lock (mSessions) mSessions.Add(aSession);
				Greet(aSession);
				new Thread(() => Serve(aSession)) { IsBackground = true }.Start();
			}
		}

		void Serve(Session iSession)
		{
			try
			{
				NetworkStream aStream = iSession.mClient.GetStream();
				byte[] aHead = new byte[2];
				while (ReadAll(aStream, aHead))
				{
					byte[] aBody = new byte[BitConverter.ToUInt16(aHead, 0)];
					if (aBody.Length < 2 || !ReadAll(aStream, aBody)) break;
					Packet aPacket = new Packet(aBody[0], aBody[1], aBody[2..]);
					Action<Session, Packet> aHandler;
					if (!mHandlers.TryGetValue(aPacket.mMain * 256 + aPacket.mSub, out aHandler))
					{
						System.Console.Error.WriteLine("no handler for " + aPacket.mMain + "," + aPacket.mSub);
						continue;
					}
					lock (mState)
					{
						aHandler(iSession, aPacket);
						if (iSession.mPlayer != null) State.Collect(iSession.mPlayer);
					}
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				lock (mSessions) mSessions.Remove(iSession);
				lock (mState)
				{
					if (iSession.mPlayer != null) LeaveLobby(iSession);
					if (iSession.mPlayer != null && iSession.mPlayer.mSession == iSession) iSession.mPlayer.mSession = null;
				}
				iSession.mClient.Close();
			}
		}

		static bool ReadAll(Stream iStream, byte[] iBuf)
		{
			for (int aGot = 0, n; aGot < iBuf.Length; aGot += n)
				if ((n = iStream.Read(iBuf, aGot, iBuf.Length - aGot)) <= 0) return false;
			return true;
		}
	}
}
