/*
 * Downloads, unpacks and loads Unity asset bundles for an Android build. The update path reads
 * local XML state and asks the update server for a version-tagged list of changed zips. It
 * downloads each zip, checks its byte size and unzips it into the save folder, saving the
 * remaining list after every file so an interrupted update resumes. Network failures raise
 * sOnDownloadErrorEvent and then wait until other code clears mIsConnectError, after which the
 * same request is retried. Bundle loading probes a fixed order of saved, packaged and
 * streaming-asset paths, caches the loaded objects by name with a use count, and leaves
 * destruction to the FreeBundle coroutine. sMono must be set before any coroutine here runs,
 * because every nested step is started on it.
 */
using UnityEngine;
using System;
using System.IO;
using System.IO.Compression;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;


public static class GAssetDLoad
{
    /// <summary>
    /// File names handed to XmlSaveLoad; the update list file holds the entries still waiting to be
    /// downloaded, so it doubles as the resume point.
    /// </summary>
    private const string cUpdateFileName = "UpdateAssetList30.xml";
    public const string cUpdateVerName = "UpdateVer30.xml";
    public const string cCheckSetName = "CheckSet30.xml";
    private const string cUpdateSetName = "UpdateSet30.xml";
    private const string cDownLoadUpdateName = "DonwLoadAssetList30.txt";
    private const string cDecompressSetName = "DecompressSet30.xml";

    /// <summary>
    /// Callback run as a coroutine on sMono with the objects of a loaded bundle.
    /// </summary>
    public delegate IEnumerator TOnAssetBundle(UnityEngine.Object[] iBundleAy);

    private const int cCheckSize = 900;
    private const int cWarningSize = 40000000;

    /// <summary>
    /// Host for every StartCoroutine call in this class; it must be assigned before any coroutine
    /// here is started.
    /// </summary>
    public static MonoBehaviour sMono;
    /// <summary>
    /// Base URL of the update list query that GetFtpListUrl extends with version parameters.
    /// </summary>
    public static string sDownLoadPath = "http://203.0.113.70/AssetDownLoad/";
    /// <summary>
    /// Base URL of the server list query used by GetSeverList.
    /// </summary>
    public static string sSeverListPath = "http://203.0.113.70/AssetDownLoad/";
    /// <summary>
    /// Subfolder under CSystem.cSavePath where zips are unpacked and saved bundles are looked up.
    /// </summary>
    public static string sSavePath = "GamerBundle";
    /// <summary>
    /// Indexed by (int)eCountry to add a country suffix to bundle file names, so it needs an entry
    /// for every eCountry value in use.
    /// </summary>
    public static string[] sCountryFileAy;
    public static ECountry eCountry;
    public static EAssetBaseType eAssetBaseType;
    /// <summary>
    /// Event hooks may be left null; every call site checks for null before invoking.
    /// </summary>
    public static TOnString sOnLostFile;
    public static TOnString sOnLoadOneStart;
    public static TOnByteFloat2 sOnStartLoad;
    public static TOnFloat sOnLoadOneOK;
    public static TOnFloat sOnLoadSize;
    public static TOnEvent sOnDownloadErrorEvent;
    public static TOnEvent sOnSeverErrorEvent;
    public static TOnCEvent sOnCheckKindSize;
    public static TOnCEvent sOnCheckReminder;
    /// <summary>
    /// Filled by TextAssetToSeverList and never cleared here, so repeated calls append to the same
    /// list.
    /// </summary>
    public static List<TSeverInfoData> sSeverList = new List<TSeverInfoData>();
    /// <summary>
    /// Request currently in flight; Progress reads it and Updata may dispose of it.
    /// </summary>
    private static WWW mNowUseWWW;
    /// <summary>
    /// Result slot of LoadBundleCheck, holding the successful request or null. Because it is one
    /// shared static, only one bundle search should run at a time.
    /// </summary>
    static WWW mLoadOKWWW;
	
	/// <summary>
	/// Cache of loaded bundle objects keyed by bundle name, each with a use count.
	/// </summary>
	static Dictionary<string, TBundleDataType> sBundleAy = new Dictionary<string, TBundleDataType>();
	/// <summary>
	/// Names queued for destruction by the FreeBundle coroutine; the same name may appear more than
	/// once.
	/// </summary>
	static string[] sWaitBundleFreeNameAy = new string[0];
	/// <summary>
	/// Prefix tried first in every bundle path; the AssetBaseType setter replaces it.
	/// </summary>
	private static string sBaseFileName = "Pad_";
	/// <summary>
	/// Prefix tried second in every bundle path; nothing in this class changes it.
	/// </summary>
	private static string sBaseFileName2 = "Other_";
    /// <summary>
    /// Separate name and use-count bookkeeping that is kept in step with loads and frees and is
    /// printed by ShowDebugBundleData.
    /// </summary>
    private static TBundleDataType2[] sBundleAy2 = new TBundleDataType2[0];
    /// <summary>
    /// Object passed to every TBundleDataType created by AddBundle.
    /// </summary>
    public static GameObject sSourceBossObj = new GameObject("SourceBoss");
	/// <summary>
	/// Set per file by DownLoadUpdateAsset and read by DownLoadSurplusItem right after each
	/// download to decide whether to drop the entry.
	/// </summary>
	public static bool mIsUpdateSucess = true;
    /// <summary>
    /// Set to true before an error event is raised; the retry loops spin until some other code sets
    /// it back to false.
    /// </summary>
    public static bool mIsConnectError = true;
	
    /// <summary>
    /// Persisted state objects that are loaded from and saved to the XML files named above.
    /// </summary>
    public static TUpdataVer mVerData;
	public static List<TAssetDataType> sDataList = new List<TAssetDataType>();
	public static TUpdataSet sSetData;
    public static TReminderSet mCheckData;

    /// <summary>
    /// Total byte size of the pending download list; StartLoadEvent reports it divided by 1024.
    /// </summary>
    public static ulong sMaxSize = 0;

    private static float sTimer;
    private static bool sTimeOutFlag = false;
    /// <summary>
    /// Number of entries parsed from the last update list response; zero tells UploadVer that
    /// nothing is left to download.
    /// </summary>
    private static int sDataCount = 0;

