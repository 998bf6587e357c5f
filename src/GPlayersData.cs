/*
 * Keeps a shared list of player records in memory, one per MainID when records come in through
 * AddPlayer, which overwrites a record with the same MainID or appends a new one. RemovePlayer
 * drops the first record that matches. The two setters copy a record out, change its soldier or
 * weapon, and store it back. When an MNpcManager instance exists, they then pass the new values to
 * ChangeSoldierMode. A MainID that is not in the list is ignored by the remove and set calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public struct TPlayerData
{
    public TPlayerData(uint iID, string iName, ushort iSoldierID, ushort iWeaponID, bool iFCard, byte iStatus)
    {
        MainID = iID;
        Name = iName;
        SoldierID = iSoldierID;
        WeaponID = iWeaponID;
        FCard = iFCard;
        Status = iStatus;
    }

    public uint MainID;
    public String Name;
    public ushort SoldierID;
    public ushort WeaponID;
    public bool FCard;
    public byte Status;
}


public static class GPlayersData
{
    /// <summary>
    /// The static constructor creates this list, so it is never null before first use. Entries stay
    /// in the order they were first added, and an overwriting AddPlayer keeps the old position.
    /// </summary>
    public static List<TPlayerData> mPlayerAy;

    static GPlayersData()
    {
        mPlayerAy = new List<TPlayerData>();
    }

    public static void AddPlayer(TPlayerData iPlayer)
    {
        for (int i = 0; i < mPlayerAy.Count; i++)
        {
            if (mPlayerAy[i].MainID == iPlayer.MainID)
            {
                mPlayerAy[i] = iPlayer;
                return;
            }
        }
        mPlayerAy.Add(iPlayer);
    }

    public static void RemovePlayer(UInt32 iMainID)
    {
        for (int i = 0; i < mPlayerAy.Count; i++)
        {
            if (mPlayerAy[i].MainID == iMainID)
            {
                mPlayerAy.RemoveAt(i);
                break;
            }
        }
    }

    public static void SetSoldierID(uint iMainID, ushort iSoldierID, ushort iWeaponID)
    {
        for (int i = 0; i < mPlayerAy.Count; i++)
        {
            if (mPlayerAy[i].MainID == iMainID)
            {
                // TPlayerData is a struct, so the list indexer returns a copy. The change has to
                // be made on a local and written back at index i, or it is lost.
                TPlayerData aTemp;
                aTemp = mPlayerAy[i];
                aTemp.SoldierID = iSoldierID;
                aTemp.WeaponID = iWeaponID;
                mPlayerAy[i] = aTemp;
                if (MNpcManager.Self != null)
                {
                    MNpcManager.Self.ChangeSoldierMode(iMainID, iSoldierID, iWeaponID, aTemp.FCard);
                }
                return;
            }
        }
    }

    public static void SetWeaponID(uint iMainID, ushort iWeaponID)
    {
        for (int i = 0; i < mPlayerAy.Count; i++)
        {
            if (mPlayerAy[i].MainID == iMainID)
            {
                TPlayerData aTemp;
                aTemp = mPlayerAy[i];
                aTemp.WeaponID = iWeaponID;
                mPlayerAy[i] = aTemp;
                if (MNpcManager.Self != null)
                {
                    // SoldierID and FCard are read back from the list after the write, so the NPC
                    // manager gets the kept soldier with the new weapon.
                    MNpcManager.Self.ChangeSoldierMode(iMainID, mPlayerAy[i].SoldierID, iWeaponID, mPlayerAy[i].FCard);
                }
                return;
            }
        }
    }
}
