// Stand-in for NGUI's UIEventListener (hands the UI messages an object gets to delegates), for running the game off-engine.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void ObjectDelegate(GameObject go, GameObject draggedObject);

	// Called with the object when it is tapped.
	public VoidDelegate onClick;
	// Called with the object and true when a touch presses it, false when the touch lets go.
	public BoolDelegate onPress;
	// Called with the object and the object that was dragged and let go on it.
	public ObjectDelegate onDrop;

	void OnClick()
	{
		if (onClick != null) onClick(gameObject);
	}

	void OnPress(bool isPressed)
	{
		if (onPress != null) onPress(gameObject, isPressed);
	}

	void OnDrop(GameObject go)
	{
		if (onDrop != null) onDrop(gameObject, go);
	}
}
