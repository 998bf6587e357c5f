// Stand-in for NGUI's UIButtonMessage (a button that calls a method by name when it is used), for running the game off-engine.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	// Which use of the button sends the message.
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	// The object whose scripts get the message; the button's own object when null.
	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	// Calls functionName on the target's scripts, passing the button's object; a target without such a method is fine.
	void Send()
	{
		if (string.IsNullOrEmpty(functionName)) return;
		GameObject aReceiver = target != null ? target : gameObject;
		aReceiver.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
