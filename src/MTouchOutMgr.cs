using UnityEngine;

/// <summary>
/// Keeps the transparent touch plane that catches taps outside the screens. The plane is built
/// once from its prefab and waits hidden under this object.
/// </summary>
public class MTouchOutMgr : MonoBehaviour
{
	public GameObject mTouchPlane;

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	/// <summary>
	/// Builds the plane from the Resources prefab at iPath; a second call keeps the first plane.
	/// </summary>
	public void Init(string iPath)
	{
		if (mTouchPlane != null)
		{
			return;
		}

		mTouchPlane = GBuild.BuildPrefab(iPath);
		if (mTouchPlane == null)
		{
			return;
		}
		mTouchPlane.transform.parent = transform;
		mTouchPlane.SetActive(false);
	}
}
