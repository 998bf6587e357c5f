// Stand-in for the Prime31 Etcetera plug-in for Android (EtceteraAndroid), for running the game off-engine: local
// notifications are kept in memory (nothing is shown), and a web view cannot open here.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	sealed class Notification
	{
		public string Title, Subtitle, TickerText, ExtraData;
		public System.DateTime Due;
	}

	static int sNextId = 1;
	static readonly Dictionary<int, Notification> sScheduled = new Dictionary<int, Notification>();

	// Schedules a notification that many seconds from now; returns its id for cancelNotification.
	public static int scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData)
	{
		Notification n = new Notification();
		n.Title = title;
		n.Subtitle = subtitle;
		n.TickerText = tickerText;
		n.ExtraData = extraData;
		n.Due = System.DateTime.Now.AddSeconds(secondsFromNow);
		int aId = sNextId++;
		sScheduled[aId] = n;
		Debug.Log("EtceteraAndroid.scheduleNotification " + aId + " at " + n.Due.ToString("yyyy-MM-dd HH:mm:ss") + ": " + title);
		return aId;
	}

	public static void cancelNotification(int notificationId)
	{
		if (sScheduled.Remove(notificationId)) Debug.Log("EtceteraAndroid.cancelNotification " + notificationId);
	}

	public static void showCustomWebView(string url, bool disableTitle, bool disableBackButton)
	{
		Debug.Log("EtceteraAndroid.showCustomWebView " + url + ": no web view here");
	}
}
