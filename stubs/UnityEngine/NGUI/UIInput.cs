// Stand-in for NGUI's UIInput (a text field typed into while it has the focus), for running the game off-engine: typed text
// arrives as OnInput (see UICamera); each character goes through the validator and the length limit.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// Decides what a typed character becomes given the text so far: the character to add, or '\0' to drop it.
	public delegate char Validator(string currentText, char nextChar);

	// The label that shows the text; when none is set, the first label below the field is used.
	public UILabel label;
	// The most characters the text may hold; 0 for no limit.
	public int maxChars = 0;
	public Validator validator;

	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set
		{
			mText = value ?? "";
			ShowText();
		}
	}

	// Whether the field has the focus. Giving it the focus takes it from the object that had it.
	public bool selected
	{
		get { return UICamera.selectedObject == gameObject; }
		set
		{
			if (value) UICamera.selectedObject = gameObject;
			else if (UICamera.selectedObject == gameObject) UICamera.selectedObject = null;
		}
	}

	void OnSelect(bool isSelected)
	{
		ShowText();
	}

	// Typed text while the field has the focus.
	void OnInput(string input)
	{
		if (enabled && selected && gameObject.activeInHierarchy) Append(input);
	}

	// Adds the characters one by one: each first goes through the validator (a '\0' from it drops the character), and
	// typing stops once the text holds maxChars characters.
	public void Append(string input)
	{
		if (string.IsNullOrEmpty(input)) return;
		foreach (char aTyped in input)
		{
			if (maxChars > 0 && mText.Length >= maxChars) break;
			char c = validator != null ? validator(mText, aTyped) : aTyped;
			if (c == '\0') continue;
			mText += c;
		}
		ShowText();
	}

	void ShowText()
	{
		if (label == null)
		{
			UILabel[] aBelow = gameObject.GetComponentsInChildren<UILabel>(true);
			if (aBelow.Length > 0) label = aBelow[0];
		}
		if (label != null) label.text = mText;
	}
}
