using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The body model of an NPC. SangoAvatar sits on the same object and drives it: SetRole builds the
/// body named by the monster's body type (BDT) under this object as oRole, and the Play/Stop
/// methods run that model's Animation clips by name.
/// Body prefabs come from "Npc/{body}.unity3d" bundles (the downloaded copy first, then the one
/// shipped with the game) and are cached in mNpcAy, shared by every avatar; each built body holds
/// one reference until Clear.
/// </summary>
public class Avatar : MonoBehaviour
{
	/// <summary>
	/// Loaded body prefabs by bundle name. An entry whose mGo is still null is a load in flight.
	/// </summary>
	public static Dictionary<string, sBundleContent> mNpcAy = new Dictionary<string, sBundleContent>();

	/// <summary>
	/// The body built from the prefab, a child of this object; null while no body is set.
	/// </summary>
	public GameObject oRole;
	/// <summary>
	/// Transform of the body; its renderers are what SangoAvatar retints and reshades.
	/// </summary>
	public Transform mRole;
	/// <summary>
	/// The prefab's own scale. SangoAvatar multiplies its star-based scale by it.
	/// </summary>
	public Vector3 mOrigScale = Vector3.one;
	/// <summary>
	/// False when the last SetRole or SetLowRole found no body; SangoAvatar then falls back to a
	/// default body.
	/// </summary>
	public bool mLoadSuccess = false;

	string mRoleName = string.Empty;

	void OnDestroy()
	{
		Clear();
	}

	#region static
	/// <summary>
	/// Loads a body prefab into the cache without taking a reference, so it can be preloaded before
	/// the battle or screen that builds it. A load already in flight is waited for (up to 20 s).
	/// </summary>
	public static IEnumerator LoadNpc(string iBodyType)
	{
		if (string.IsNullOrEmpty(iBodyType))
		{
			yield break;
		}

		float aTime = 0;
		if (mNpcAy.ContainsKey(iBodyType))
		{
			while (mNpcAy.ContainsKey(iBodyType) && mNpcAy[iBodyType].mGo == null)
			{
				aTime += Time.deltaTime;
				if (aTime > 20.0f)
				{
					mNpcAy.Remove(iBodyType);
					Debug.Log("Load " + iBodyType + " Time out");
					yield break;
				}
				yield return null;
			}
			yield break;
		}
		// The placeholder marks the load as in flight for other callers.
		mNpcAy.Add(iBodyType, new sBundleContent());

		WWW aWWW = null;
		bool aSuccess = false;
		// The downloaded copy is tried first, then the one shipped with the game.
		string[] aPathAy = new string[]
		{
			"file://" + CSystem.cSavePath + "/" + GAssetDLoad.sSavePath + "/" + iBodyType + ".unity3d",
			SangoAvatar.BundleBaseURL + "Npc/" + iBodyType + ".unity3d"
		};
		for (int i = 0; i < aPathAy.Length && !aSuccess; i++)
		{
			aWWW = new WWW(aPathAy[i]);
			yield return aWWW;
			if (aWWW.error != null && aWWW.error != string.Empty)
			{
				Debug.Log(aWWW.error);
				aWWW.Dispose();
			}
			else
			{
				aSuccess = true;
			}
		}

		if (!aSuccess)
		{
			mNpcAy.Remove(iBodyType);
			Debug.Log("Load " + iBodyType + " Error");
			yield break;
		}

		GameObject aPrefab = null;
		try
		{
			aPrefab = aWWW.assetBundle.Load(iBodyType, typeof(GameObject)) as GameObject;
		}
		catch (System.Exception e)
		{
			Debug.Log(iBodyType + "  " + e);
		}
		aWWW.assetBundle.Unload(false);
		aWWW.Dispose();

		if (aPrefab == null)
		{
			mNpcAy.Remove(iBodyType);
			Debug.Log("Load " + iBodyType + " Error");
			yield break;
		}
		if (mNpcAy.ContainsKey(iBodyType))
		{
			mNpcAy[iBodyType].mGo = aPrefab;
		}
		else
		{
			sBundleContent aContent = new sBundleContent();
			aContent.mGo = aPrefab;
			mNpcAy.Add(iBodyType, aContent);
		}
	}

	/// <summary>
	/// Drops every cached body prefab, whatever its reference count; bodies already built stay.
	/// </summary>
	public static void ClearNpcAy()
	{
		foreach (KeyValuePair<string, sBundleContent> aNpc in mNpcAy)
		{
			if (aNpc.Value.mGo != null)
			{
				DestroyImmediate(aNpc.Value.mGo, true);
			}
		}
		mNpcAy.Clear();
	}
	#endregion

	#region role
	/// <summary>
	/// Builds the full body iBodyType under this object. mLoadSuccess tells whether it was found.
	/// </summary>
	public IEnumerator SetRole(string iBodyType)
	{
		Clear();
		yield return StartCoroutine(LoadNpc(iBodyType));
		BuildRole(iBodyType);
	}

