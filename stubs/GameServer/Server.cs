// Stand-in game server: starts the web part and the socket part over one in-memory state.
namespace GameServer
{
	public class Server
	{
		public readonly State mState = new State();
		readonly WebServer mWeb;
		readonly SocketServer mSocket;

		public Server(string iAssetsPath, int iGamePort, int iWebPort)
		{
			mWeb = new WebServer(mState, iAssetsPath, iWebPort, iGamePort);
			mSocket = new SocketServer(mState, iGamePort);
		}

		public void Start()
		{
			mSocket.Start();
			mWeb.Start();
		}

		public void Stop()
		{
			mWeb.Stop();
			mSocket.Stop();
		}
	}
}
