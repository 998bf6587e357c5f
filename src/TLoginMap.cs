using System.Collections;
using UnityEngine;

/// <summary>
/// The 3D map behind the login screen. Its room follows the login map type (the same numbering as
/// the login cutscenes: "LoginMap" for type 0, "LoginMap2" for type 1, "LoginMap3" for the welcome
/// maps 2 and 3). The login NPCs and the leader are parented under mMapObj, and the cutscenes
/// switch its "LOGIN TABLE 1/2" children; "effect" holds the map's particle effects.
/// </summary>
public class TLoginMap
{
	public static TLoginMap Self;

	public GameObject mMapObj;

	static readonly string[] cRoomNameAy = new string[] { "LoginMap", "LoginMap2", "LoginMap3", "LoginMap3" };

	public static IEnumerator Init()
	{
		yield return true;
		// Built once; a second call keeps the map until Free.
		if (Self != null)
		{
			yield break;
		}

		Self = new TLoginMap();

		string aRoom = cRoomNameAy[Mathf.Clamp(CSystem.cLoginMapType, 0, cRoomNameAy.Length - 1)];
		yield return MGameSys.Self.StartCoroutine(PuzzleConst.LoadRoom(aRoom));
		if (PuzzleConst.mBundleRoom != null)
		{
			Self.mMapObj = GBuild.BuildGameObject(PuzzleConst.mBundleRoom);
		}
		else
		{
			// Without the room the login still needs a root for its NPCs and cutscene switches.
			Debug.Log("TLoginMap lost room " + aRoom);
			Self.mMapObj = new GameObject(aRoom);
		}
		PuzzleConst.mBundleRoom = null;
	}

	public static IEnumerator Free()
	{
		if (Self == null)
		{
			yield break;
		}
		yield return true;

		// The NPCs built under the map go with it.
		if (Self.mMapObj != null)
		{
			GameObject.Destroy(Self.mMapObj);
		}
		Self.mMapObj = null;
		Self = null;
	}
}
