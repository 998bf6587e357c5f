// Stand-in for the TalkingData game analytics SDK (TalkingDataSDK, and the TalkingData session it reports to), for running
// the game off-engine: nothing is sent anywhere; the session and the recent events are kept in memory and logged.
using System.Collections.Generic;
using UnityEngine;

namespace TalkingData
{
	public static class TalkingDataGA
	{
		const int MaxKept = 200;
		static readonly List<string> sEvents = new List<string>();

		public static bool SessionStarted { get; internal set; }
		public static string AppId { get; internal set; }
		public static string ChannelId { get; internal set; }
		public static int Level { get; internal set; }
		public static string GameServer { get; internal set; }

		// The latest events, oldest first.
		public static string[] RecentEvents { get { return sEvents.ToArray(); } }

		internal static void Record(string iEvent)
		{
			if (sEvents.Count >= MaxKept) sEvents.RemoveAt(0);
			sEvents.Add(iEvent);
			Debug.Log("TalkingData " + iEvent);
		}
	}
}

public static class TalkingDataSDK
{
	public static void onStart(string appId, string channelId)
	{
		TalkingData.TalkingDataGA.AppId = appId;
		TalkingData.TalkingDataGA.ChannelId = channelId;
		TalkingData.TalkingDataGA.SessionStarted = true;
		TalkingData.TalkingDataGA.Record("start " + channelId);
	}

	public static void onEnd()
	{
		TalkingData.TalkingDataGA.SessionStarted = false;
		TalkingData.TalkingDataGA.Record("end");
	}

	public static void setLevel(int level)
	{
		TalkingData.TalkingDataGA.Level = level;
		TalkingData.TalkingDataGA.Record("level " + level);
	}

	public static void setGameServer(string gameServer)
	{
		TalkingData.TalkingDataGA.GameServer = gameServer;
		TalkingData.TalkingDataGA.Record("server " + gameServer);
	}

	public static void onEvent(string eventId, string value) { TalkingData.TalkingDataGA.Record("event " + eventId + " " + value); }

	// Missions (levels, challenges).
	public static void onBegin(string missionId) { TalkingData.TalkingDataGA.Record("mission begin " + missionId); }
	public static void onCompleted(string missionId) { TalkingData.TalkingDataGA.Record("mission completed " + missionId); }
	public static void onFailed(string missionId, string cause) { TalkingData.TalkingDataGA.Record("mission failed " + missionId + ": " + cause); }

	// Items bought and used with the game's currency.
	public static void onPurchase(string item, int number, double priceInVirtualCurrency) { TalkingData.TalkingDataGA.Record("purchase " + item + " x" + number + " for " + priceInVirtualCurrency); }
	public static void onUse(string item, int number) { TalkingData.TalkingDataGA.Record("use " + item + " x" + number); }

	// A request to pay real money (the payment itself is not reported here).
	public static void onChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		TalkingData.TalkingDataGA.Record("charge request " + orderId + " " + iapId + " " + currencyAmount + " " + currencyType + " -> " + virtualCurrencyAmount + " via " + paymentType);
	}
}
