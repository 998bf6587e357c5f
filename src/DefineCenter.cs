/*
 * Collects global build switches, the target build kind and bundle identity strings as statics for
 * the rest of the game to read. The bool fields are public and writable, so the values here are
 * only starting defaults that any code can change at runtime. The readonly strings are fixed once
 * the type initializes.
 */
using UnityEngine;

public static partial class DefineCenter
{
	public static bool sDebugMode = false;

	public static bool sShowBtnLeave = true;

	public static bool sInsideMode = false;

	public static bool sWave = false;

	public static bool sOpenTapjoy = true;

	public static bool sTapjoyshowOffers = true;

	public static bool sShock = true;

	public static bool sBigFish = true;

	public static bool sAdMob = true;

	public static bool s3DCannon = false;

	public static bool sPhoneMode = true;

	public static bool sShowStoreItem = false;

	public static bool CheckVersion = false;

	public static bool IsServerLanguageUTF8 = false;

	public static bool sOpenLevelBar = false;

	public static bool sApple_1st_Ver = false;

	public static bool sLanguage_TW = false;

	public static bool sIsStoreKit = false;

	public static bool sIsEvaluate = false;

	public static bool sIsFallDownload = false;

	public static bool sIsPvPTest = false;

	public static bool sIsJapan = false;

	public static bool sCloseFB = false;

	public static bool IsOpen = true;

	public static bool sOpenFlurry = true;

	public static bool sDownLoadVoice = true;

	public static bool sEditorMode = false;

	public static bool sCloseIAB = false;

	public static bool sInAppBilling = true;

	public static bool sWorldBossTest = false;

	public static bool sLobbyShowADMob = true;

	public static bool sTableShowADMob = true;

	public static bool sTalkingGame = false;

	public static bool sIsSlotMachine = true;

	public static bool sIsFTPDownload = true;

	public static bool sNODecompress = true;

	public static bool sFTP25 = true;

	public static bool sSLGGame = false;

	/// <summary>
	/// Starts as a single eDefineKind variant and, unlike the strings below, can be reassigned at
	/// runtime.
	/// </summary>
	public static eDefineKind sDefineKind = eDefineKind.Puzle_Android_TWMyCard;

	public static readonly string sProductName = string.Empty;

	public static readonly string sBundleVer = "3.3.0.0.1";

	/// <summary>
	/// Holds the digits of sBundleVer without its dots, so the two are edited together.
	/// </summary>
	public static readonly string sCheckBundleVer = "33001";

	public static readonly string sBundleName = "com.lorletix.puzzle2mycard";
}
