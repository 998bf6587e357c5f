/*
 * Shows a boss model through a SangoAvatar placed under the puzzle UI's BgPlane. The object is
 * active only while an animation plays or while it is being cleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PuzzleBossAnim : MonoBehaviour
{
	private SangoAvatar mAvatar;

	public PuzzleBossAnim()
	{
	}

	protected virtual void Awake()
	{
		base.gameObject.name = base.GetType().ToString();
		this.mAvatar = base.gameObject.AddComponent<SangoAvatar>();
		base.transform.parent = Puzzle.Self.mUI.FindChild("BgPlane");
		base.transform.localPosition = Vector3.one;
		base.transform.localScale = Vector3.one;
	}

	public IEnumerator SetNPCID(TSaveItem aItem)
	{
		yield return base.StartCoroutine(this.mAvatar.SetNPCID((int)aItem.ID));
		// Places the loaded model low and forward, turns it 180 degrees, scales it by 500 and then
		// hides it.
		this.mAvatar.oRole.transform.localPosition = new Vector3(0f, -450f, -400f);
		this.mAvatar.oRole.transform.localEulerAngles = new Vector3(0f, -180f, 0f);
		this.mAvatar.oRole.transform.localScale = new Vector3(500f, 500f, 500f);
		base.gameObject.SetActive(false);
		yield break;
	}

	public IEnumerator PlayAnim(eSangoAnim iAnim)
	{
		base.gameObject.SetActive(true);
		yield return base.StartCoroutine(this.mAvatar.PlayAnim(iAnim));
		base.gameObject.SetActive(false);
		yield break;
	}

	public void Clear()
	{
		base.gameObject.SetActive(true);
		this.mAvatar.Clear();
		base.gameObject.SetActive(false);
	}
}
