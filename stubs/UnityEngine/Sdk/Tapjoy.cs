// Stand-in for the Tapjoy plug-in for Android (TapjoyAndroid), for running the game off-engine: it keeps its setup; the
// offer wall cannot open here.
using UnityEngine;

public static class TapjoyAndroid
{
	static string sAppId, sUserId;

	public static void init(string appId, string secretKey, bool enableLogging)
	{
		sAppId = appId;
		Debug.Log("TapjoyAndroid.init " + appId);
	}

	public static void setUserId(string userId) { sUserId = userId; }

	public static void showOffers()
	{
		Debug.Log("TapjoyAndroid.showOffers for user " + sUserId + " of " + sAppId + ": no offer wall here");
	}
}
