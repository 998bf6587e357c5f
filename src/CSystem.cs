using System;
using UnityEngine;

/// <summary>
/// System settings of the build: paths, web addresses, language and store choices, and the game
/// limits the client checks on its own. Settings that depend on the build kind are taken from
/// DefineCenter.sDefineKind.
/// </summary>
public static class CSystem
{
	#region Login map

	/// <summary>
	/// Login map layouts. DEFAULT_MAP is the first login table (three NPCs to pick from),
	/// NEW_LOGIN_MAP the welcome map that creates the player without an NPC pick, and
	/// NEW_SELECT_MAP the Taiwan welcome map whose pick adds a fourth NPC.
	/// </summary>
	public enum LoginType
	{
		DEFAULT_MAP = 0,
		NEW_LOGIN_MAP = 2,
		NEW_SELECT_MAP = 3
	}

	/// <summary>
	/// Map type of the login screen (0 to 3). The Taiwan builds use the Taiwan welcome map.
	/// </summary>
	public static int cLoginMapType = (int)LoginType.NEW_SELECT_MAP;

	#endregion

	#region Language and store

	/// <summary>
	/// Language code of the build: TW, HK, SC, TAI, KR (MA, EN and ID builds are not among the
	/// kinds).
	/// </summary>
	public static readonly string cLanguage = GetLanguage(DefineCenter.sDefineKind);

	public static string Language
	{
		get { return cLanguage; }
	}

	/// <summary>
	/// Bundle suffix of each country, in ECountry order; it is the language code.
	/// </summary>
	public static readonly string[] CountryAy = new string[] { "TW", "HK", "SC", "MA", "TAI", "EN", "KR", "ID" };

	public static readonly ECountry GAssetDLoadCountry = (ECountry)Array.IndexOf(CountryAy, cLanguage);

	/// <summary>
	/// Resources folders searched in order: the language's own folder first, then the common one.
	/// </summary>
	public static readonly string[] LoadResourcesPathAy = new string[] { cLanguage + "/", string.Empty };

	/// <summary>
	/// Name shown before the version on the login screen.
	/// </summary>
	public static readonly string VerName = DefineCenter.sDefineKind.ToString();

	/// <summary>
	/// Point card store family of the build.
	/// </summary>
	public static readonly eStoreVersion AndroidCash = GetAndroidCash(DefineCenter.sDefineKind);

	/// <summary>
	/// Builds sold through MyCard point cards; they hide the jewel row of the store.
	/// </summary>
	public static readonly bool IsMyCard = AndroidCash == eStoreVersion.AndroidTW || AndroidCash == eStoreVersion.AndroidHK || AndroidCash == eStoreVersion.AndroidSG;

	public static bool IsCloseMycard = false;

	public static bool HaveSingapoMycard = AndroidCash == eStoreVersion.AndroidSG;

	/// <summary>
	/// Jewels are bought through Google in-app billing on the Google Play builds.
	/// </summary>
	public static readonly bool cUseGoogleIAB = DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWGooglePlay
		|| DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWGooglePlayFull
		|| DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_KoreaGoogle;

	/// <summary>
	/// Jewels are bought through a store SDK with the product list below.
	/// </summary>
	public static readonly bool cUseSdkStore = DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWDaldario
		|| DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_Korealocal;

	/// <summary>
	/// The store SDK signs the player in itself, so the login always starts as a first login.
	/// </summary>
	public static readonly bool cUseSdkDirectLogin = DefineCenter.sDefineKind == eDefineKind.Puzzle_Android_TWDaldario;

	/// <summary>
	/// Store product ids, one per jewel pack of the store (six packs).
	/// </summary>
	public static readonly string[] productIdentifier = new string[] { "jewel_64", "jewel_150", "jewel_336", "jewel_540", "jewel_958", "jewel_4000" };

	public static readonly string AndroidIABKey = "ANDROID_IAB_PUBLIC_KEY";

	public static readonly string TapjoyAppID = "TAPJOY_APP_ID";

	public static readonly string TapjoyAppKey = "TAPJOY_APP_KEY";

	#endregion

	#region Device and paths

	/// <summary>
	/// Folder the game writes to (downloads, saved XML).
	/// </summary>
	public static string cSavePath
	{
		get { return Application.persistentDataPath; }
	}

	/// <summary>
	/// Sub folder of cSavePath for downloaded bundles and saved XML files.
	/// </summary>
	public static readonly string SaveLoadPath = "GamerBundle";

	/// <summary>
	/// The device id is the default account; login needs it to be at least 11 characters.
	/// </summary>
	public static string cDeviceUniqueIdentifier
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	public static readonly string TargetFrameRate = "30";

	public static readonly float OrigFixedUpdateTime = 0.02f;

	/// <summary>
	/// Finer physics step while gems are dragged.
	/// </summary>
	public static readonly float DragFixedUpdateTime = 0.01f;

	public static bool cIsModelFullAnim = false;

	public static bool cIsModelHDType = false;

	public static bool cIsRoomHDType = false;

	#endregion

	#region Web addresses

	/// <summary>
	/// Base address of every web call, from the GAME_WEB_URL environment setting.
	/// </summary>
	public static readonly string WebBaseURL = GetWebBaseURL();

