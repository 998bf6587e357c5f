using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The 3D characters of the lobby maps. On the lobby, castle and guild maps the player walks as the
/// leader of the fighting team (tap to move, see Move), the other team members stand beside the
/// start point and the other players in the lobby (GPlayersData) walk around too. On the world
/// boss map the boss stands in the middle and the player faces it; on the guild boss map the
/// guild members taking part stand around it. ChangeNpc rebuilds everything for the current map.
/// </summary>
public class MNpcManager : MonoBehaviour
{
	public static MNpcManager Self = null;

	/// <summary>
	/// Whether characters are shown as soon as they are built. Leaving for a battle clears it, so
	/// the characters rebuilt on the way back stay hidden until the battle's reward screen is over
	/// (which sets it) or the lobby is shown again.
	/// </summary>
	public static bool mIsBulidShow = true;
	/// <summary>
	/// Friends on the world boss map, filled by the world boss messages.
	/// </summary>
	public static List<uint> mOnLineFriendManID = new List<uint>();
	/// <summary>
	/// Guild members on the guild boss map, filled by the guild boss messages.
	/// </summary>
	public static List<uint> mGBossPlayerManID = new List<uint>();
	/// <summary>
	/// The guild boss players currently built, so a refresh only builds the new ones.
	/// </summary>
	public static List<TPlayerData> mGBossPlayerList = new List<TPlayerData>();

	/// <summary>
	/// The world boss model; null on the other maps.
	/// </summary>
	public SangoAvatar mBossAvatar = null;

	/// <summary>
	/// The player's own character (leader of the fighting team).
	/// </summary>
	TPlayerNpcData mSelfPlayer;
	/// <summary>
	/// The other team members standing by the start point.
	/// </summary>
	List<SangoAvatar> mTeamList = new List<SangoAvatar>();
	/// <summary>
	/// Other players: lobby visitors, world boss friends and guild boss members.
	/// </summary>
	List<TPlayerNpcData> mPlayerList = new List<TPlayerNpcData>();

	bool mVisible = true;
	/// <summary>
	/// Places the server gave for players whose character is still loading.
	/// </summary>
	Dictionary<uint, Vector3> mPendingPos = new Dictionary<uint, Vector3>();

	/// <summary>
	/// Places of the four other team members around the leader's start point.
	/// </summary>
	static readonly Vector3[] sTeamOffsetAy = new Vector3[]
	{
		new Vector3(-0.8f, 0f, -0.5f),
		new Vector3(0.8f, 0f, -0.5f),
		new Vector3(-1.4f, 0f, -1.0f),
		new Vector3(1.4f, 0f, -1.0f)
	};