    public static TDecompressSet sSetCode;

    /// <summary>
    /// Places the shared SourceBoss object at the world origin when the class is first used.
    /// </summary>
    static GAssetDLoad()
    {
        sSourceBossObj.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Default port; the last line of the server list overwrites it when that line has a single
    /// field.
    /// </summary>
    public static int sPort = 15800;

	/// <summary>
	/// Write-only; PAD selects "Pad_" and every other value selects "Phone_". The second prefix
	/// stays "Other_".
	/// </summary>
	public static EAssetBaseType AssetBaseType
	{
		set{
		if ( value == EAssetBaseType.PAD )
			sBaseFileName = "Pad_";
		else
			sBaseFileName = "Phone_";
		}
	}

    /// <summary>
    /// Running total of downloaded bytes used for the progress estimate; nothing here resets it, so
    /// it keeps growing across update runs.
    /// </summary>
    private static float sNowDownloadSize = 0;//記錄已下載的量

    /// <summary>
    /// Meant to be called once per frame. While sTimeOutFlag is set it adds up frame time, and
    /// after more than 10 seconds it disposes of the in-flight request and clears both the timer
    /// and the flag.
    /// </summary>
    public static void Updata()
    {
        if ( sTimeOutFlag )
        {
            sTimer += Time.deltaTime;
            if ( sTimer > 10 )
            {
                sTimer = 0;
                sTimeOutFlag = false;
                if ( mNowUseWWW != null )
                    mNowUseWWW.Dispose();
            }
        }
    }

    /// <summary>
    /// Overwrites all three update state files with fresh default objects and resets the in-memory
    /// copies to match.
    /// </summary>
    private static void ClearData()
    {
        sSetData = new TUpdataSet();
        XmlSaveLoad<TUpdataSet>.SaveXML(cUpdateSetName,sSetData);
        sDataList = new List<TAssetDataType>();
        XmlSaveLoad<TAssetDataType[]>.SaveXML(cUpdateFileName,sDataList.ToArray());
        mVerData = new TUpdataVer();
        XmlSaveLoad<TUpdataVer>.SaveXML(cUpdateVerName,mVerData);
    }

    /// <summary>
    /// 首次安裝
    /// </summary>
    public static IEnumerator StartFirstDecompress()
    {
        // Runs only while the saved DecompressVer is older than
        // DefineCenter.sCheckBundleVer.ToInt().
        sSetCode = XmlSaveLoad<TDecompressSet>.LoadXml(cDecompressSetName);

        if ( sSetCode.DecompressVer < DefineCenter.sCheckBundleVer.ToInt() )
        {
            // This streaming-assets path is replaced on the next assignment; the APK-internal jar:
            // path is the one actually read.
            string aPathName = "file://" + Application.dataPath + "/StreamingAssets/AndroidZip/FirstBase.zip";
            string aSavePath = CSystem.cSavePath + "/" + sSavePath + "/";
            
            aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidZip/FirstBase.zip";
            // IsFileExist returns true for any path, so this branch is always entered and a
            // missing zip shows up as a WWW error instead.
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                WWW aWWW = new WWW(aPathName);
                yield return aWWW;
                // A read error logs and ends the coroutine before anything is unzipped.
                if (aWWW.error != null)
                {
                    Debug.Log(aWWW.error);
                    yield break;
                }

                UnZipClass unp = new UnZipClass();
                // Waits for the whole zip to be unpacked into the save folder before the request
                // is disposed.
                yield return sMono.StartCoroutine(unp.UnZipStream(aWWW.bytes,aSavePath));

                // Disposal is wrapped so that an exception while disposing cannot end the
                // coroutine.
                try{aWWW.Dispose();}catch{}
            }
        }
    }

