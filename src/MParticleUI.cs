using UnityEngine;

/// <summary>
/// The weather particle effects, one child per eWeatherParticle from WP_Leaf_Green on, named like
/// the value ("WP_Rain"). At most one effect plays at a time; WP_Null stops them all.
/// </summary>
public class MParticleUI : MonoBehaviour
{
	/// <summary>
	/// Effects by value minus one (WP_Null has none). Older bundles stop before the last ones.
	/// </summary>
	GameObject[] mParticleAy = new GameObject[0];
	public eWeatherParticle mNowParticle = eWeatherParticle.WP_Null;
	/// <summary>
	/// Debug buttons to pick the weather (debug builds switch them on).
	/// </summary>
	public bool mShowGUI = false;

	public void Init()
	{
		// Effects are taken in order until the first one the bundle lacks.
		System.Collections.Generic.List<GameObject> aList = new System.Collections.Generic.List<GameObject>();
		for (int i = (int)eWeatherParticle.WP_Null + 1; i < (int)eWeatherParticle.WP_Count; i++)
		{
			Transform aChild = transform.Find(((eWeatherParticle)i).ToString());
			if (aChild == null)
			{
				break;
			}
			aChild.gameObject.SetActive(false);
			aList.Add(aChild.gameObject);
		}
		mParticleAy = aList.ToArray();
		mNowParticle = eWeatherParticle.WP_Null;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Number of effects the bundle holds.
	/// </summary>
	public int GetArrayLength()
	{
		return mParticleAy.Length;
	}

	/// <summary>
	/// Plays the effect iKind and stops the one playing; WP_Null, or an effect the bundle lacks,
	/// only stops it.
	/// </summary>
	public void TextSetParticle(eWeatherParticle iKind)
	{
		for (int i = 0; i < mParticleAy.Length; i++)
		{
			mParticleAy[i].SetActive(false);
		}
		int aIdx = (int)iKind - 1;
		if (aIdx < 0 || aIdx >= mParticleAy.Length)
		{
			mNowParticle = eWeatherParticle.WP_Null;
			return;
		}
		mParticleAy[aIdx].SetActive(true);
		mNowParticle = iKind;
	}

	void OnGUI()
	{
		if (!mShowGUI)
		{
			return;
		}
		for (int i = 0; i <= mParticleAy.Length; i++)
		{
			eWeatherParticle aKind = (eWeatherParticle)i;
			if (GUI.Button(new Rect(10, 10 + i * 30, 160, 28), aKind.ToString()))
			{
				TextSetParticle(aKind);
			}
		}
	}
}
