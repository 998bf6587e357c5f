using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

// The store, its rewards and the stamina screen, reached from the lobby as a new player does.
public class StoreTests
{
	const string A = "UIRoot/Camera/Anchor/";
	const string Lobby = A + "MainMenu_1/";

	// Registers a game account, makes a character and closes the welcome pages: the player stands in the lobby.
	static readonly string[] sToLobby =
	{
		"wait 20",
		"click " + A + "LoginMenu_4/StartBtn", "wait 5",
		"click " + A + "IDSelect/MainFrame", "wait 5",
		"click " + A + "IDBind_2/Frame_1", "wait 5",
		"type " + A + "IDSet/InputWordID storeacct1",
		"type " + A + "IDSet/InputWordPW secret1",
		"type " + A + "IDSet/InputWordPW2 secret1",
		"click " + A + "IDSet/SetBtn", "wait 10",
		"click " + A + "SeverSelect/Frame_2", "wait 15",
		"click " + A + "NewbieTeach/FullMask", "wait 3",
		"type " + A + "PlayerName/InputWordName Shop1",
		"click " + A + "PlayerName/OkBtn", "wait 10",
		"click " + A + "NewbieTeach/FullMask", "wait 3",
		"click " + A + "NewbieTeach/FullMask", "wait 3",
		"click " + A + "SelectBtn/RoleBtn_1", "wait 5",
		"click " + A + "SortInfo/OkBtn", "wait 20",
		"click " + A + "Welcome/OkBtn", "wait 2",
		"click " + A + "Welcome/OkBtn", "wait 3",
	};

	static string Play(GameRun iRun, params string[] iCommands)
	{
		return iRun.Play(sToLobby.Concat(iCommands).ToArray());
	}

