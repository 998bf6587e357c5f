// Stand-in for NGUI's UICamera (the camera script that turns touches into UI messages), for running the game off-engine:
// touches are not read here. Whoever plays the player delivers them as NGUI does, with Notify: a tap is
// OnPress(true), OnPress(false), OnClick on the touched object; pressing an object also selects it (selectedObject),
// which sends it OnSelect(true) and the one selected before OnSelect(false); typed text goes to the selected object as
// OnInput.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class UICamera : MonoBehaviour
{
	// Set by the game while a puzzle tile is held, when fixed updates run at the faster drag step.
	public static bool mIsFixedTimeImmediate = false;

	static GameObject sSelected;

	// The object that has the focus (the one typed text goes to); null when none.
	public static GameObject selectedObject
	{
		get { return sSelected != null ? sSelected : null; }
		set
		{
			GameObject aOld = sSelected != null ? sSelected : null;
			if (aOld == value) return;
			sSelected = value;
			if (aOld != null) Notify(aOld, "OnSelect", false);
			if (value != null && sSelected == value) Notify(value, "OnSelect", true);
		}
	}

	// Sends the message funcName (with obj as its argument) to every script on go, if go is alive and active. No
	// receiver is fine.
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go == null || !go.activeInHierarchy) return;
		go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}
}
