using UnityEngine;

/// <summary>
/// Makes objects: copies of Resources prefabs (BuildPrefab) and of objects already in the scene
/// (BuildGameObject). A copy is a new top object named like what it was copied from; callers
/// parent and place it.
/// </summary>
public static class GBuild
{
	/// <summary>
	/// A copy of the Resources prefab at iPath (e.g. "Loading/Load"), looked up through the
	/// GResources folders, or null when there is none.
	/// </summary>
	public static GameObject BuildPrefab(string iPath)
	{
		GameObject aPrefab = GResources.Load(iPath, typeof(GameObject)) as GameObject;
		if (aPrefab == null)
		{
			Debug.Log("BuildPrefab Lost Prefab : " + iPath);
			return null;
		}
		GameObject aObj = Object.Instantiate(aPrefab) as GameObject;
		aObj.name = aPrefab.name;
		return aObj;
	}

	/// <summary>
	/// A copy of the Resources prefab at iPath named iName.
	/// </summary>
	public static GameObject BuildPrefab(string iPath, string iName)
	{
		GameObject aObj = BuildPrefab(iPath);
		if (aObj != null)
		{
			aObj.name = iName;
		}
		return aObj;
	}

	/// <summary>
	/// The component T of a copy of the Resources prefab at iPath named iName.
	/// </summary>
	public static T BuildPrefab<T>(string iPath, string iName) where T : Component
	{
		return BuildPrefab(iPath, iName).GetComponent<T>();
	}

	public static T GetBuildPrefab<T>(string iPath, string iName) where T : Component
	{
		return BuildPrefab<T>(iPath, iName);
	}

	/// <summary>
	/// A copy of iObj with all its children and components, named like iObj.
	/// </summary>
	public static GameObject BuildGameObject(GameObject iObj)
	{
		GameObject aObj = Object.Instantiate(iObj) as GameObject;
		aObj.name = iObj.name;
		return aObj;
	}
}