    /// <summary>
    /// 解壓縮
    /// </summary>
    public static IEnumerator StartDecompress()
	{	
        // Same version gate as StartFirstDecompress. On success DecompressVer is saved at the end,
        // so the unpack happens once per bundle version.
        sSetCode = XmlSaveLoad<TDecompressSet>.LoadXml(cDecompressSetName);
        if ( sSetCode.DecompressVer < DefineCenter.sCheckBundleVer.ToInt() )
        {
            // Initialises the parameter manager only long enough to read the install web page URL
            // for the current define kind, then frees it again.
            yield return MGameSys.DoStartCoroutine( TDefineParmMgr.Init() );
            string mUrl = TDefineParmMgr.Self.mDataAy[(int)DefineCenter.sDefineKind].InstallWebPage;
            yield return MGameSys.DoStartCoroutine( TDefineParmMgr.Free() );
            // The web view is skipped for the KR language and for the Puzzle_Android_SC360 define
            // kind.
            if ( CSystem.cLanguage != "KR" && DefineCenter.sDefineKind != eDefineKind.Puzzle_Android_SC360 )
                WebViewMgr.instance.OpenWebView(mUrl, 0.0f, 0.0f, 1.0f, 0.8f);

            // aCount is 17, so the loop reads Base1.zip through Base16.zip; the bar shows
            // i/aCount, for example i = 8 gives 8/17 ≈ 0.47.
            float aCount = 0;
            aCount = 17.0f;
            // Replaced below by the jar: path inside the APK.
            string aPathName = "file://" + Application.dataPath + "/StreamingAssets/ANDROIDZip/Base1.zip";
            string aSavePath = CSystem.cSavePath + "/" + sSavePath + "/";
            
            aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidZip/Base1.zip";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {   
                int i = 1;
                while ( i < aCount )
                {
                    aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidZip/Base" + i + ".zip";
                    WWW aWWW = new WWW(aPathName);
                    yield return aWWW;
                    if (aWWW.error != null)
                    {
                        Debug.Log(aWWW.error);
                        // Stopping here skips the save of DecompressVer further down, so the whole
                        // unpack runs again on the next call.
                        yield break;
                    }

                    UnZipClass unp = new UnZipClass();
                    yield return sMono.StartCoroutine(unp.UnZipStream(aWWW.bytes,aSavePath));

                    try{aWWW.Dispose();}catch{}
                    MLoadUI.Self.SetLoadBar(i/aCount);
                    i++;
                }

                // The language pack path comes from CSystem.cLanguage; for a language code L it
                // reads AndroidLan/L/Base9LanL.zip.
                aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidLan/" + CSystem.cLanguage + "/Base9Lan" + CSystem.cLanguage + ".zip";
                WWW aWWW2 = new WWW(aPathName);
                yield return aWWW2;
                if (aWWW2.error != null)
                {
                    Debug.Log(aWWW2.error);
                    yield break;
                }

                UnZipClass unp2 = new UnZipClass();
                yield return sMono.StartCoroutine(unp2.UnZipStream(aWWW2.bytes,aSavePath));

                try{aWWW2.Dispose();}catch{}
                // Resets the load bar once every zip has been unpacked.
                MLoadUI.Self.SetLoadBar(0);
            }
            // BasicVer is reset to 0 so that the next update list query sends b=0 for the basic
            // category.
            TUpdataVer aVerData = XmlSaveLoad<TUpdataVer>.LoadXml(cUpdateVerName);
            aVerData.BasicVer = 0;

            XmlSaveLoad<TUpdataVer>.SaveXML(cUpdateVerName, aVerData);
            // Records the bundle version so the version gate above skips the unpack from now on.
            sSetCode.DecompressVer = DefineCenter.sCheckBundleVer.ToInt();
            XmlSaveLoad<TDecompressSet>.SaveXML(cDecompressSetName, sSetCode);

            WebViewMgr.instance.CloseWebView();
        }
	}
    #region Update
    /// <summary>
    /// 開始更新
    /// </summary>
    public static IEnumerator StartUpdate(TOnIntString iOnError)
    {
        // Loads the three state files fresh from disk before every update run.
        mVerData = XmlSaveLoad<TUpdataVer>.LoadXml(cUpdateVerName);
        sSetData = XmlSaveLoad<TUpdataSet>.LoadXml(cUpdateSetName);
        mCheckData = XmlSaveLoad<TReminderSet>.LoadXml(cCheckSetName);

        // An empty SizeKind runs sOnCheckKindSize first; both files are saved after the hook, so
        // any change it makes to mVerData or sSetData is kept.
        if ( sSetData.SizeKind == null || sSetData.SizeKind == string.Empty)
        {
            if ( sOnCheckKindSize != null )
                yield return sMono.StartCoroutine(sOnCheckKindSize());
            XmlSaveLoad<TUpdataVer>.SaveXML(cUpdateVerName,mVerData);
            XmlSaveLoad<TUpdataSet>.SaveXML(cUpdateSetName,sSetData);
        }

        // When IsNewPlayer is false it is only set to true, so the first run skips the reminder
        // and every later run shows it.
        if ( mCheckData.IsNewPlayer )
        {
            if (sOnCheckReminder != null)
                yield return sMono.StartCoroutine(sOnCheckReminder());
        }
        else
        {
            mCheckData.IsNewPlayer = true;
        }

        XmlSaveLoad<TReminderSet>.SaveXML(cCheckSetName, mCheckData);
        // Continues with any entries left over from a previous interrupted run before asking the
        // server.
        yield return sMono.StartCoroutine(LoadFirstUpdateList(iOnError));
    }

    private static IEnumerator LoadFirstUpdateList(TOnIntString iOnError)
    {
        // Waits one frame before starting.
        yield return true;
        mIsUpdateSucess = true;

        // A missing or empty list file gives an empty list, which goes straight to the server
        // query.
        TAssetDataType[] aDataAy = XmlSaveLoad<TAssetDataType[]>.LoadXml(cUpdateFileName);
        List<TAssetDataType> aDataList = new List<TAssetDataType>();
        if ( aDataAy == null )
            aDataAy = new TAssetDataType[0];
        for ( int i = 0 ; i < aDataAy.Length ; i++ )
            aDataList.Add(aDataAy[i]);

        // Leftover entries are finished before the server is asked, so a resumed update doesn't
        // request the same list again first.
        if ( aDataList.Count != 0 )
            yield return sMono.StartCoroutine(DownLoadSurplusItem(aDataList,iOnError));
        yield return sMono.StartCoroutine(UploadVer(aDataList,iOnError));
    }

    /// <summary>
    /// Downloads the merged list, then asks the server again; the cycle repeats until a response
    /// has no entries.
    /// </summary>
    private static IEnumerator LoadUpdateList(List<TAssetDataType> iData, TOnIntString iOnError)
    {
        yield return true;
        if ( iData.Count != 0 )
            yield return sMono.StartCoroutine(DownLoadSurplusItem(iData,iOnError));
       yield return sMono.StartCoroutine(UploadVer(iData,iOnError));
    }

    /// <summary>
    /// Reloads mVerData from disk, so unsaved in-memory version changes are not sent. Each category
    /// sends its version when open and "c" when closed. For example, BasicVer 5 with only the
    /// Sodier category open at 3 gives
    /// "?os=android&amp;b=5&amp;w=3&amp;a=c&amp;f=c&amp;m=c&amp;n=c&amp;v=c&amp;z=c".
    /// </summary>
    private static string GetFtpListUrl()
    {
        mVerData = XmlSaveLoad<TUpdataVer>.LoadXml(cUpdateVerName);
        string mUrl = sDownLoadPath;
        mUrl += "?os=android";
        
        // The "30" is appended directly to the os value, which makes it os=android30.
        if ( DefineCenter.sFTP25 )
            mUrl += "30";

        // When fall download is on, the basic category is sent as "c" whatever BasicVer holds.
        if ( !DefineCenter.sIsFallDownload )
            mUrl += "&b=" + mVerData.BasicVer;
        else
            mUrl += "&b=c";

        if ( mVerData.SodierIsOpen )
            mUrl += "&w=" + mVerData.SodierVer;
        else
            mUrl += "&w=c";

        if ( mVerData.AnimIsOpen )
            mUrl += "&a=" + mVerData.AnimVer;
        else
            mUrl += "&a=c";

        if ( mVerData.RoomIsOpen )
            mUrl += "&f=" + mVerData.RoomVer;
        else
            mUrl += "&f=c";

        if ( mVerData.MusicIsOpen )
            mUrl += "&m=" + mVerData.MusicVer;
        else
            mUrl += "&m=c";

        if ( mVerData.BasicSodierIsOpen )
            mUrl += "&n=" + mVerData.BasicSodierVer;
        else
            mUrl += "&n=c";

        if ( mVerData.VideoIsOpen )
            mUrl += "&v=" + mVerData.VideoVer;
        else
            mUrl += "&v=c";

        if ( mVerData.FinalIsOpen )
            mUrl += "&z=" + mVerData.FinalVer;
        else
            mUrl += "&z=c";

        return mUrl;
    }

    /// <summary>
    /// Requests the update list. Connection-type errors raise the error event, wait for
    /// mIsConnectError to clear and then retry recursively; any other error ends the update without
    /// a callback.
    /// </summary>
    private static IEnumerator UploadVer(List<TAssetDataType> iData, TOnIntString iOnError)
    {
        string aUrl = GetFtpListUrl();
        Debug.Log(aUrl);
        WWW aWWW = new WWW(aUrl);
        yield return aWWW;
        
        if (aWWW.error != null && aWWW.error != string.Empty)
        {
            Debug.Log(aWWW.url);
            string aError = aWWW.error;
            Debug.Log(aError);
            try{aWWW.Dispose();}catch{}
            // These five message fragments are what count as a lost connection; CheckUpdateWWW
            // uses the same list.
            if ( aError.Contains("No route to host") ||  (aError.Contains("couldn't connect to host")) || (aError.Contains("Could not connect to the server")) || (aError.Contains("The Internet connection appears to be offline")) || aError.Contains("The request timed out") )
            {
                mIsConnectError = true;
                if (sOnDownloadErrorEvent != null)
                    sOnDownloadErrorEvent();
                while ( mIsConnectError )
                    yield return true;
                yield return sMono.StartCoroutine(UploadVer(iData, iOnError));
            }
            yield break;
        }
        // Merges the response into iData and saves both the list and the versions, so the new
        // entries survive a restart.
        iData = TextAssetToDataList(iData,aWWW.text);
        Debug.Log(sDataCount);
        if ( sDataCount != 0 )
            yield return sMono.StartCoroutine(LoadUpdateList(iData,iOnError));
        else
        {
            // Zero entries means the update is complete, so the first-download flag and the
            // current bundle version are saved.
            sSetCode.IsFirstDownload = true;
            sSetCode.DecompressVer = DefineCenter.sCheckBundleVer.ToInt();
            XmlSaveLoad<TDecompressSet>.SaveXML(cDecompressSetName, sSetCode);

            Debug.Log("FTP Update Finish");
            yield return true;
        }
    }

    /// <summary>
    /// Requests the server list and retries until it gets a usable body. Transport errors and
    /// bodies that are empty or contain "Error" each wait on mIsConnectError before retrying.
    /// </summary>
    public static IEnumerator GetSeverList()
    {
        string aUrl = sSeverListPath + "?os=android";
        Debug.Log(aUrl);
        WWW aWWW = new WWW(aUrl);
        yield return aWWW;

        if (aWWW.error != null && aWWW.error != string.Empty)
        {
            Debug.Log(aWWW.url);
            string aError = aWWW.error;
            Debug.Log(aError);
            mIsConnectError = true;
            if (sOnDownloadErrorEvent != null)
                sOnDownloadErrorEvent();
            while (mIsConnectError)
                yield return true;
            // The retry runs to completion before this failed request is disposed of.
            yield return sMono.StartCoroutine(GetSeverList());
            try { aWWW.Dispose(); }
            catch { }
            yield break;
        }

        if ( aWWW.text.Contains("Error") || aWWW.text == string.Empty )
        {
            mIsConnectError = true;
            if (sOnSeverErrorEvent != null)
                sOnSeverErrorEvent();
            while (mIsConnectError)
                yield return true;
            yield return sMono.StartCoroutine(GetSeverList());
            yield break;
        }
        // Only a successful body reaches the parser, which appends its entries to sSeverList.
        TextAssetToSeverList(aWWW.text);
        Debug.Log("GetSeverListFinish");
    }
    
    /// <summary>
    /// Sums FileSize2 for the progress total and reports the entry count, then downloads the
    /// entries in order. Each success is removed and the list is saved after every file, so
    /// failures stay for the next run. For example, with three entries where the second fails, only
    /// the second remains afterwards.
    /// </summary>
    private static IEnumerator DownLoadSurplusItem(List<TAssetDataType> iUpdataList, TOnIntString iOnError)
    {
        yield return true;
        sMaxSize = 0;
		for (int i = 0; i < iUpdataList.Count; i++)
		{
            sMaxSize += iUpdataList[i].FileSize2;
		}
		StartLoadEvent((byte)1,iUpdataList.Count);
		for (int i = 0; i < iUpdataList.Count; i++)
		{
            // Reset before each download so a result left over from the previous file is never
            // read.
            mIsUpdateSucess = false;
			yield return sMono.StartCoroutine(DownLoadUpdateAsset(iUpdataList[i],iOnError));
			if ( mIsUpdateSucess )
            {
				iUpdataList.RemoveAt(i);
                // Steps the index back because RemoveAt shifts the next entry into this slot.
                --i;
            }

            XmlSaveLoad<TAssetDataType[]>.SaveXML(cUpdateFileName, iUpdataList.ToArray());
		}
    }

    /// <summary>
    /// Returns 0 when the download is good, 1 for a connection-type error and 2 for any other error
    /// or a size mismatch. It reports code 2 for transport errors and code 3 for size mismatches to
    /// iOnError.
    /// </summary>
    private static int CheckUpdateWWW(WWW iWWW, string iFileName, ulong iFileSize, TOnIntString iOnError)
    {
        if (iWWW.error != null && iWWW.error != string.Empty)
        {
            Debug.Log(iWWW.url);
            string aError = iFileName + " - " + iWWW.error;
            string aConnectCheckError = iWWW.error;
            Debug.Log(aError);
            if ( iOnError != null )
                iOnError(2, aError);
            if (aConnectCheckError.Contains("No route to host") || (aConnectCheckError.Contains("couldn't connect to host")) || (aConnectCheckError.Contains("Could not connect to the server")) || (aConnectCheckError.Contains("The Internet connection appears to be offline")) || (aConnectCheckError.Contains("The request timed out")))
                return 1;
            return 2;
        }

        // The check is against the size the caller passes, which is FileSize2; for example, 1000
        // bytes received against an expected 1024 returns 2.
        if (iWWW.size != (long)iFileSize)
        {
            string aError = iFileName + " size error or no file [" + iWWW.size + " != " + iFileSize + "]";
            Debug.Log(aError);
            if (iOnError != null)
                iOnError(3, aError);
            return 2;
        }
        return 0;
    }

    private static IEnumerator DownLoadUpdateAsset(TAssetDataType iData, TOnIntString iOnError)
    {
        yield return true;
        string aDLoadPath = iData.DLoadPath;
        string aSecondFileName = iData.SecondName;
        string aUpdateFileName = iData.FileName;
        ulong aFileSize = iData.FileSize;
        ulong aFileSize2 = iData.FileSize2;

        string aSavePath = CSystem.cSavePath + "/" + sSavePath + "/";
        // Any existing file at name plus SecondName is removed before the new download starts.
        string aFilePath = aSavePath + aUpdateFileName + aSecondFileName;

        DirectoryInfo di = Directory.CreateDirectory(aSavePath);
        Directory.CreateDirectory(aSavePath);

        #region Delete File
            if ( File.Exists(aFilePath) )
                File.Delete(aFilePath);
        #endregion

        LoadOneStartEvent(aUpdateFileName);
        Debug.Log("start update "+aUpdateFileName);
		string[] aStrAy = aDLoadPath.Split('/');
		string aURLStr = aStrAy[aStrAy.Length-1].Replace(" ","%20").Replace("@","%40");
		
		int aIndex = aDLoadPath.LastIndexOf("/");
		aDLoadPath =  aDLoadPath.Substring( 0 , aIndex+1 ) + aURLStr;
   
        WWW aWWW = new WWW(aDLoadPath);
        // Polled once per frame; the estimate is bytes already done plus progress times this
        // entry's FileSize2, reported divided by 1024.
        while (!aWWW.isDone)
        {
            LoadSizeEvent((sNowDownloadSize + (aWWW.progress * iData.FileSize2)));
            yield return null;
        }
        // Assigned only after the request has finished, so Progress does not see this request
        // while it downloads.
        mNowUseWWW = aWWW;
        int aCheck = CheckUpdateWWW(aWWW,aUpdateFileName,aFileSize2,iOnError);

        if ( aCheck != 0 )
        {
            mIsUpdateSucess = false;

            // A connection error waits and then retries the same entry recursively; the retry sets
            // mIsUpdateSucess before this call returns. Other errors leave it false.
            if ( aCheck == 1 )
            {
                mIsConnectError = true;
                if ( sOnDownloadErrorEvent != null )
                    sOnDownloadErrorEvent();
                while ( mIsConnectError )
                    yield return true;
                yield return sMono.StartCoroutine(DownLoadUpdateAsset(iData,iOnError));
            }
            try{aWWW.Dispose();}catch{}
            yield break;
        }
        mIsUpdateSucess = true;
        Debug.Log("end update "+aUpdateFileName);

        // The actual received size, not the listed size, is added to the running total.
        sNowDownloadSize += aWWW.size;
        LoadFinishOKEvent(aWWW.size);

        mNowUseWWW = null;

        // Unpacks the downloaded zip bytes into the save folder.
        UnZipClass unp = new UnZipClass();
        yield return sMono.StartCoroutine(unp.UnZipStream(
            aWWW.bytes,
            aSavePath
            ));

        try{aWWW.Dispose();}catch{}
    }

    /// <summary>
    /// Strips CR and tab characters and splits the text into lines. Lines with four or more fields
    /// "num|name|ip|state" become entries. A single-field last line sets sPort, falling back to
    /// 15800 if ToInt throws, and other short lines are skipped. For example "1|Main|host|2" gives
    /// Num "1" and State 2. sMaxSize is also zeroed here.
    /// </summary>
    private static void TextAssetToSeverList(string iText)
    {
        Debug.Log(iText);
        if (iText == string.Empty)
            return;
        sMaxSize = 0;
        string[] aLineAy = iText.Replace("\r", string.Empty).Replace("\t", string.Empty).Split('\n');
        for (int i = 0, aMax = aLineAy.Length; i < aMax; i++)
        {
            TSeverInfoData aData = new TSeverInfoData();
            string[] aStrAy = aLineAy[i].Split('|');
            if (aStrAy.Length < 4 || aStrAy == null)
            {
                if (aStrAy.Length == 1 && i == aMax - 1)
                {
                    try
                    {
                        sPort = aStrAy[0].ToInt();
                    }
                    catch
                    {
                        sPort = 15800;
                    }
                }
                continue;
            }
            aData.Num = aStrAy[0];
            aData.SeverName = aStrAy[1];
            aData.SeverIP = aStrAy[2];
            aData.State = aStrAy[3].ToByte();
            sSeverList.Add(aData);
        }
    }

    /// <summary>
    /// The first line holds pipe-separated versions, in which "N" or an empty field keeps the
    /// current value. Fields 0 to 6 must be present; field 7 is read only when the line has exactly
    /// eight fields. Every later line is an asset entry.
    /// </summary>
    private static List<TAssetDataType> TextAssetToDataList(List<TAssetDataType> iUpdataList,string iText)
    {
        Debug.Log(iText);
        sDataCount = 0;
        // Empty text returns the list unchanged with sDataCount at 0, which UploadVer treats as
        // finished.
        if ( iText == string.Empty )
            return iUpdataList;
        sMaxSize = 0;
        string[] aLineAy = iText.Replace("\r", string.Empty).Replace("\t", string.Empty).Split('\n');
        
        string[] aFirstStrAy = aLineAy[0].Split('|');

        #region
            if (aFirstStrAy[0] != null && aFirstStrAy[0] != string.Empty && aFirstStrAy[0] != "N")
            {
                mVerData.BasicVer = aFirstStrAy[0].ToUlong();
                Debug.Log("QQ=" + mVerData.BasicVer);
            }
        
            if (aFirstStrAy[1] != null && aFirstStrAy[1] != string.Empty && aFirstStrAy[1] != "N")
            {
                mVerData.SodierVer = aFirstStrAy[1].ToUlong();
            }
        
            if (aFirstStrAy[2] != null && aFirstStrAy[2] != string.Empty && aFirstStrAy[2] != "N")
            {
                mVerData.AnimVer = aFirstStrAy[2].ToUlong();
            }
        
            if (aFirstStrAy[3] != null && aFirstStrAy[3] != string.Empty && aFirstStrAy[3] != "N")
            {
                mVerData.RoomVer = aFirstStrAy[3].ToUlong();
            }
        
            if (aFirstStrAy[4] != null && aFirstStrAy[4] != string.Empty && aFirstStrAy[4] != "N")
            {
                mVerData.MusicVer = aFirstStrAy[4].ToUlong();
            }
        
            if (aFirstStrAy[5] != null && aFirstStrAy[5] != string.Empty && aFirstStrAy[5] != "N")
            {
                mVerData.BasicSodierVer = aFirstStrAy[5].ToUlong();
            }

            if (aFirstStrAy[6] != null && aFirstStrAy[6] != string.Empty && aFirstStrAy[6] != "N")
            {
                mVerData.VideoVer = aFirstStrAy[6].ToUlong();
            }

            if (aFirstStrAy.Length == 8 && aFirstStrAy[7] != null && aFirstStrAy[7] != string.Empty && aFirstStrAy[7] != "N")
            {
                mVerData.FinalVer = aFirstStrAy[7].ToUlong();
            }
        #endregion

            // Each entry line is "name|size|size2|second|path", and lines with fewer than five
            // fields are skipped. An entry whose FileName is already in the list replaces it,
            // otherwise it is appended. sMaxSize sums size2, for example 100 and 250 give 350.
            for (int i = 1, aMax = aLineAy.Length; i < aMax; i++)
            {
                TAssetDataType aData = new TAssetDataType(true);

                string[] aStrAy = aLineAy[i].Split('|');
                if (aStrAy.Length < 5 || aStrAy == null)
                    continue;

                aData.FileName = aStrAy[0];
                aData.FileSize = aStrAy[1].ToUlong();
                aData.FileSize2 = aStrAy[2].ToUlong();
                aData.SecondName = aStrAy[3];
                aData.DLoadPath = aStrAy[4];

                ++sDataCount;
                
                bool aAddFinish = false;
                for (int j = 0; j < iUpdataList.Count; j++)
                {
                    if (iUpdataList[j].FileName == aData.FileName)
                    {
                        iUpdataList[j] = aData;
                        aAddFinish = true;
                        break;
                    }
                }
                if (!aAddFinish)
                    iUpdataList.Add(aData);

                sMaxSize += aStrAy[2].ToUlong();
            }
        
            // Both files are saved here so that a restart resumes from this merged list.
            XmlSaveLoad<TAssetDataType[]>.SaveXML(cUpdateFileName, iUpdataList.ToArray());
            XmlSaveLoad<TUpdataVer>.SaveXML(cUpdateVerName,mVerData);

        return iUpdataList;
    }
    #endregion

    #region Load

    /// <summary>
    /// Reports load kind 2 with twice the number of infos as the count. Index -1 makes LoadNext
    /// skip the per-item event on the first call, and an empty array runs iOnAllLoad at once.
    /// </summary>
    public static void StartLoad(TOnEvent iOnAllLoad, params TLoadAssetType[] iLoadInfoAy)
    {
		StartLoadEvent((byte)2,(int)(iLoadInfoAy.Length * 2));
        LoadNext(iOnAllLoad,-1, iLoadInfoAy);
    }
	
    /// <summary>
    /// An index above -1 reports one finished item of size 0. The index then advances, and once it
    /// passes the last info the callback runs.
    /// </summary>
    public static void LoadNext(TOnEvent iOnAllLoad, int iIndex, params TLoadAssetType[] iLoadInfoAy)
    {
        if ( iIndex > -1 )
            LoadFinishOKEvent(0);

        ++iIndex;
        if ( iIndex >= iLoadInfoAy.Length )
        {
            if ( iOnAllLoad != null )
                iOnAllLoad();
            return;
        }
    }

    /// <summary>
    /// Same as the other overload, but the callback and its data travel together in a
    /// TLoadAssetType2, and OnFinish receives TmpValue.
    /// </summary>
    public static void StartLoad(TOnObject iOnAllLoad,object iData ,params TLoadAssetType[] iLoadInfoAy)
    {
        StartLoadEvent((byte)2, (int)(iLoadInfoAy.Length * 2));
        LoadNext(new TLoadAssetType2(iOnAllLoad, iData), -1, iLoadInfoAy);
    }

    public static void LoadNext(TLoadAssetType2 iLoadData, int iIndex, params TLoadAssetType[] iLoadInfoAy)
    {
        if (iIndex > -1)
            LoadFinishOKEvent(0);

        ++iIndex;
        if (iIndex >= iLoadInfoAy.Length)
        {
            if (iLoadData.OnFinish != null)
                iLoadData.OnFinish(iLoadData.TmpValue);
            return;
        }
    }

    /// <summary>
    /// Linear search by name. Adding increments an existing count or appends a new name with count
    /// 1, growing the array by one. Removing only decrements an existing name, with no lower bound,
    /// and an unknown name only logs a warning.
    /// </summary>
    private static void CheckSaveBundleName(string iName, bool iIsAdd)
    {
        for (int i = 0; i < sBundleAy2.Length; i++)
        {
            if (sBundleAy2[i].Name == iName)
            {
                if (iIsAdd)
                    ++sBundleAy2[i].UseCount;
                else
                    --sBundleAy2[i].UseCount;
                return;
            }
        }

        if (!iIsAdd)
        {
            Debug.LogWarning("there is no any bundle can delete count for [" + iName + "]");
            return;
        }
        
        int j = sBundleAy2.Length;
        Array.Resize(ref sBundleAy2, j + 1);
        sBundleAy2[j].Name = iName;
        sBundleAy2[j].UseCount = 1;
    }

    /// <summary>
    /// On a cache hit it hands back the cached objects through iBundleAy, stores the entry back
    /// with its count raised by one and updates the debug counter. A miss returns false and leaves
    /// iBundleAy untouched.
    /// </summary>
    public static bool AddBundleOneUseCount(string iName, ref UnityEngine.Object[] iBundleAy)
    {
        if (!sBundleAy.ContainsKey(iName))
            return false;
        TBundleDataType aData = sBundleAy[iName];
        iBundleAy = aData.BundleAy;
        ++aData.UseCount;
        sBundleAy[iName] = aData;

        CheckSaveBundleName(iName, true);
        return true;
    }

    /// <summary>
    /// URL mode passes the path through Uri.AbsoluteUri to escape it. A request counts as
    /// successful only with no error and a non-null assetBundle; otherwise it is disposed and
    /// mLoadOKWWW is set to null.
    /// </summary>
    static IEnumerator LoadBundleCheck(string iPath, bool iIsURL)
    {
        WWW aWWW;
        if (iIsURL)
        {
            Uri aUri = new Uri(iPath);
            aWWW = new WWW(aUri.AbsoluteUri);
        }
        else
            aWWW = new WWW(iPath);

        mNowUseWWW = aWWW;
        yield return aWWW;
        mNowUseWWW = null;
        if (aWWW.error == null && aWWW.assetBundle != null)
            mLoadOKWWW = aWWW;
        else
        {
            aWWW.Dispose();
            mLoadOKWWW = null;
        }
    }

    /// <summary>
    /// Returns the cached objects without changing any use count, or null when the name isn't
    /// cached.
    /// </summary>
    public static UnityEngine.Object[] LoadObject(BundleInfoType iBundleInfo)
    {
        if (!sBundleAy.ContainsKey(iBundleInfo.Name))
            return null;
        return sBundleAy[iBundleInfo.Name].BundleAy;
    }

    /// <summary>
    /// Returns true for any path, so every caller's existence check passes and each candidate is
    /// decided by the load attempt itself.
    /// </summary>
    static bool IsFileExist(string iPath)
    {
        return true;
    }

    /// <summary>
    /// Tries candidates in a fixed order and stops at the first one that loads, leaving it in
    /// mLoadOKWWW. With a country suffix S, the name Hero is tried as Pad_HeroS, Other_HeroS,
    /// Pad_Hero and Other_Hero, first in the save folder and then in the APK and streaming folders.
    /// </summary>
    static IEnumerator InPutStrLoadBundle(string iFileName)
    {
        #region CheckSaveBundle
            string aPathName = "file://" + CSystem.cSavePath + "/" + sSavePath + "/" + sBaseFileName + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,true));
                if ( mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "file://" + CSystem.cSavePath + "/" + sSavePath + "/" + sBaseFileName2 + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)))
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,true));
                if ( mLoadOKWWW != null )
                    yield break;
            }

            aPathName = "file://" + CSystem.cSavePath + "/" + sSavePath + "/" + sBaseFileName + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)))
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,true));
                if ( mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "file://" + CSystem.cSavePath + "/" + sSavePath + "/" + sBaseFileName2 + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)))
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,true));
                if ( mLoadOKWWW != null )
                    yield break;
            }
        #endregion

        #region LoadPersistent
            // Candidates packed inside the APK alternate between the Android and AndroidFTP
            // folders for each name form.
            aPathName = "jar:file://" + Application.dataPath + "!/assets/Android/" + sBaseFileName + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidFTP/" + sBaseFileName + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }

            aPathName = "jar:file://" + Application.dataPath + "!/assets/Android/" + sBaseFileName2 + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidFTP/" + sBaseFileName2 + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }

            aPathName = "jar:file://" + Application.dataPath + "!/assets/Android/" + sBaseFileName + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidFTP/" + sBaseFileName + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "jar:file://" + Application.dataPath + "!/assets/Android/" + sBaseFileName2 + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "jar:file://" + Application.dataPath + "!/assets/AndroidFTP/" + sBaseFileName2 + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("jar:file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if ( mLoadOKWWW != null )
                    yield break;
            }
        #endregion

        #region StreamingFalseereadOnly
            // Streaming-assets candidates follow the same alternation as the APK candidates.
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/Android/" + sBaseFileName + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if (mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/AndroidFTP/" + sBaseFileName + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if (mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/Android/" + sBaseFileName2 + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if (mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/AndroidFTP/" + sBaseFileName2 + iFileName + sCountryFileAy[(int)eCountry] + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if (mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/Android/" + sBaseFileName + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if (mLoadOKWWW != null )
                    yield break;
            }
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/AndroidFTP/" + sBaseFileName + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                if (mLoadOKWWW != null )
                    yield break;
            }
            // This candidate ends the search whatever its result, leaving mLoadOKWWW null if it
            // fails.
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/Android/" + sBaseFileName2 + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                yield break;
            }
            aPathName = "file://" + Application.dataPath + "/StreamingAssets/AndroidFTP/" + sBaseFileName2 + iFileName + ".unity3d";
            if ( IsFileExist(aPathName.Replace("file://", string.Empty)) )
            {
                yield return sMono.StartCoroutine(LoadBundleCheck(aPathName,false));
                yield break;
            }
        #endregion
    } 

    /// <summary>
    /// A null callback makes this return at once. A cached bundle only gains one use. Otherwise the
    /// bundle is searched for, all its objects are loaded and cached, and it is unloaded with false
    /// so those objects stay alive.
    /// </summary>
    public static IEnumerator LoadAsset(BundleInfoType iBundleInfo,TOnAssetBundle iOnLoadFin)
    {
        if ( iOnLoadFin == null )
            yield break;
        
        UnityEngine.Object[] aBundleAy = null;

        #region Check

        if ( AddBundleOneUseCount(iBundleInfo.Name, ref aBundleAy) )
        {
            yield return sMono.StartCoroutine(iOnLoadFin(aBundleAy));
            yield break;
        }
        #endregion

        yield return sMono.StartCoroutine(InPutStrLoadBundle(iBundleInfo.Name));
        #region Lost Check
        // The request is disposed and the slot cleared before the callback runs, so the next load
        // starts with an empty mLoadOKWWW.
        if ( mLoadOKWWW != null )
        {
            aBundleAy = mLoadOKWWW.assetBundle.LoadAll();
            AddBundle(iBundleInfo.Name, aBundleAy);
            mLoadOKWWW.assetBundle.Unload(false);
            mLoadOKWWW.Dispose();
            mLoadOKWWW = null;

            CheckSaveBundleName(iBundleInfo.Name, true);

            yield return sMono.StartCoroutine(iOnLoadFin(aBundleAy));
            yield break;
        }

        //Lost File
        Debug.Log("Lost File : " + iBundleInfo.Name);
        // When no candidate loads, iOnLoadFin is never called; only sOnLostFile is raised.
        if (sOnLostFile != null)
            sOnLostFile(iBundleInfo.Name);
        #endregion
    }
    #endregion

    #region LoadEvent

    /// <summary>
    /// Sizes are reported divided by 1024; for example an sMaxSize of 2,048,000 is reported as
    /// 2000.
    /// </summary>
    private static void StartLoadEvent(byte iKind, int iCount)
    {
        if (sOnStartLoad != null)
            sOnStartLoad(iKind, iCount, (float)sMaxSize / 1024.0f);
    }

    /// <summary>
    /// Divides by 1024 the same way; LoadNext passes 0, so it reports a finished item with no size.
    /// </summary>
    private static void LoadFinishOKEvent(float iSize)
    {
        if (sOnLoadOneOK != null)
            sOnLoadOneOK(iSize / 1024.0f);
    }
    
    /// <summary>
    /// Receives the estimated byte total from DownLoadUpdateAsset and reports it divided by 1024.
    /// </summary>
    private static void LoadSizeEvent(float iSize)
    {
        if (sOnLoadSize != null)
            sOnLoadSize(iSize / 1024.0f);
    }

    private static void LoadOneStartEvent(string iFileName)
    {
        if (sOnLoadOneStart != null)
            sOnLoadOneStart(iFileName);
    }
    #endregion

    /// <summary>
    /// Returns null when the name isn't cached and never changes the use count.
    /// </summary>
    public static UnityEngine.Object[] GetBundle(string iName)
    {
        if ( sBundleAy.ContainsKey(iName) )
            return sBundleAy[iName].BundleAy;
        return null;
    }

    public static UnityEngine.Object[] GetBundle(BundleInfoType iInfo)
    {
        return GetBundle(iInfo.Name);
    }

    /// <summary>
    /// 移除BUNDLE
    /// </summary>
    public static void DirectFreeBundle(string iName)
    {
		int i = sWaitBundleFreeNameAy.Length;
		Array.Resize(ref sWaitBundleFreeNameAy,i+1);
		sWaitBundleFreeNameAy[i] = iName;
    }
    /// <summary>
    /// Decrements the debug counter and the cached count. A count already at 0 returns without
    /// queuing, and the name is queued when the count reaches 0, so 2 goes to 1 with no queue and 1
    /// goes to 0 and is queued.
    /// </summary>
    public static void FreeBundle(string iName)
    {
        CheckSaveBundleName(iName, false);
		if ( sBundleAy.ContainsKey(iName) )
		{
			TBundleDataType aData = sBundleAy[iName];
			if ( aData.UseCount > 0 )
				--aData.UseCount;
			else
			 	return;
			sBundleAy[iName] = aData;
			
			if ( aData.UseCount <= 0 )
			{
				int i = sWaitBundleFreeNameAy.Length;
				Array.Resize(ref sWaitBundleFreeNameAy,i+1);
				sWaitBundleFreeNameAy[i] = iName;
			}
		}
    }

    public static void FreeBundle(BundleInfoType iInfo)
    {
        FreeBundle(iInfo.Name);
    }

    /// <summary>
    /// Works through the queue, skipping names that are no longer cached or whose count rose above
    /// zero after queuing. Only GameObject entries are destroyed, but every slot is nulled. One
    /// frame is yielded per removed bundle, and the queue is emptied at the end, skipped names
    /// included.
    /// </summary>
    public static IEnumerator FreeBundle()
    {
        yield return true;
        for (int i = 0; i < sWaitBundleFreeNameAy.Length; i++ )
        {
            if ( sBundleAy.ContainsKey(sWaitBundleFreeNameAy[i]) )
            {
                if ( sBundleAy[sWaitBundleFreeNameAy[i]].UseCount > 0 )
                    continue;
                for ( int j = 0 ; j < sBundleAy[sWaitBundleFreeNameAy[i]].BundleAy.Length ; j++ )
                {
                    if ( sBundleAy[sWaitBundleFreeNameAy[i]].BundleAy[j] != null )
                    {
                        if ( sBundleAy[sWaitBundleFreeNameAy[i]].BundleAy[j].GetType() == typeof(GameObject) )
                        {
                            UnityEngine.Object.DestroyObject(sBundleAy[sWaitBundleFreeNameAy[i]].BundleAy[j]);
                        }
                    }
                    sBundleAy[sWaitBundleFreeNameAy[i]].BundleAy[j] = null;
                }
                sBundleAy.Remove(sWaitBundleFreeNameAy[i]);
                yield return true;
            }
        }

        Array.Resize(ref sWaitBundleFreeNameAy,0);
    }

    #region Add Info

    /// <summary>
    /// Keeps the first entry when the name is already cached.
    /// </summary>
    private static void AddBundle(string iName, UnityEngine.Object[] iBundleAy)
    {
        if (!sBundleAy.ContainsKey(iName))
        {
            TBundleDataType aData = new TBundleDataType(sSourceBossObj, iBundleAy);
            sBundleAy.Add(iName, aData);
        }
    }

    #endregion 
    
    /// <summary>
    /// Returns 1 while no request is tracked, the request's progress otherwise, and 0 if reading
    /// progress throws.
    /// </summary>
    public static float Progress
    {
        get
        {
            if (mNowUseWWW == null)
                return 1.0f;
            try
            {
                return mNowUseWWW.progress;
            }
            catch
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Logs each name with its count from the debug bookkeeping kept by CheckSaveBundleName.
    /// </summary>
    public static void ShowDebugBundleData()
    {
        for ( int i = 0 ; i < sBundleAy2.Length ; i++ )
        {
            Debug.Log(sBundleAy2[i].Name + " : " + sBundleAy2[i].UseCount);
        }
    }
}
