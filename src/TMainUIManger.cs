/*
 * Keeps one shared main-menu manager. Init creates it and loads the main menu bundle by coroutine,
 * and the load callback builds the MMainUI component, restores its atlases and attaches it to the
 * 2D anchor. Free tears these down in reverse order and clears Self. The BackBtn overloads set up
 * the back button, title and right button for the current screen, and NowUIName maps the lobby
 * state to a display name.
 */
using UnityEngine;
using System.Collections;

public class TMainUIManger
{
    /// <summary>
    /// Non-null from Init until Free. mUI stays null until MainMenuFinishData finishes, so callers
    /// test both.
    /// </summary>
    public static TMainUIManger Self = null;
    public static eLobby sLobbyState;

    public string[] mUINameAy;
    public MMainUI mUI;

    public  TMainUIManger()
    {
        mUINameAy = new string[]
        {
            string.Empty,
            "戰場",
            "武將"
        };
    }

    public static IEnumerator Init()
    {
        yield return true;

        // When the manager already exists, only the UI is re-initialised and no bundle is loaded.
        if (Self != null)
        {
            Self.mUI.Init();
            yield break; // 本來就有了
        }

        Self = new TMainUIManger();
        DebugTime.Start();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset(CBundle.MainMenu_1, Self.MainMenuFinishData));
    }

    public static IEnumerator Free()
    {
        if (Self == null)
            yield break; // 已經請掉了

        yield return true;

        // The UI is detached before its atlases and bundle are freed, and Self is cleared last.
        Self.mUI.RemoveParent();
        GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
        GAssetDLoad.FreeBundle(CBundle.MainMenu_1);
        Self.mUI.Free();
        Self = null;
    }

    IEnumerator MainMenuFinishData(Object[] iBundle)
    {
        yield return true;

        GameObject aMainObj = iBundle.Build("MainMenu_1", "MainMenu_1");
        mUI = aMainObj.AddComponent<MMainUI>();
        yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aMainObj));
        // Runs after PlugBackAlta has finished, so the second right button copies the first
        // button's restored atlas and title font.
        mUI.mRightBtn2Bg.atlas = mUI.mRightBtnBg.atlas;
        mUI.mRight2Title.font = mUI.mRightTitle.font;

 
        MGameSys.Self.Anchor2D.AddChild(mUI.gameObject); 
        mUI.LocalScale(Vector3.one);        
        mUI.Init();
    }

    public void BackBtn(string iFunctionName, GameObject iTargetObj, string iTitle)
    {
        // Shorter overloads pass zeros for star, EMK and number. This one also passes no second
        // button target.
        this.BackBtn(iFunctionName, iTargetObj, iTitle, 0, 0, 0, string.Empty, null, string.Empty, 0);
    }

    public void BackBtn(string iFunctionName, GameObject iTargetObj, string iTitle,
                        string iFunctionName2, GameObject iTargetObj2, string iTitile2, int iRightBgKind = 0)
    {
        this.BackBtn(iFunctionName, iTargetObj, iTitle, 0, 0, 0, iFunctionName2, iTargetObj2, iTitile2, iRightBgKind);
    }

    public void BackBtn(string iFunctionName, GameObject iTargetObj, string iTitle, int iStar, byte iEMK, int iNo,
                        string iFunctionName2, GameObject iTargetObj2, string iTitile2, int iRightBgKind)
    {
        mUI.mBackBtnEvent.functionName = iFunctionName;
        mUI.mBackBtnEvent.target = iTargetObj;
        mUI.mBackBtnEvent.trigger = UIButtonMessage.Trigger.OnClick;
        mUI.mBackBtnEvent.SetActiveRecursively(true);
        mUI.mTilte.text = iTitle;

        mUI.SetRightBtn(iTargetObj2, iFunctionName2, iTitile2, iRightBgKind);

        mUI.ShowBack(iStar, iEMK, iNo);

        // Every call hides the right button's number badge and the second right button, so callers
        // must re-enable them afterwards when needed.
        mUI.mRightBtnNumFrame.gameObject.SetActive(false);
        mUI.mRightBtnNumWord.gameObject.SetActive(false);

        mUI.mRightBtn2.gameObject.SetActive(false);
    }
    /// <summary>
    /// Indexes mUINameAy by the lobby state. Only values 0 to 2 are valid here, and any other value
    /// throws IndexOutOfRangeException.
    /// </summary>
    public string NowUIName
    {
        get
        {
            return mUINameAy[(int)sLobbyState];
        }
    }

}
