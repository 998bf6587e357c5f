// Stand-in for NGUI's UICheckbox (a box that a tap ticks or clears), for running the game off-engine.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	[SerializeField] bool mChecked = true;

	public bool isChecked
	{
		get { return mChecked; }
		set { mChecked = value; }
	}

	// A tap turns the tick over. Scripts added to the object after the checkbox see the new state when they get the same tap.
	void OnClick()
	{
		if (enabled) mChecked = !mChecked;
	}
}
