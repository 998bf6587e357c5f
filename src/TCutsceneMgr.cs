/*
 * Singleton that starts cutscenes. StartCutscene records the type, frees any previous prefab, and
 * maps the type to a prefab path under CameraRoot. It then picks a position and scale, raises the
 * 2D camera depth for some types, builds the prefab through MCutsceneUI.SetACR, and calls
 * PlayCutscene. MCutsceneUI.Update later reads mCutsceneType to choose the follow-up when the
 * cutscene ends, so the type must be set before playback starts. IEStartCutscene waits until the
 * first segment of a login chain reports that it has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TCutsceneMgr
{
    public static TCutsceneMgr Self;

    //显示
    public MCutsceneUI mCutsceneUI;

    //剧情类型
    public TCutsceneType mCutsceneType;

    public static IEnumerator Init()
    {
        yield return true;
        if (Self != null)
        {
            yield break;
        }

        Self = new TCutsceneMgr();

        // CY_NULL marks "no cutscene yet"; StartCutscene ignores it.
        Self.mCutsceneType = TCutsceneType.CY_NULL;
        // Creates the host GameObject "CutsceneMgr" and adds the component; Free later destroys it
        // through MCutsceneUI.Free.
        Self.mCutsceneUI = new GameObject("CutsceneMgr").AddComponent<MCutsceneUI>();
        Self.mCutsceneUI.Init();
    }

    public static IEnumerator Free()
    {
        if (Self == null)
        {
            yield break;
        }
        yield return true;
        Self.mCutsceneUI.Free();
        Self = null;
    }


    /// <summary>
    /// 启动动画
    /// </summary>
    public IEnumerator IEStartCutscene(TCutsceneType iCutsceneType)
    {
        yield return true;
        Self.StartCutscene(iCutsceneType);
        // Only the first segment of each login chain waits. For example, with CY_LOGIN_1 the loop
        // ends when its countdown runs out and Update sets bLoginRootFinish, just before
        // CY_LOGIN_2 starts. If the flag is already true from an earlier chain, the loop does not
        // run.
        if (iCutsceneType == TCutsceneType.CY_LOGIN_1 || iCutsceneType == TCutsceneType.CY_LOGIN2_1 || iCutsceneType == TCutsceneType.CY_LOGIN3_1)
        {
            while (!Self.mCutsceneUI.bLoginRootFinish)
            {
                yield return true;
                if (Self.mCutsceneUI.bLoginRootFinish)
                {
                    yield break;
                }
            }
        }
    }

    /// <summary>
    /// 启动动画
    /// </summary>
    public void StartCutscene(TCutsceneType iCutsceneType)
    {
        // Returns without changing the type or freeing the current prefab.
        if (iCutsceneType == TCutsceneType.CY_NULL)
        {
            return;
        }
        string aCrPath = string.Empty;
        Vector3 aPos = Vector3.one;
        Vector3 aScale = Vector3.one;
        // Set first, because MCutsceneUI.Update reads this field to pick the follow-up for the
        // cutscene built below.
        Self.mCutsceneType = iCutsceneType;
        if (Self.mCutsceneUI.mActiveCRObj != null)
        {
            Self.mCutsceneUI.FreeActiveCR();
        }

        // A type with no case here leaves aCrPath empty and matches no placement branch below, so
        // only PlayCutscene runs.
        switch (iCutsceneType)
        {
            case TCutsceneType.CY_LOGIN_1:
                // Only CY_LOGIN_1 and CY_LOGIN2_1 record the first-cutscene mark.
                GGameMark.Set(EGameMark.FirstCutScene, true);
                aCrPath = "CameraRoot/LoginRoot_1";
                // LOGIN TABLE 1 is hidden during the first login segment and shown again when
                // CY_LOGIN_3 starts.
                if (TLoginMap.Self.mMapObj.FindChild("LOGIN TABLE 1") != null)
                {
                    TLoginMap.Self.mMapObj.FindChild("LOGIN TABLE 1").gameObject.SetActive(false);
                }
                break;
            case TCutsceneType.CY_LOGIN_2:
                aCrPath = "CameraRoot/LoginRoot_2";
                break;
            case TCutsceneType.CY_LOGIN_3:
                if (TLoginMap.Self.mMapObj.FindChild("LOGIN TABLE 1") != null)
                {
                    TLoginMap.Self.mMapObj.FindChild("LOGIN TABLE 1").gameObject.SetActive(true);
                }
                aCrPath = "CameraRoot/LoginRoot_3";
                break;
            case TCutsceneType.CY_SUNQUAN:
                aCrPath = "CameraRoot/SunQuanRoot";
                break;
            case TCutsceneType.CY_LOW_CY_SUNQUAN:
                aCrPath = "CameraRoot/Low_SunQuanRoot";
                break;
            case TCutsceneType.CY_CAOCAO:
                aCrPath = "CameraRoot/CaoCaoRoot";
                break;
            case TCutsceneType.CY_LIUBEI:
                aCrPath = "CameraRoot/LiuBeiRoot";
                break;
            case TCutsceneType.CY_CASTLE:
                aCrPath = "CameraRoot/CastleRoot";
                break;
            case TCutsceneType.CY_FIGHT:
                aCrPath = "CameraRoot/FightRoot";
                break;
            case TCutsceneType.CY_Kacha_1:
                aCrPath = "CameraRoot/Kacha_1";
                break;
            case TCutsceneType.CY_Kacha_1_2:
                aCrPath = "CameraRoot/Kacha_1_2";
                break;
            case TCutsceneType.CY_Kacha_1_3:
                aCrPath = "CameraRoot/Kacha_1_3";
                break;  
            case TCutsceneType.CY_Kacha_10:
                aCrPath = "CameraRoot/Kacha_10";
                break;
            case TCutsceneType.CY_LOGIN2_1:
                GGameMark.Set(EGameMark.FirstCutScene, true);
                aCrPath = "CameraRoot/LoginRoot2_1";
                break;
            case TCutsceneType.CY_LOGIN2_2:
                aCrPath = "CameraRoot/LoginRoot2_2";
                break;
            case TCutsceneType.CY_LOGIN2_3:
                aCrPath = "CameraRoot/LoginRoot2_3";
                break;
            case TCutsceneType.CY_SUNQUAN2:
                aCrPath = "CameraRoot/SunQuanRoot2";
                break;
            case TCutsceneType.CY_CAOCAO2:
                aCrPath = "CameraRoot/CaoCaoRoot2";
                break;
            case TCutsceneType.CY_LIUBEI2:
                aCrPath = "CameraRoot/LiuBeiRoot2";
                break;
            case TCutsceneType.CY_LOGIN3_1:
                aCrPath = "CameraRoot/LoginRoot3_1";
                break;
            case TCutsceneType.CY_LOGIN3_2:
                aCrPath = "CameraRoot/LoginRoot3_2";
                break;
            case TCutsceneType.CY_CAOCAO3:
                aCrPath = "CameraRoot/CaoCaoRoot3";
                break;
            case TCutsceneType.CY_SUNQUAN3:
                aCrPath = "CameraRoot/SunQuanRoot3";
                break;
            case TCutsceneType.CY_LIUBEI3:
                aCrPath = "CameraRoot/LiuBeiRoot3";
                break;
            case TCutsceneType.CY_LUIBU3:
                aCrPath = "CameraRoot/LuiBuRoot3";
                break;
        }

        // The login, castle, and second- and third-chain login types set the 2D camera's depth to
        // 11; the character-selection and fight types leave it unchanged.
        if (iCutsceneType == TCutsceneType.CY_LOGIN_1 || iCutsceneType == TCutsceneType.CY_LOGIN_2 || iCutsceneType == TCutsceneType.CY_LOGIN_3)
        {
            MGameSys.Self.mCamera2D.depth = 11f;
            aPos = new Vector3(1.65f, -18.55f, 6.75f);
            // The two-argument SetACR keeps the prefab's own scale; the castle, fight, and Kacha
            // types use the overload with a (2, 1, 2) scale.
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        else if (iCutsceneType == TCutsceneType.CY_SUNQUAN || iCutsceneType == TCutsceneType.CY_CAOCAO || iCutsceneType == TCutsceneType.CY_LIUBEI || iCutsceneType == TCutsceneType.CY_LOW_CY_SUNQUAN)
        {
            aPos = new Vector3(1.65f, -18.55f, 6.75f);
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        else if (iCutsceneType == TCutsceneType.CY_CASTLE)
        {
            MGameSys.Self.mCamera2D.depth = 11f;
            aPos = new Vector3(-1.50f, -96.4642f, 49.84705f);
            aScale = new Vector3(2f, 1, 2);
            Self.mCutsceneUI.SetACR(aCrPath, aPos, aScale);
        }
        else if (iCutsceneType == TCutsceneType.CY_FIGHT)
        {
            aPos = new Vector3(-1.464133f, -91.70572f, 68.46659f);
            aScale = new Vector3(2f, 1, 2);
            Self.mCutsceneUI.SetACR(aCrPath, aPos, aScale);
        }
        else if (iCutsceneType == TCutsceneType.CY_Kacha_1)
        {
            aPos = new Vector3(-2.056653f, -97.34373f, 42.43713f);
            aScale = new Vector3(2f, 1, 2);
            Self.mCutsceneUI.SetACR(aCrPath, aPos, aScale);
        }
        else if (iCutsceneType == TCutsceneType.CY_Kacha_1_2)
        {
            aPos = new Vector3(-2.056653f, -97.34373f, 42.43713f);
            aScale = new Vector3(2f, 1, 2);
            Self.mCutsceneUI.SetACR(aCrPath, aPos, aScale);            
        }
        else if (iCutsceneType == TCutsceneType.CY_Kacha_1_3)
        {
            aPos = new Vector3(-2.056653f, -97.34373f, 42.43713f);
            aScale = new Vector3(2f, 1, 2);
            Self.mCutsceneUI.SetACR(aCrPath, aPos, aScale);   
        }
        else if (iCutsceneType == TCutsceneType.CY_Kacha_10)
        {
            aPos = new Vector3(-2.056653f, -97.34373f, 42.43713f);
            aScale = new Vector3(2f, 1, 2);
            Self.mCutsceneUI.SetACR(aCrPath, aPos, aScale);   
        }
        else if (iCutsceneType == TCutsceneType.CY_LOGIN2_1)
        {
            MGameSys.Self.mCamera2D.depth = 11f;
            aPos = new Vector3(5.170202f, -18.55f, 13.95867f);
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        else if (iCutsceneType == TCutsceneType.CY_LOGIN2_2 || iCutsceneType == TCutsceneType.CY_LOGIN2_3)
        {
            MGameSys.Self.mCamera2D.depth = 11f;
            aPos = new Vector3(1.65f, -18.55f, 6.75f);
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        else if (iCutsceneType == TCutsceneType.CY_SUNQUAN2 || iCutsceneType == TCutsceneType.CY_CAOCAO2 || iCutsceneType == TCutsceneType.CY_LIUBEI2)
        {
            aPos = new Vector3(1.65f, -18.55f, 6.75f);
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        else if (iCutsceneType == TCutsceneType.CY_LOGIN3_1)
        {
            MGameSys.Self.mCamera2D.depth = 11f;
            // The third login chain and its character cutscenes are placed at the world origin.
            aPos = new Vector3(0.0f, 0.0f, 0.0f);
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        else if (iCutsceneType == TCutsceneType.CY_LOGIN3_2 )
        {
            MGameSys.Self.mCamera2D.depth = 11f;
            aPos = new Vector3(0.0f, 0.0f, 0.0f);
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        else if (iCutsceneType == TCutsceneType.CY_SUNQUAN3 || iCutsceneType == TCutsceneType.CY_CAOCAO3 || iCutsceneType == TCutsceneType.CY_LIUBEI3 || iCutsceneType == TCutsceneType.CY_LUIBU3)
        {
            aPos = new Vector3(0.0f, 0.0f, 0.0f); 
            Self.mCutsceneUI.SetACR(aCrPath, aPos);
        }
        // Arms the countdown in MCutsceneUI; if the built prefab has no Cutscene, this only logs.
        Self.mCutsceneUI.PlayCutscene();
    }

}