	#region static
	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		GameObject aObj = new GameObject("NpcManager");
		Self = aObj.AddComponent<MNpcManager>();
		yield return MGameSys.DoStartCoroutine(Self.ChangeNpc());
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		if (MMapChanSys.Self != null && MMapChanSys.Self.mScene == EScene.ToGame)
		{
			mIsBulidShow = false;
		}
		Self.ClearAll();
		GameObject.Destroy(Self.gameObject);
		Self = null;
	}
	#endregion

	#region build
	/// <summary>
	/// Rebuilds the characters for the map now shown (MLobbyMap.sNowMapState).
	/// </summary>
	public IEnumerator ChangeNpc()
	{
		ClearAll();

		switch (MLobbyMap.sNowMapState)
		{
			case eMap.Lobby:
			case eMap.Castle:
			case eMap.Guild:
				// The guild map comes with the guild's own screen (built once, shown on each entry).
				if (MLobbyMap.sNowMapState == eMap.Guild)
				{
					yield return StartCoroutine(TGuildMainManager.Init());
					TGuildMainManager.Self.mUI.ShowGuildMainUI();
				}
				yield return StartCoroutine(BuildSelfPlayer());
				if (MLobbyMap.sNowMapState == eMap.Lobby && IsShowTeamMember())
				{
					yield return StartCoroutine(BuildTeam());
				}
				// Other players are shown only when the game setting allows it.
				if (IsViewOtherPlayer())
				{
					for (int i = 0; i < GPlayersData.mPlayerAy.Count; i++)
					{
						yield return StartCoroutine(BuildOtherPlayer(GPlayersData.mPlayerAy[i]));
					}
				}
				break;

			case eMap.Boss:
				yield return StartCoroutine(BuildBoss());
				yield return StartCoroutine(BuildSelfPlayer());
				for (int i = 0; i < mOnLineFriendManID.Count; i++)
				{
					TPlayerData aData;
					if (FindPlayerData(mOnLineFriendManID[i], out aData))
					{
						yield return StartCoroutine(BuildOtherPlayer(aData));
					}
				}
				break;

			case eMap.GuildBoss:
				yield return StartCoroutine(BuildSelfPlayer());
				mGBossPlayerList.Clear();
				yield return StartCoroutine(BuildGuildBossPlayer());
				break;

			default:
				// The gacha room has no walking characters.
				break;
		}

		Visible(mIsBulidShow);
	}

	/// <summary>
	/// Rebuilds the player's character and its team after the fighting team or a weapon changed.
	/// </summary>
	public IEnumerator ChangeTeam()
	{
		Vector3 aPos = GetSpawnPos();
		if (mSelfPlayer.RoleAvatar != null)
		{
			aPos = mSelfPlayer.RoleAvatar.transform.position;
			GameObject.Destroy(mSelfPlayer.RoleAvatar.gameObject);
			mSelfPlayer = new TPlayerNpcData(0, null, null);
		}
		ClearTeam();

		yield return StartCoroutine(BuildSelfPlayer());
		if (mSelfPlayer.RoleAvatar != null)
		{
			mSelfPlayer.RoleAvatar.transform.position = aPos;
		}
		if (MLobbyMap.sNowMapState == eMap.Lobby && IsShowTeamMember())
		{
			yield return StartCoroutine(BuildTeam());
		}
		Visible(mVisible);
	}

	/// <summary>
	/// Builds the guild boss members not built yet, from the IDs the server listed; members who
	/// left the list are removed.
	/// </summary>
	public IEnumerator BuildGuildBossPlayer()
	{
		for (int i = mPlayerList.Count - 1; i >= 0; i--)
		{
			if (!mGBossPlayerManID.Contains(mPlayerList[i].MainID))
			{
				RemovePlayerAt(i);
			}
		}
		for (int i = mGBossPlayerList.Count - 1; i >= 0; i--)
		{
			if (!mGBossPlayerManID.Contains(mGBossPlayerList[i].MainID))
			{
				mGBossPlayerList.RemoveAt(i);
			}
		}

		for (int i = 0; i < mGBossPlayerManID.Count; i++)
		{
			uint aID = mGBossPlayerManID[i];
			if (aID == GManData.mPlayer.ManID || FindPlayerIndex(aID) >= 0)
			{
				continue;
			}
			TPlayerData aData;
			if (!FindGuildMember(aID, out aData) && !FindPlayerData(aID, out aData))
			{
				continue;
			}
			mGBossPlayerList.Add(aData);
			yield return StartCoroutine(BuildOtherPlayer(aData));
		}
		Visible(mVisible);
	}

	IEnumerator BuildSelfPlayer()
	{
		TNpcData aNpc = new TNpcData(GManData.GetLeaderID(), GetSpawnPos(), eSangoAnim.Idle, GetSpawnAngles(),
			GManData.GetLeaderWeaponID(), false);
		TBuildNpcData aData = new TBuildNpcData(0, GManData.mPlayer.ManID, GManData.mPlayer.Name, aNpc);
		SangoAvatar aAvatar = null;
		yield return StartCoroutine(BuildNpc(aData, iResult => aAvatar = iResult));
		if (aAvatar == null)
		{
			yield break;
		}
		mSelfPlayer = new TPlayerNpcData(aData.MainID, aAvatar, aAvatar.GetComponent<Move>());
	}

	IEnumerator BuildTeam()
	{
		ushort[] aTeam = GManData.mPlayer.TeamDataAy[GManData.mPlayer.FightTeamIDX].DataAy;
		Vector3 aStart = GetSpawnPos();
		// Slot 0 is the leader, already walking as the player.
		for (int i = 1; i < aTeam.Length && i - 1 < sTeamOffsetAy.Length; i++)
		{
			if (aTeam[i] == 0)
			{
				continue;
			}
			TSaveItem aItem = GManData.mPlayer.ItemAy[aTeam[i] - 1];
			TNpcData aNpc = new TNpcData(aItem.ID, aStart + sTeamOffsetAy[i - 1], eSangoAnim.Idle, GetSpawnAngles(),
				GManData.GetWeaponID(aTeam[i] - 1), false);
			SangoAvatar aAvatar = null;
			yield return StartCoroutine(BuildNpc(new TBuildNpcData(1, 0, string.Empty, aNpc), iResult => aAvatar = iResult));
			if (aAvatar != null)
			{
				mTeamList.Add(aAvatar);
			}
		}
	}

	IEnumerator BuildBoss()
	{
		if (MBossUI.mBossID == 0)
		{
			yield break;
		}
		Vector3 aPos = (MLobbyMap.Self != null && MLobbyMap.Self.mMapObj != null)
			? MLobbyMap.Self.mMapObj.transform.position : Vector3.zero;
		TNpcData aNpc = new TNpcData(MBossUI.mBossID, aPos, eSangoAnim.Idle, Vector3.zero, MBossUI.mBossWeaponID, false);
		SangoAvatar aAvatar = null;
		yield return StartCoroutine(BuildNpc(new TBuildNpcData(3, 0, string.Empty, aNpc), iResult => aAvatar = iResult));
		mBossAvatar = aAvatar;
		if (mBossAvatar != null)
		{
			// The boss is shown larger than the players around it.
			mBossAvatar.transform.localScale = new Vector3(3f, 3f, 3f);
		}
	}

	IEnumerator BuildOtherPlayer(TPlayerData iPlayer)
	{
		if (iPlayer.MainID == GManData.mPlayer.ManID || iPlayer.SoldierID == 0)
		{
			yield break;
		}
		// A place the server sent while the character was loading is where it appears.
		Vector3 aPos;
		if (mPendingPos.TryGetValue(iPlayer.MainID, out aPos))
		{
			mPendingPos.Remove(iPlayer.MainID);
		}
		else
		{
			aPos = GetRandomPos();
		}
		TNpcData aNpc = new TNpcData(iPlayer.SoldierID, aPos, eSangoAnim.Idle, GetSpawnAngles(), iPlayer.WeaponID, iPlayer.FCard);
		TBuildNpcData aData = new TBuildNpcData(2, iPlayer.MainID, iPlayer.Name, aNpc);
		SangoAvatar aAvatar = null;
		yield return StartCoroutine(BuildNpc(aData, iResult => aAvatar = iResult));
		if (aAvatar == null)
		{
			yield break;
		}
		// The player may have left while the model loaded.
		TPlayerData aStill;
		if (!FindPlayerData(iPlayer.MainID, out aStill) && !mGBossPlayerManID.Contains(iPlayer.MainID))
		{
			GameObject.Destroy(aAvatar.gameObject);
			yield break;
		}
		int aOld = FindPlayerIndex(iPlayer.MainID);
		if (aOld >= 0)
		{
			RemovePlayerAt(aOld);
		}
		mPlayerList.Add(new TPlayerNpcData(aData.MainID, aAvatar, aAvatar.GetComponent<Move>()));
	}

	/// <summary>
	/// Builds one character. Kind 0 is the player (walks on taps), 2 another player (walks on the
	/// server's moves); both carry their name above the head. Kind 1 is a team member and 3 the
	/// boss, which only stand.
	/// </summary>
	IEnumerator BuildNpc(TBuildNpcData iData, System.Action<SangoAvatar> iResult)
	{
		bool aIsPlayer = iData.Kind == 0 || iData.Kind == 2;

		GameObject aObj = new GameObject("Npc" + iData.NpcData.ID.ToString());
		aObj.transform.parent = this.transform;
		aObj.SetActive(mVisible);

		if (aIsPlayer)
		{
			// Move reads this label's text as the name it shows.
			GameObject aNameObj = new GameObject("Name");
			aNameObj.transform.parent = aObj.transform;
			aNameObj.transform.localPosition = new Vector3(0f, 1.3f, 0f);
			aNameObj.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);
			TextMesh aName = aNameObj.AddComponent<TextMesh>();
			aName.anchor = TextAnchor.MiddleCenter;
			TDynamicTextManager.Self.AddFont(aName);
			aName.text = iData.Name;
		}

		aObj.AddComponent<Avatar>();
		SangoAvatar aAvatar = aObj.AddComponent<SangoAvatar>();
		// FCard players own a flash card and are shown with their particle.
		// A model that fails to build must not stop the other characters (or the lobby opening).
		yield return StartCoroutine(Guard(aAvatar.SetNPCID(iData.NpcData.ID, iData.NpcData.FCard)));
		if (aAvatar == null || aAvatar.oRole == null)
		{
			if (aObj != null)
			{
				GameObject.Destroy(aObj);
			}
			iResult(null);
			yield break;
		}
		if (iData.NpcData.WeaponID != 0)
		{
			yield return StartCoroutine(aAvatar.SetWeapon(iData.NpcData.WeaponID));
		}

		aAvatar.oRole.transform.localScale = Vector3.one;
		aAvatar.mShadow.transform.localScale = Vector3.one;
		aAvatar.transform.position = iData.NpcData.Pos;
		aAvatar.transform.eulerAngles = iData.NpcData.Angles;
		aAvatar.transform.localScale = MLobbyMap.sNowMapState == eMap.Castle ? new Vector3(2f, 2f, 2f) : Vector3.one;
		aAvatar.SetQuality();

		if (aIsPlayer)
		{
			Move aMove = aObj.AddComponent<Move>();
			aMove.SetPlayer(iData.Kind == 0);
		}
		if (aObj.activeInHierarchy)
		{
			yield return StartCoroutine(aAvatar.PlayAnim(iData.NpcData.Anim));
		}
		iResult(aAvatar);
	}

	/// <summary>
	/// Runs iRoutine, ending it quietly (logged) when it throws.
	/// </summary>
	static IEnumerator Guard(IEnumerator iRoutine)
	{
		while (true)
		{
			object aCurrent;
			try
			{
				if (!iRoutine.MoveNext())
				{
					yield break;
				}
				aCurrent = iRoutine.Current;
			}
			catch (System.Exception e)
			{
				Debug.Log(e);
				yield break;
			}
			yield return aCurrent;
		}
	}
	#endregion

	#region players
	/// <summary>
	/// Shows a player who came into the lobby (or changed) after the map was built.
	/// </summary>
	public void AddPlayer(TPlayerData iPlayer)
	{
		if (MLobbyMap.sNowMapState != eMap.Lobby && MLobbyMap.sNowMapState != eMap.Castle && MLobbyMap.sNowMapState != eMap.Guild)
		{
			return;
		}
		if (!IsViewOtherPlayer())
		{
			return;
		}
		StartCoroutine(BuildOtherPlayer(iPlayer));
	}

	/// <summary>
	/// Removes the character of a player who left.
	/// </summary>
	public void RemovePlayer(uint iMainID)
	{
		mPendingPos.Remove(iMainID);
		int aIdx = FindPlayerIndex(iMainID);
		if (aIdx >= 0)
		{
			RemovePlayerAt(aIdx);
		}
	}

	/// <summary>
	/// Walks another player's character to iPoint (a move the server relayed).
	/// </summary>
	public void MovePlayer(uint iMainID, Vector3 iPoint, byte iFloor)
	{
		int aIdx = FindPlayerIndex(iMainID);
		if (aIdx < 0)
		{
			mPendingPos[iMainID] = iPoint;
			return;
		}
		if (mPlayerList[aIdx].RoleMove == null)
		{
			return;
		}
		if (!mPlayerList[aIdx].RoleMove.gameObject.activeInHierarchy)
		{
			mPlayerList[aIdx].RoleMove.transform.position = iPoint;
			return;
		}
		mPlayerList[aIdx].RoleMove.MoveTo(iPoint, iFloor);
	}

	/// <summary>
	/// Another player changed soldier or weapon: the character is rebuilt where it stands.
	/// </summary>
	public void ChangeSoldierMode(uint iMainID, ushort iSoldierID, ushort iWeaponID, bool iFCard)
	{
		int aIdx = FindPlayerIndex(iMainID);
		if (aIdx < 0)
		{
			return;
		}
		StartCoroutine(RebuildPlayer(aIdx, iSoldierID, iWeaponID, iFCard));
	}

	IEnumerator RebuildPlayer(int iIdx, ushort iSoldierID, ushort iWeaponID, bool iFCard)
	{
		SangoAvatar aAvatar = mPlayerList[iIdx].RoleAvatar;
		if (aAvatar == null)
		{
			yield break;
		}
		yield return StartCoroutine(aAvatar.SetNPCID(iSoldierID, iFCard));
		if (aAvatar == null || aAvatar.oRole == null)
		{
			yield break;
		}
		if (iWeaponID != 0)
		{
			yield return StartCoroutine(aAvatar.SetWeapon(iWeaponID));
		}
		aAvatar.oRole.transform.localScale = Vector3.one;
		aAvatar.mShadow.transform.localScale = Vector3.one;
		aAvatar.SetQuality();
		if (aAvatar.gameObject.activeInHierarchy)
		{
			yield return StartCoroutine(aAvatar.PlayAnim(eSangoAnim.Idle));
		}
	}

	/// <summary>
	/// The game settings "other players" and "team members" (both on without settings).
	/// </summary>
	static bool IsViewOtherPlayer()
	{
		return TGameSettingManager.Self == null || TGameSettingManager.Self.isOtherPlayer();
	}

	static bool IsShowTeamMember()
	{
		return TGameSettingManager.Self == null || TGameSettingManager.Self.isShowTeamMember();
	}

	/// <summary>
	/// A guild member as a character: the leader soldier and weapon of the guild's member list.
	/// </summary>
	static bool FindGuildMember(uint iMainID, out TPlayerData oData)
	{
		TMemberType[] aMemberAy = GManData.GuildData.Member;
		for (int i = 0; aMemberAy != null && i < aMemberAy.Length; i++)
		{
			if (aMemberAy[i].mManID != 0 && (uint)aMemberAy[i].mManID == iMainID)
			{
				TFMonsterData aLeader = aMemberAy[i].mMData;
				ushort aWeapon = (aLeader.EDataAy != null && aLeader.EDataAy.Length > 0) ? aLeader.EDataAy[0].ID : (ushort)0;
				oData = new TPlayerData(iMainID, aMemberAy[i].mName, (ushort)aLeader.ID, aWeapon, GMark.Is(aLeader.Mark, 1), 0);
				return true;
			}
		}
		oData = new TPlayerData();
		return false;
	}

	static bool FindPlayerData(uint iMainID, out TPlayerData oData)
	{
		for (int i = 0; i < GPlayersData.mPlayerAy.Count; i++)
		{
			if (GPlayersData.mPlayerAy[i].MainID == iMainID)
			{
				oData = GPlayersData.mPlayerAy[i];
				return true;
			}
		}
		oData = new TPlayerData();
		return false;
	}

	int FindPlayerIndex(uint iMainID)
	{
		for (int i = 0; i < mPlayerList.Count; i++)
		{
			if (mPlayerList[i].MainID == iMainID)
			{
				return i;
			}
		}
		return -1;
	}

	void RemovePlayerAt(int iIdx)
	{
		if (mPlayerList[iIdx].RoleAvatar != null)
		{
			GameObject.Destroy(mPlayerList[iIdx].RoleAvatar.gameObject);
		}
		mPlayerList.RemoveAt(iIdx);
	}
	#endregion

	#region visible & positions
	/// <summary>
	/// Shows or hides every character. Shown characters go back to their idle pose, which a
	/// disabled avatar loses.
	/// </summary>
	public void Visible(bool iVisible)
	{
		mVisible = iVisible;
		if (mSelfPlayer.RoleAvatar != null)
		{
			mSelfPlayer.RoleAvatar.gameObject.SetActive(iVisible);
			if (iVisible && mSelfPlayer.RoleMove != null)
			{
				mSelfPlayer.RoleMove.Show();
			}
		}
		for (int i = 0; i < mPlayerList.Count; i++)
		{
			if (mPlayerList[i].RoleAvatar == null)
			{
				continue;
			}
			mPlayerList[i].RoleAvatar.gameObject.SetActive(iVisible);
			if (iVisible && mPlayerList[i].RoleMove != null)
			{
				mPlayerList[i].RoleMove.Show();
			}
		}
		for (int i = 0; i < mTeamList.Count; i++)
		{
			if (mTeamList[i] == null)
			{
				continue;
			}
			mTeamList[i].gameObject.SetActive(iVisible);
			if (iVisible)
			{
				StartCoroutine(mTeamList[i].PlayAnim(eSangoAnim.Idle));
			}
		}
		if (mBossAvatar != null)
		{
			mBossAvatar.gameObject.SetActive(iVisible);
			if (iVisible)
			{
				StartCoroutine(mBossAvatar.PlayAnim(eSangoAnim.Idle));
			}
		}
	}

	/// <summary>
	/// The player's position on the map (local to this manager, which sits at the origin).
	/// </summary>
	public Vector3 GetSelfPlayerPos()
	{
		if (mSelfPlayer.RoleAvatar == null)
		{
			return GetSpawnPos();
		}
		return mSelfPlayer.RoleAvatar.transform.localPosition;
	}

	/// <summary>
	/// The player's world position, raised to the middle of the body.
	/// </summary>
	public Vector3 GetPlayerPos()
	{
		Vector3 aPos = mSelfPlayer.RoleAvatar == null ? GetSpawnPos() : mSelfPlayer.RoleAvatar.transform.position;
		return new Vector3(aPos.x, aPos.y + 0.5f, aPos.z);
	}

	/// <summary>
	/// The start point is the middle of the map's walkable floor ("Plane").
	/// </summary>
	Vector3 GetSpawnPos()
	{
		BoxCollider aPlane = GetPlane();
		if (aPlane == null)
		{
			return (MLobbyMap.Self != null && MLobbyMap.Self.mMapObj != null) ? MLobbyMap.Self.mMapObj.transform.position : Vector3.zero;
		}
		return aPlane.transform.TransformPoint(aPlane.center);
	}

	/// <summary>
	/// Characters face the lobby camera when they appear.
	/// </summary>
	Vector3 GetSpawnAngles()
	{
		if (MGameSys.Self == null || MGameSys.Self.mCamera3D == null)
		{
			return Vector3.zero;
		}
		return new Vector3(0f, MGameSys.Self.mCamera3D.transform.eulerAngles.y + 180f, 0f);
	}

	/// <summary>
	/// A random point on the walkable floor, where other players appear.
	/// </summary>
	Vector3 GetRandomPos()
	{
		BoxCollider aPlane = GetPlane();
		if (aPlane == null)
		{
			return GetSpawnPos();
		}
		Vector3 aLocal = new Vector3(
			aPlane.center.x + Random.Range(-0.5f, 0.5f) * aPlane.size.x,
			aPlane.center.y,
			aPlane.center.z + Random.Range(-0.5f, 0.5f) * aPlane.size.z);
		return aPlane.transform.TransformPoint(aLocal);
	}

	BoxCollider GetPlane()
	{
		if (MLobbyMap.Self == null || MLobbyMap.Self.mMapObj == null)
		{
			return null;
		}
		Transform aPlane = MLobbyMap.Self.mMapObj.transform.Find("Plane");
		if (aPlane == null)
		{
			return null;
		}
		return aPlane.GetComponent<BoxCollider>();
	}
	#endregion

	#region clear
	void ClearTeam()
	{
		for (int i = 0; i < mTeamList.Count; i++)
		{
			if (mTeamList[i] != null)
			{
				GameObject.Destroy(mTeamList[i].gameObject);
			}
		}
		mTeamList.Clear();
	}

	void ClearAll()
	{
		StopAllCoroutines();
		mPendingPos.Clear();
		if (mSelfPlayer.RoleAvatar != null)
		{
			GameObject.Destroy(mSelfPlayer.RoleAvatar.gameObject);
		}
		mSelfPlayer = new TPlayerNpcData(0, null, null);
		ClearTeam();
		for (int i = mPlayerList.Count - 1; i >= 0; i--)
		{
			RemovePlayerAt(i);
		}
		if (mBossAvatar != null)
		{
			GameObject.Destroy(mBossAvatar.gameObject);
		}
		mBossAvatar = null;
	}
	#endregion
}
