/*
 * Swaps the language folders under Assets so that Resources/Puzzle/Language holds only one
 * language. ChangeDefine is the entry point. A folder name moves every other listed language into
 * TmpResources/Puzzle/Language and brings the chosen one back from there if present. "Reset" moves
 * all of them back and removes the emptied temp folders. Inputs of one character or fewer do
 * nothing.
 */
using UnityEngine;
using System.IO;

public class PuzzleResourcesMove
{
    public static void ChangeDefine(string iDefineStr)
    {
        if (iDefineStr.Length <= 1)
        {
            return;
        }

        // "Reset" is handled fully by CheckDebug; any other string is taken as a folder name such
        // as "KR".
        if (CheckDebug(iDefineStr))
        {
            return;
        }

        FolderDataMove(iDefineStr);
    }

    static private void FolderDataMove(string iFolderStr)
    {
        CheckAndCreateFolder("/TmpResources");
        CheckAndCreateFolder("/TmpResources/Puzzle");
        CheckAndCreateFolder("/TmpResources/Puzzle/Language");

        string tSourPath = string.Empty;
        string tDestPath = string.Empty;

        // The trailing slash makes the name match the entries in tLangeStrList, so "KR" becomes
        // "KR/".
        string tNotMoveFolderStr = iFolderStr + "/";

        tSourPath = Application.dataPath + "/Resources/Puzzle/Language/";
        tDestPath = Application.dataPath + "/TmpResources/Puzzle/Language/";

        MoveAllFolderData(tSourPath, tDestPath, tNotMoveFolderStr);

        // If the chosen folder was moved out earlier, it returns here. For example, choosing EN
        // and then KR brings KR back from TmpResources.
        tSourPath = Application.dataPath + "/TmpResources/Puzzle/Language/";
        tDestPath = Application.dataPath + "/Resources/Puzzle/Language/";

        MoveFolderData(tSourPath + tNotMoveFolderStr, tDestPath + tNotMoveFolderStr);
    }

    static private void CheckAndCreateFolder(string iPath)
    {
        if (!Directory.Exists(Application.dataPath + iPath))
        {
            Directory.CreateDirectory(Application.dataPath + iPath);
        }
    }

    static private void CheckAndDeleteFolder(string iPath)
    {
        if (Directory.Exists(Application.dataPath + iPath))
        {
            // Without the recursive flag, Directory.Delete throws IOException if the folder still
            // has contents.
            Directory.Delete(Application.dataPath + iPath);
        }
    }

    static private void MoveFolderData(string iSour, string iDest)
    {
        if (Directory.Exists(iSour))
        {
            // Directory.Move throws if the destination already exists.
            Directory.Move(iSour, iDest);
        }
    }

    static private void MoveOneData(string iSour, string iDest)
    {
        string[] tFileStrList = 
        {
            "GamerOverWord1.mat" ,
            "GamerOverWord2.mat" ,
            "GameUiLanguage.prefab",
            "GameUiLanguage.png"    ,
            "GameUiLanguage.mat",
            "ComboLanguage_HD.prefab",
            "ComboLanguage.prefab"
        };

        // Each listed file moves only if it exists, so missing names are skipped.
        for (int i = 0; i < tFileStrList.Length; ++i)
        {
            if (File.Exists(iSour + tFileStrList[i]))
            {
                File.Move(iSour + tFileStrList[i], iDest + tFileStrList[i]);
            }
        }
    }

    static private void MoveAllFolderData(string iSour, string iDest, string iNotMoveFolder)
    {
        string[] tLangeStrList = 
        {
            "EN/",
            "SC/",
            "TW/",

            "HK/",
            "KR/",
            "TAI/",
            "ID/"
        };

        for (int i = 0; i < tLangeStrList.Length; ++i)
        {
            // An empty iNotMoveFolder matches no entry, so every existing folder moves. Reset
            // relies on this.
            if (tLangeStrList[i] != iNotMoveFolder)
            {
                if(Directory.Exists(iSour + tLangeStrList[i]))
                {
                    Directory.Move(iSour + tLangeStrList[i], iDest + tLangeStrList[i]);
                }
            }
        }
    }

    static private bool CheckDebug(string iDefineStr)
    {
        if (iDefineStr != "Reset")
        {
            return false;
        }

        string tSourPath    = string.Empty;
        string tDestPath    = string.Empty;

        tSourPath = Application.dataPath + "/TmpResources/Puzzle/Language/";
        tDestPath = Application.dataPath + "/Resources/Puzzle/Language/";

        // Everything goes back to Resources first, so the temp language folders are empty before
        // they are deleted.
        MoveAllFolderData(tSourPath, tDestPath, string.Empty);

        CheckAndDeleteFolder("/TmpResources/Puzzle/Language/EN");
        CheckAndDeleteFolder("/TmpResources/Puzzle/Language/SC");
        CheckAndDeleteFolder("/TmpResources/Puzzle/Language/TW");
        
        CheckAndDeleteFolder("/TmpResources/Puzzle/Language/HK");
        CheckAndDeleteFolder("/TmpResources/Puzzle/Language/KR");
        CheckAndDeleteFolder("/TmpResources/Puzzle/Language/TAI");
        CheckAndDeleteFolder("/TmpResources/Puzzle/Language/ID");

        return true;
    }
}
