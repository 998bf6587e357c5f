// Stand-in web server: the store's web calls: gift titles (WebGift), the local-money card page (LocalMoney) and
// purchase receipts (WebService), which can never be verified here, so nothing bought outside the game is paid.
using System.Collections.Specialized;
using System.Linq;

namespace GameServer
{
	public partial class WebServer
	{
		partial void StoreWebCall(string iPath, NameValueCollection iQuery, ref string oAnswer)
		{
			switch (iPath)
			{
			case "WebGift":
			{
				// "ID|Title" lines of the gift titles newer than the client's last one.
				int aLast;
				int.TryParse(iQuery["lastcode"], out aLast);
				lock (mState)
					oAnswer = string.Join("\n", mState.mGiftTitleAy.Where(x => x.Key > aLast).Select(x => x.Key + "|" + x.Value));
				break;
			}
			case "LocalMoney":
				oAnswer = "Point cards can not be paid on this server (player " + (iQuery["GameID"] ?? "?") + ").";
				break;
			case "WebService":
				// A purchase receipt (uid, serverno, flow, signature, message, hash): "1", the purchase data
				// does not check out, as no store signature can be verified here.
				if (iQuery["signature"] != null) oAnswer = "1";
				break;
			}
		}
	}
}
