using UnityEngine;
using System.Collections;

/// <summary>
/// The picture of the soldier card being dragged, following the finger over the cards. Set shows
/// the soldier picked up, Clear hides it.
/// </summary>
public class PuzzleNpcCursor : MonoBehaviour
{
	static PuzzleNpcCursor sSelf = null;
	static int sNowID = 0;

	void Awake()
	{
		sSelf = this;
		sNowID = 0;
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (sSelf == this)
		{
			sSelf = null;
		}
	}

	void Update()
	{
		// Follows the touch (or mouse) through the battle's 2D camera.
		if (Puzzle.Self == null || Puzzle.Self.m2DCamera == null)
		{
			return;
		}
		Vector3 aScreen = Input.mousePosition;
		Vector3 aWorld = Puzzle.Self.m2DCamera.ScreenToWorldPoint(new Vector3(aScreen.x, aScreen.y, 0f));
		transform.position = new Vector3(aWorld.x, aWorld.y, transform.position.z);
	}

	/// <summary>
	/// Hides the cursor.
	/// </summary>
	public static void Clear()
	{
		sNowID = 0;
		if (sSelf != null)
		{
			sSelf.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Shows the picture of soldier iNpcID under the finger.
	/// </summary>
	public static IEnumerator Set(int iNpcID)
	{
		if (sSelf == null)
		{
			yield break;
		}
		sSelf.gameObject.SetActive(true);
		if (sNowID == iNpcID)
		{
			yield break;
		}
		sNowID = iNpcID;
		yield return MGameSys.DoStartCoroutine(TSoldierPicManager.Self.SetMonterPic(sSelf.gameObject, iNpcID, true, false));
	}
}
