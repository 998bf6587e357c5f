/*
 * Loads CBundle.GroupSystemFrame into one static instance and builds "GroupSystemFrame" with an
 * MGuildResourceDescriptionUI. It is parented active under Anchor2D at a fixed depth, with a box
 * collider on its root. TGuildMainManager starts Init and calls Free.
 */
using System.Collections;
using UnityEngine;

public class TGuildResourceDescriptionManager
{
	public static TGuildResourceDescriptionManager Self;
	public MGuildResourceDescriptionUI mUI;
	
	public static IEnumerator Init()
	{
		if(Self != null)
		{
			yield break;
		}

		Self = new TGuildResourceDescriptionManager();

		yield return MGameSys.Self.StartCoroutine(GAssetDLoad.LoadAsset( CBundle.GroupSystemFrame, Self.FinishData ));
	}

	/// <summary>
	/// A plain instance method, not a coroutine; it acts on the static Self and then clears it.
	/// </summary>
	public void Free()
	{
		GAltasManger.FreeAltasBundle(Self.mUI.gameObject);
		GAssetDLoad.FreeBundle( CBundle.GroupSystemFrame );
		Self.mUI.Free();

		Self = null;
	}

	IEnumerator FinishData(Object[] iBundle)
	{
		GameObject aObj = iBundle.Build("GroupSystemFrame", "GroupSystemFrame");
		mUI = aObj.AddComponent<MGuildResourceDescriptionUI>();
		aObj.transform.Translate(1000f, 0, 0);

		yield return MGameSys.Self.StartCoroutine(GAltasManger.PlugBackAlta(aObj));
		aObj.transform.Translate(-1000f, 0, 0);
		MGameSys.Self.Anchor2D.AddChild(aObj);
		Vector3 aPos = aObj.transform.localPosition;
		// Keeps the parented x and y and forces z to -430.
		aObj.transform.localPosition = new Vector3(aPos.x,aPos.y,-430f);

		BoxCollider aBox = aObj.AddComponent<BoxCollider>();
		// A 660 by 1000 by 1 box, centred 60 units forward in z, on the root object.
		aBox.size = new Vector3(660f, 1000f, 1f);
		aBox.center = new Vector3(0f, 0f, 60f);

		mUI.LocalScale(Vector3.one);
		mUI.Init();
	}

}
