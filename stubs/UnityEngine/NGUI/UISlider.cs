// Stand-in for NGUI's UISlider (a bar showing a value from 0 to 1), for running the game off-engine: keeps the value,
// draws nothing.
using UnityEngine;

public class UISlider : MonoBehaviour
{
	public delegate void OnValueChange(float val);

	// Told the value when the slider starts and each time the value changes.
	public OnValueChange onValueChange;

	[SerializeField] float mValue = 1f;

	// The value, kept within 0 to 1.
	public float sliderValue
	{
		get { return mValue; }
		set { Set(value, false); }
	}

	void Start()
	{
		Set(mValue, true);
	}

	void Set(float iValue, bool iForce)
	{
		float aValue = Mathf.Clamp01(iValue);
		if (!iForce && aValue == mValue) return;
		mValue = aValue;
		if (onValueChange != null) onValueChange(mValue);
	}
}
