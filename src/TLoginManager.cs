/*
 * Holds the single login manager. Init creates Self once, then loads the login menu bundle and the
 * index server bundle one after the other; each callback builds its UI, parents it under
 * MGameSys.Self.Anchor2D and calls its Init. Free undoes both in reverse order and clears Self, so
 * Init can run again. OnLoadFinish fills the index server panel from the saved account and the
 * server menu's recent label, or hides the panel when no account is saved.
 */
using UnityEngine;


using System;
using System.Collections;



/// <summary>
/// 整體登入管理員
/// </summary>
public class TLoginManager
{
    /// <summary>
    /// 自己，方便實例取得(唯一)
    /// </summary>
    public static TLoginManager Self;

    /// <summary>
    /// UI
    /// </summary>
    public MLoginUI mUI;
	public MIndexServerUI mIndexServerUI;

    /// <summary>
    /// 建構
    /// </summary>
    public TLoginManager()
    {
    }



    /// <summary>
    /// 初始化(讀取登入選單，編號伺服器)
    /// </summary>
    public static IEnumerator Init()
    {
        yield return true;

        // A second call ends here, so only one manager and one set of menus exist.
        if (Self != null)
        {
            yield break;
        }

        /// 產生自己
        Self = new TLoginManager();

        /// 讀取登入選單
        yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.LoginMenu, Self.LoginMenuFinishData));

		/// 讀取編號伺服器檢查
		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.IndexServer, Self.IndexServerFinishData));
    }



    /// <summary>
    /// 釋放
    /// </summary>
    public static IEnumerator Free()
    {
        /// 沒有初始過
        if (Self == null)
        {
            yield break;
        }

        yield return true;

		// The index server panel is freed first, then the login menu; Self is cleared last.
		Extension.RemoveParent(Self.mIndexServerUI);
		GAltasManger.FreeAltasBundle(Self.mIndexServerUI.gameObject);
		GAssetDLoad.FreeBundle(CBundle.IndexServer);
		Self.mIndexServerUI.Free();

        Extension.RemoveParent(Self.mUI);
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.LoginMenu);
        Self.mUI.Free();
        Self = null;
    }

    /// <summary>
    /// 讀取登入選單完成
    /// </summary>
    /// <returns>迭代器</returns>
    private IEnumerator LoginMenuFinishData(UnityEngine.Object[] iBundle)
    {
        yield return true;

        /// 建置UI
        GameObject aMainObj = Extension.Build(iBundle, "LoginMenu_4", "LoginMenu_4");
        mUI = aMainObj.AddComponent<MLoginUI>();
        // The UI sits 1000 units to the right while PlugBackAlta runs and moves back afterwards.
        mUI.transform.Translate(1000.0f, 0.0f, 0.0f);

        /// 平面轉換
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mUI.transform.Translate(-1000.0f, 0.0f, 0.0f);

        /// 加到場景
        Extension.AddChild(MGameSys.Self.Anchor2D, mUI.gameObject);
        Extension.LocalScale(mUI, Vector3.one);

        /// 永遠保留的UI初始
        mUI.Init();
    }

	private IEnumerator IndexServerFinishData(UnityEngine.Object[] iBundle)
	{
		yield return true;
		
		/// 建置UI
		GameObject aMainObj = Extension.Build(iBundle, "IndexServer", "IndexServer");
		mIndexServerUI = aMainObj.AddComponent<MIndexServerUI>();
        // Same 1000 unit shift as the login menu, undone after PlugBackAlta.
        mIndexServerUI.transform.Translate(1000.0f, 0.0f, 0.0f);
		

		/// 平面轉換
		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        mIndexServerUI.transform.Translate(-1000.0f, 0.0f, 0.0f);

		/// 加到場景
		Extension.AddChild(MGameSys.Self.Anchor2D, mIndexServerUI.gameObject);
		Extension.LocalScale(mIndexServerUI, Vector3.one);
        Extension.LocalPostion(mIndexServerUI, new Vector3(0.0f,-87.0f,-272.0f));

		/// 永遠保留的UI初始
		mIndexServerUI.Init();
	}

    public void OnLoadFinish()
    {
        mUI.mLogoObj.SetActive(true);
        mUI.OpenLoadUI();
        
        TIDSetData aData = GIDMgr.GetData();
        // With no saved account the panel is hidden; otherwise it shows text 32 plus the account
        // with %40 turned back into @, so a%40b becomes a@b.
        if(aData.NowAcount == null || aData.NowAcount == string.Empty)
        {
            mIndexServerUI.gameObject.SetActive(false);
        }
        else
        {
            mIndexServerUI.mContent.text = TUITextManager.Self.GetUIText(32) + aData.NowAcount.Replace("%40","@");
            // Needs TServerManager.Self.mUI already initialised, because it reads that menu's
            // recent server label.
            mIndexServerUI.mSeverName.text = TUITextManager.Self.GetUIText(2) + TServerManager.Self.mUI.mRecentSeverName.text;
        }

        // Replaces the position set when the bundle was loaded.
        Extension.LocalPostion(mIndexServerUI.gameObject, new Vector3(0f, -235.736f, 72.49669f));
    }
}
