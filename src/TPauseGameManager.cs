/*
 * Builds the pause panel from the PauseGame prefab and holds it as a singleton. Init first creates
 * Self through BuildMgr, then runs BuildUI on it. Free detaches and destroys the panel and clears
 * Self.
 */
using UnityEngine;

public class TPauseGameManager
{
	public static TPauseGameManager Self;

	public MPauseGameUI mUI;

	public TPauseGameManager()
	{
	}

	public static System.Collections.IEnumerator Init()
	{
		yield return true;
		// BuildMgr must finish first, because BuildUI is called on Self.
		yield return MGameSys.Self.StartCoroutine(BuildMgr());
		yield return MGameSys.Self.StartCoroutine(TPauseGameManager.Self.BuildUI());
		yield break;
	}

	private static System.Collections.IEnumerator BuildMgr()
	{
		yield return true;
		if (TPauseGameManager.Self != null)
		{
			yield break;
		}
		TPauseGameManager.Self = new TPauseGameManager();
		yield break;
	}

	public static System.Collections.IEnumerator Free()
	{
		if (TPauseGameManager.Self == null)
		{
			yield break;
		}
		yield return true;
		Extension.RemoveParent(TPauseGameManager.Self.mUI);
		TPauseGameManager.Self.mUI.Free();
		TPauseGameManager.Self = null;
		yield break;
	}

	private System.Collections.IEnumerator BuildUI()
	{
		yield return true;

		GameObject aMainObj = GBuild.BuildPrefab("PauseGame/PauseGame");
		aMainObj.name = "PauseGame";
		this.mUI = aMainObj.AddComponent<MPauseGameUI>();
		this.mUI.gameObject.transform.Translate(1000f, 0f, 0f);
		this.mUI.gameObject.SetActive(false);
		this.mUI.gameObject.transform.Translate(-1000f, 0f, 0f);
		MGameSys.Self.Anchor2D.AddChild(this.mUI.gameObject);
		this.mUI.LocalScale(Vector3.one);
		// Shown and hidden positions are both the local position after attaching under Anchor2D.
		this.mUI.mOrinPos = this.mUI.gameObject.transform.localPosition;
		this.mUI.HidePos = this.mUI.gameObject.transform.localPosition;
		// Init runs last, after the panel is parented and scaled.
		this.mUI.Init();
	}
}