	// E1 + E5: the store lists its rows, the VIP progress and the badge of rewards to take (the level-1 bonus and
	// the server's three waiting gifts); its award row opens the award screen.
	[Fact]
	public void StoreMenu_ShowsRowsVIPAndRewardBadge_AndOpensTheAwards()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = Play(aRun, "click " + Lobby + "MainUi_Down/StoreBtn", "wait 8", "dump " + A + "Store",
				"click " + A + "Store/Frame/Frame_1", "wait 8", "dump " + A + "Award");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Store/Frame/Frame_1/Word_TitleName text=\"<color=#FFFF99>Awards</color>\"", aScreen);
			Assert.Contains("Store/Frame/Frame_1/Word_1 label=\"4\"", aScreen);
			Assert.Contains("Store/Frame/Frame_VIP/Word_Num text=\"<color=#000000>0/60</color>\"", aScreen);
			Assert.Contains("MyCard Top up", aScreen);
			Assert.Contains("Award/Frame/Frame/Word_Num text=\"<color=#66FFFF>Progress:", aScreen);
		}
	}

	// E8 + E7: the stamina screen shows the bar, the refill price and today's refills; a full bar is not refilled
	// (no purchase is sent); its VIP button lists the VIP levels.
	[Fact]
	public void Stamina_AFullBarIsNotRefilled_AndTheVIPTableLists()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = Play(aRun, "click " + Lobby + "MainUi_Up/UpFrame/STA/STABtn", "wait 8", "dump " + A + "STAInfo",
				"click " + A + "STAInfo/BuyBtn", "wait 3", "click " + A + "STAInfo/VIPBtn", "wait 5", "dump " + A + "VipInfo");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("STAInfo/Word_Energy_Num text=\"<color=#66ff00>120/120</color>\"", aScreen);
			Assert.Contains("STAInfo/Word_Price_Num text=\"40\"", aScreen);
			Assert.Contains("STAInfo/Word_Count_Num text=\"1/1\"", aScreen);
			Assert.DoesNotContain("Send006_001", aRun.mErr);
			Assert.Contains("VIP_10/Word_Info label=\"VIP 10\"", aScreen);
		}
	}

	// The store from the lobby of a new player (own ID and name), then the commands.
	static string Shop(GameRun iRun, string iID, string iName, params string[] iCommands)
	{
		return iRun.Play(GameRun.ToLobby(iID, iName).Concat(new[] { "click " + Lobby + "MainUi_Down/StoreBtn", "wait 8" }).Concat(iCommands).ToArray());
	}

	static int Count(string iText, string iPart)
	{
		return (iText.Length - iText.Replace(iPart, "").Length) / iPart.Length;
	}

	// E1: the VIP row opens the VIP web page (web ID 14).
	[Fact]
	public void VIPRow_OpensItsWebPage()
	{
		using (GameRun aRun = new GameRun())
		{
			Shop(aRun, "storevip1", "Vipa", "click " + A + "Store/Frame/Frame_VIP", "wait 2");
			Assert.Contains("showCustomWebView http://127.0.0.1:" + aRun.mWebPort + "/Web/14", aRun.mErr);
		}
	}

	// E3: a card with no number is not sent; two typed cards are each sent and refused unpaid with the
	// request's text; the diamonds stay.
	[Fact]
	public void PointCards_AreRefusedUnpaid_AndAnEmptyNumberIsNotSent()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = Shop(aRun, "storecard1", "Carda", "click " + A + "Store/Frame/Frame_2#2", "wait 5",
				"type " + A + "BuyPoint/InputPassword 4321", "click " + A + "BuyPoint/Btn", "wait 3", "dump " + A + "InfoBox",
				"type " + A + "BuyPoint/InputCardID 12345678", "click " + A + "BuyPoint/Btn", "wait 3", "dump " + A + "InfoBox",
				"click " + A + "InfoBox/SystemFrame/Button_2", "wait 1",
				"type " + A + "BuyPoint/InputCardID 9", "click " + A + "BuyPoint/Btn", "wait 3", "dump " + A + "InfoBox");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("no active object at " + A + "InfoBox", aScreen);
			Assert.Equal(2, Count(aRun.mErr, "Send006_007@2"));
			Assert.Equal(2, Count(aRun.mErr, "Rec006_007@2"));
			Assert.Equal(2, Count(aScreen, "gh.(2)</color>"));
			Assert.Equal(10u, aRun.mServer.mState.mPlayers[0].mBase.KeepData.Diamond);
		}
	}

	// E4: two MyCard packs each start their own unpaid transaction for their price; nothing is credited.
	[Fact]
	public void MyCardPacks_StartUnpaidTransactionsForTheirPrices()
	{
		using (GameRun aRun = new GameRun())
		{
			string aScreen = Shop(aRun, "storepack1", "Packa", "click " + A + "Store/Frame/Frame_2", "wait 5",
				"click " + A + "MyCardBuy/Frame/Frame#2", "wait 1", "click " + A + "MyCardBuy/Frame/Frame#3", "wait 3",
				"dump " + A + "MyCardBuy", "dump " + Lobby + "MainUi_Up/UpFrame/Jewel");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Word_Prize#2 text=\"Price $150\"", aScreen);
			Assert.Contains("MyCardConnector transaction 1: 53", aRun.mErr);
			Assert.Contains(" for 50 - not paid", aRun.mErr);
			Assert.Contains("MyCardConnector transaction 2: 168", aRun.mErr);
			Assert.Contains(" for 150 - not paid", aRun.mErr);
			Assert.Contains("Jewel/Word_Jewel_Num label=\"10\"", aScreen);
			Assert.Equal(10u, aRun.mServer.mState.mPlayers[0].mBase.KeepData.Diamond);
		}
	}

	// After the tutorial (its end, the first battle, is set on the server here: GameMark bit 1) as soon as the
	// character exists, so the lobby starts past it.
	static Task PastTutorial(GameRun iRun, string iName)
	{
		return iRun.OnPlayer(iName, (s, p) => GMark.Is(ref p.mBase.GameMark, 1, true));
	}

	// E5: the awards list the server's gifts and the milestone bonuses; the level-1 bonus (diamonds) and a soldier
	// gift are taken and added; the top-up bonus (60 diamonds bought) is not reached and its row sends nothing.
	[Fact]
	public void Awards_GiftAndBonusAreTaken_AndAnUnreachedBonusIsRefused()
	{
		using (GameRun aRun = new GameRun())
		{
			PastTutorial(aRun, "Awrd");
			const string Row = A + "Award/Frame/Frame";
			string aScreen = Shop(aRun, "storeaward1", "Awrd", "click " + A + "Store/Frame/Frame_1", "wait 8", "dump " + A + "Award",
				"click " + Row + "#6", "wait 2", "click " + Row + "#4", "wait 3", "dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 2",
				"click " + Row + "#3", "wait 3", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 3",
				"dump " + A + "Award", "dump " + Lobby + "MainUi_Up/UpFrame/Jewel");
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Word_PlayerName#3 text=\"<color=#ffff99>Recruit gift</color>\"", aScreen);
			Assert.Contains("Word_Info#3 text=\"Soldier: <color=#66FFFF>Cao Cao</color>\"", aScreen);
			Assert.Contains("Word_Num#3 text=\"<color=#66FFFF>Progress:0/60</color>\"", aScreen);
			// The top-up row sends nothing; the level row and the soldier gift are given.
			Assert.Equal(1, Count(aRun.mErr, "Send008_001@"));
			Assert.Contains("Send008_001@1_1", aRun.mErr);
			Assert.Contains("Rec008_001@1", aRun.mErr);
			Assert.Contains("Rec008_002@1", aRun.mErr);
			Assert.Contains("Jewel/Word_Jewel_Num label=\"30\"", aScreen);
			Assert.Contains("Progress:1/5", aScreen);
			GameServer.State.Player aPlayer = aRun.mServer.mState.mPlayers[0];
			Assert.Equal(30u, aPlayer.mBase.KeepData.Diamond);
			// the new player's six and the gift's
			Assert.Equal(7, aPlayer.mBase.ItemAy.Count(x => x.ID != 0));
		}
	}

	// E6: past the tutorial the lobby shows the banner button; a banner opens its web page, the point banner the point
	// event with the player's points from the web server; a 100-point gift is exchanged (the points go down), a
	// 1000-point gift is refused for too few points (no request is sent).
	[Fact]
	public void Banner_OpensItsPage_AndThePointWebExchanges()
	{
		using (GameRun aRun = new GameRun())
		{
			PastTutorial(aRun, "Bnra");
			const string Page = A + "PointWeb/PageAll/";
			string aScreen = aRun.Play(GameRun.ToLobby("storebanner1", "Bnra").Concat(new[] { "click " + Lobby + "MainUi_Up/UpBtn/Banner", "wait 5",
				"dump " + A + "BannerPage", "click " + A + "BannerPage/BannerBtn_1", "wait 2", "click " + A + "BannerPage/BannerBtn_2", "wait 10",
				"dump " + Page + "Main/InfoFrame", "click " + Page + "Main/Btn_3", "wait 1", "click " + Page + "Page_3/Frame/Frame", "wait 3",
				"dump " + Page + "Page_3_1", "click " + Page + "Page_3_1/CancelBtn", "wait 1", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 5",
				"dump " + A + "InfoBox", "click " + A + "InfoBox/SystemFrame/Button_2", "wait 1", "click " + Page + "Page_3_1/OkBtn", "wait 1",
				"click " + Page + "Page_3/Frame/Frame#2", "wait 3", "click " + Page + "Page_3_1/CancelBtn", "wait 3",
				"dump " + Page + "Main/InfoFrame", "dump " + Page + "Page_3_1" }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("BannerPage/Word_Ttile text=\"<color=#000000>Events</color>\"", aScreen);
			Assert.Contains("BannerPage/BannerBtn_1/Pic sprite=Banner_3", aScreen);
			Assert.Contains("showCustomWebView http://127.0.0.1:" + aRun.mWebPort + "/Web/8", aRun.mErr);
			Assert.Contains("Word_2 text=\"<color=#000000>Points now: 300</color>\"", aScreen);
			Assert.Contains("Page_3_1/Word_Name text=\"Liu Bei\"", aScreen);
			Assert.Contains("Liu Bei exchanged.", aScreen);
			Assert.Contains("Word_2 text=\"<color=#000000>Points now: 200</color>\"", aScreen);
			Assert.Contains("CancelBtn/Word text=\"<color=#808080>Exchange</color>\"", aScreen);
			Assert.Contains("PointWeb?Event=1&Order=3&Item=0", aRun.mErr);
			Assert.DoesNotContain("Order=3&Item=1", aRun.mErr);
			GameServer.State.Player aPlayer = aRun.mServer.mState.mPlayers[0];
			Assert.Equal(200, aRun.mServer.mState.Points(aPlayer).mNow);
			Assert.Contains(aPlayer.mBase.ItemAy, x => x.ID == 5);
		}
	}

	// E9: past the tutorial and the evaluate gift (EverMark bit 3, set here), at 12:10 server time the lobby's gift
	// button offers the new-player welfare gift; two returns from the store to the lobby give nothing; opening its
	// panel claims it once, its get button is refused.
	[Fact]
	public void NoviceGift_IsClaimedOnce_AndASecondClaimIsRefused()
	{
		using (GameRun aRun = new GameRun())
		{
			GameServer.State aState = aRun.mServer.mState;
			// an odd day of the year: the world boss takes the evening window, the midday one keeps the timed event
			aState.mClockShift = new System.DateTime(2026, 1, 3, 12, 10, 0) - System.DateTime.Now;
			PastTutorial(aRun, "Novc").ContinueWith(t =>
			{
				lock (aState) GMark.Is(ref aState.mPlayers.First(p => p.mName == "Novc").mBase.KeepData.EverMark, 3, true);
			});
			string[] aStoreTrip = { "click " + Lobby + "MainUi_Down/StoreBtn", "wait 8", "click " + Lobby + "MainUi_Title/BackBtn", "wait 5" };
			string aScreen = aRun.Play(GameRun.ToLobby("storenovice1", "Novc").Concat(aStoreTrip).Concat(aStoreTrip).Concat(new[] {
				"dump " + Lobby + "MainUi_Up/UpFrame/Jewel", "dump " + Lobby + "MainUi_Up/UpBtn/GiftBtn2",
				"click " + Lobby + "MainUi_Up/UpBtn/GiftBtn2", "wait 5", "dump " + A + "NoviceTeach", "dump " + A + "InfoBox",
				"click " + A + "InfoBox/SystemFrame/Button_2", "wait 1", "click " + A + "NoviceTeach/GetBtn", "wait 3", "dump " + A + "InfoBox",
				"dump " + Lobby + "MainUi_Up/UpFrame/Jewel" }).ToArray());
			Assert.DoesNotContain("Exception", aRun.mErr);
			Assert.Contains("Jewel/Word_Jewel_Num label=\"10\"", aScreen);
			Assert.True(Count(aRun.mErr, "Send001_010@4_3") >= 2);
			Assert.Contains(Lobby + "MainUi_Up/UpBtn/GiftBtn2/Light", aScreen);
			Assert.Contains(A + "NoviceTeach/LimitActivity", aScreen);
			Assert.Contains("Main_Word text=\"<color=#FFFFFF>Received.</color>\"", aScreen);
			Assert.Contains("gh.(2)</color>", aScreen);
			Assert.Equal(1, Count(aRun.mErr, "Rec008_004@1"));
			Assert.Contains("Jewel/Word_Jewel_Num label=\"60\"", aScreen);
			Assert.Equal(60u, aState.mPlayers[0].mBase.KeepData.Diamond);
		}
	}

	// The activity gifts come only when asked for (kind 4 sub 0: the gift button, its panel's get button), not with
	// the refreshes back in the lobby (sub 3) or on the guild boss screen (sub 1): the online gift while a login gift
	// waits, then the evaluate gift, once.
	[Fact]
	public void ActivityGifts_AreGivenOnlyWhenAsked()
	{
		using (GameRun aRun = new GameRun())
		{
			System.Collections.Generic.List<byte> aGifts = new System.Collections.Generic.List<byte>();
			using (Link aLink = new Link(aRun, "linkGift00000", "linkpass", "Gifty", (l, b) => { if (b[0] == 8) lock (aGifts) aGifts.Add(b[1]); }))
			{
				GameServer.State aState = aRun.mServer.mState;
				GameServer.State.Player aPlayer;
				lock (aState)
				{
					// 10:00, outside the midday window of the new-player gift
					aState.mClockShift = new System.DateTime(2026, 1, 3, 10, 0, 0) - System.DateTime.Now;
					aPlayer = aState.mPlayers.Single(p => p.mName == "Gifty");
					aPlayer.mBase.KeepData.LoginGiftMark = 1;
				}
				int aMoney = aPlayer.mBase.Money;
				System.Func<byte, byte[]> aAsk = iSub =>
				{
					lock (aGifts) aGifts.Clear();
					aLink.Ask(new GameServer.Packet(1, 10).Put((ushort)4).Put(iSub), 1, 10, 1, 4, 0, iSub);
					lock (aGifts) return aGifts.ToArray();
				};
				Assert.Empty(aAsk(3));
				Assert.Empty(aAsk(1));
				Assert.Equal(new byte[] { 4 }, aAsk(0));
				Assert.Equal(aMoney + GameServer.State.OnlineMoney, aPlayer.mBase.Money);
				lock (aState) aPlayer.mBase.KeepData.LoginGiftMark = 0;
				Assert.Empty(aAsk(3));
				Assert.Equal(new byte[] { 5 }, aAsk(0));
				Assert.Empty(aAsk(0));
				Assert.Equal(aMoney + GameServer.State.OnlineMoney + GameServer.State.EvaluateMoney, aPlayer.mBase.Money);
			}
		}
	}
}