	/// <summary>
	/// Builds the low-polygon body ("{body}_Low") when it exists, the full body otherwise.
	/// </summary>
	public IEnumerator SetLowRole(string iBodyType)
	{
		Clear();
		string aLowName = iBodyType + "_Low";
		yield return StartCoroutine(LoadNpc(aLowName));
		if (mNpcAy.ContainsKey(aLowName) && mNpcAy[aLowName].mGo != null)
		{
			BuildRole(aLowName);
			yield break;
		}
		yield return StartCoroutine(LoadNpc(iBodyType));
		BuildRole(iBodyType);
	}

	void BuildRole(string iName)
	{
		if (!mNpcAy.ContainsKey(iName) || mNpcAy[iName].mGo == null)
		{
			mLoadSuccess = false;
			return;
		}

		sBundleContent aContent = mNpcAy[iName];
		if (aContent.mReferCnt < 255)
		{
			aContent.mReferCnt++;
		}
		mRoleName = iName;

		oRole = Instantiate(aContent.mGo) as GameObject;
		oRole.name = iName;
		mOrigScale = aContent.mGo.transform.localScale;
		oRole.transform.parent = this.transform;
		oRole.transform.localPosition = Vector3.zero;
		oRole.transform.localRotation = Quaternion.identity;
		oRole.transform.localScale = mOrigScale;
		mRole = oRole.transform;
		mLoadSuccess = true;
	}

	/// <summary>
	/// Destroys the body and gives its cache reference back.
	/// </summary>
	public void Clear()
	{
		if (oRole != null)
		{
			Destroy(oRole);
		}
		oRole = null;
		mRole = null;
		mLoadSuccess = false;

		if (mRoleName != string.Empty && mNpcAy.ContainsKey(mRoleName))
		{
			if (mNpcAy[mRoleName].mReferCnt > 0)
			{
				mNpcAy[mRoleName].mReferCnt--;
			}
		}
		mRoleName = string.Empty;
	}
	#endregion

	#region animation
	Animation RoleAnimation
	{
		get
		{
			if (oRole == null)
			{
				return null;
			}
			return oRole.animation;
		}
	}

	public void PlayAnim(string iAnimStr)
	{
		PlayAnimSpeed(iAnimStr, 1.0f);
	}

	/// <summary>
	/// Plays the clip from iTime seconds in.
	/// </summary>
	public void PlayAnim(string iAnimStr, float iTime)
	{
		Animation aAnimation = RoleAnimation;
		if (aAnimation == null || aAnimation[iAnimStr] == null)
		{
			return;
		}
		aAnimation[iAnimStr].speed = 1.0f;
		aAnimation.Play(iAnimStr);
		aAnimation[iAnimStr].time = iTime;
	}

	public void PlayAnimSpeed(string iAnimStr, float iSpeed)
	{
		Animation aAnimation = RoleAnimation;
		if (aAnimation == null || aAnimation[iAnimStr] == null)
		{
			return;
		}
		aAnimation[iAnimStr].speed = iSpeed;
		aAnimation.Play(iAnimStr);
	}

	/// <summary>
	/// Plays the clip at iSpeed and returns when it has run once.
	/// </summary>
	public IEnumerator CoPlayAnimSpeed(string iAnimStr, float iSpeed)
	{
		Animation aAnimation = RoleAnimation;
		if (aAnimation == null || aAnimation[iAnimStr] == null)
		{
			yield break;
		}
		PlayAnimSpeed(iAnimStr, iSpeed);
		float aLength = aAnimation[iAnimStr].length;
		if (iSpeed > 0f && aLength > 0f)
		{
			yield return new WaitForSeconds(aLength / iSpeed);
		}
		else
		{
			yield return null;
		}
	}

	public void StopAnim()
	{
		Animation aAnimation = RoleAnimation;
		if (aAnimation == null)
		{
			return;
		}
		aAnimation.Stop();
	}

	/// <summary>
	/// Length of the clip in seconds, 0 when the body has no such clip.
	/// </summary>
	public float GetAnimTime(string iAnimStr)
	{
		Animation aAnimation = RoleAnimation;
		if (aAnimation == null || aAnimation[iAnimStr] == null)
		{
			return 0f;
		}
		return aAnimation[iAnimStr].length;
	}

	public bool IsPlaying(string iAnimStr)
	{
		Animation aAnimation = RoleAnimation;
		if (aAnimation == null)
		{
			return false;
		}
		return aAnimation.IsPlaying(iAnimStr);
	}

	/// <summary>
	/// Layer of the clip (1 loops, 2 one-shot actions), 0 when the body has no such clip.
	/// </summary>
	public int GetAnimLayer(string iAnimStr)
	{
		Animation aAnimation = RoleAnimation;
		if (aAnimation == null || aAnimation[iAnimStr] == null)
		{
			return 0;
		}
		return aAnimation[iAnimStr].layer;
	}
	#endregion
}
