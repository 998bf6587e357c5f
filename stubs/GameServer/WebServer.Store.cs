// Stand-in web server: the store's web calls: gift titles (WebGift), the point event page (PointWeb), the
// local-money card page (LocalMoney) and purchase receipts (WebService), which can never be verified here, so
// nothing bought outside the game is paid.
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
			case "PointWeb":
			{
				// The point event page (web ID 11): Order 1 the player's points ("1|1|" and the points line), Order 2 / 3
				// an exchange of special / exchange gift Item ("1|order|item", or "2|reason"). The page names no
				// player: it is the newest of the players on line ("2|0" when none is).
				int aOrder, aItem;
				int.TryParse(iQuery["Order"], out aOrder);
				int.TryParse(iQuery["Item"], out aItem);
				lock (mState)
				{
					State.Player aPlayer = mState.mPlayers.LastOrDefault(p => p.mSession != null);
					if (aPlayer == null) oAnswer = "2|0";
					else if (aOrder == 1) oAnswer = "1|1|" + mState.PointLine(aPlayer);
					else
					{
						int aFail = mState.ExchangePoints(aPlayer, aOrder, aItem);
						oAnswer = aFail == 0 ? "1|" + aOrder + "|" + aItem : "2|" + aFail;
					}
				}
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