	public static readonly string WebServiceURL = WebBaseURL + "WebService";

	public static readonly string WebGiftURL = WebBaseURL + "WebGift";

	public static readonly string DownloadURLV2 = WebBaseURL + "AssetDownLoad/";

	public static readonly string SeverListURLV2 = WebBaseURL + "SeverList/";

	public static readonly string NewVersionURL = WebBaseURL + "NewVersion";

	public static readonly string LcoalMoneyUrl = WebBaseURL + "LocalMoney";

	/// <summary>
	/// Table addresses without a scheme are paths under the web base; "0" (no page) and full
	/// addresses are kept as they are.
	/// </summary>
	public static string ToWebURL(string iUrl)
	{
		if (iUrl == null || iUrl == string.Empty || iUrl == "0" || iUrl.Contains("://"))
		{
			return iUrl;
		}
		return WebBaseURL + iUrl.TrimStart('/');
	}

	#endregion

	#region Run state

	/// <summary>
	/// Play without the game server; cleared whenever a server is entered.
	/// </summary>
	public static bool sStandaloneFlag = false;

	public static bool sDebugFlag = false;

	/// <summary>
	/// The new player goes through the tutorial.
	/// </summary>
	public static bool sNewPlayerFlag = true;

	/// <summary>
	/// Set once the login reports a player to be created.
	/// </summary>
	public static bool sCreatPlayerFlag = false;

	#endregion

	#region Game limits

	public static int sLimitCastleLV = 10;

	public static int sLimitPVPLV = 15;

	public static int sLimitCrossServerPVPLV = 30;

	public static int sEntertainCodeMax = 20;

	public static byte sEnergyLimit = 200;

	public static int sItemLimit = 300;

	public static int sEItemLimit = 300;

	public static int sItemBuyLimit = 200;

	public static int sEItemBuyLimit = 200;

	/// <summary>
	/// Offset between a player id and its invite code.
	/// </summary>
	public static uint sConstCode = 100000;

	/// <summary>
	/// Team power thresholds, ascending; the grade is sEvaluateAy[number of thresholds reached].
	/// </summary>
	public static int[] sFightRangeAy = new int[] { 2000, 5000, 10000, 20000, 40000 };

	public static string[] sEvaluateAy = new string[] { "E", "D", "C", "B", "A", "S" };

	public static int[] sFightPVPRangeAy = new int[] { 2000, 5000, 10000, 20000, 40000 };

	public static string[] sPVPEvaluateAy = new string[] { "E", "D", "C", "B", "A", "S" };

	/// <summary>
	/// Element mark sprite of each element (ePuzzleElement None to Heart).
	/// </summary>
	public static string[] mMarkEMEAy = new string[] { string.Empty, "Mark_Wood", "Mark_Fire", "Mark_Water", "Mark_Dark", "Mark_Bright", "Mark_Heart" };

	#endregion

	static string GetWebBaseURL()
	{
		string aUrl = Environment.GetEnvironmentVariable("GAME_WEB_URL");
		if (aUrl == null || aUrl == string.Empty)
		{
			aUrl = "http://127.0.0.1:15801/";
		}
		if (!aUrl.EndsWith("/"))
		{
			aUrl += "/";
		}
		return aUrl;
	}

	static string GetLanguage(eDefineKind iKind)
	{
		switch (iKind)
		{
			case eDefineKind.Puzle_Android_HKMyCard:
			case eDefineKind.Puzle_IOS_HK:
			case eDefineKind.Puzle_IOS_HKFinal:
				return "HK";
			case eDefineKind.Puzle_Android_SC:
			case eDefineKind.Puzle_IOS_SC:
			case eDefineKind.Puzzle_Android_SC360:
			case eDefineKind.Puzzle_IOS_SC91:
			case eDefineKind.Puzzle_Android_SC91:
			case eDefineKind.Puzzle_IOS_SCAppHelper:
			case eDefineKind.Puzzle_Android_SCUC:
				return "SC";
			case eDefineKind.Puzzle_Android_Tai:
				return "TAI";
			case eDefineKind.Puzzle_Android_KoreaGoogle:
			case eDefineKind.Puzzle_Android_Korealocal:
				return "KR";
			default:
				return "TW";
		}
	}

	static eStoreVersion GetAndroidCash(eDefineKind iKind)
	{
		switch (iKind)
		{
			case eDefineKind.Puzle_Android_Debug:
				return eStoreVersion.AndroidDebug;
			case eDefineKind.Puzle_Android_TWMyCard:
			case eDefineKind.Puzle_Android_TWMyCardEast:
			case eDefineKind.Puzle_Android_TWMyCardEastFull:
				return eStoreVersion.AndroidTW;
			case eDefineKind.Puzle_Android_HKMyCard:
				return eStoreVersion.AndroidHK;
			case eDefineKind.Puzzle_Android_Tai:
				return eStoreVersion.AndroidSG;
			case eDefineKind.Puzzle_Android_TWGooglePlay:
			case eDefineKind.Puzzle_Android_TWGooglePlayFull:
			case eDefineKind.Puzzle_Android_KoreaGoogle:
				return eStoreVersion.AndroidGoogle;
			default:
				return eStoreVersion.AndroidNone;
		}
	}
}
