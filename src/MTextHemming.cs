using UnityEngine;

/// <summary>
/// Outlined text (a name over a head): the object's TextMesh shows Text in Color, and four black
/// copies of it, one unit off to each side and a little behind, draw the outline.
/// </summary>
public class MTextHemming : MonoBehaviour
{
	const float cOffset = 1f;
	const float cBehind = 0.1f;
	const string cHemColor = "#000000";

	TextMesh mMain;
	TextMesh[] mHemAy;
	string mText = string.Empty;
	string mColor = "#ffffff";

	/// <summary>
	/// Makes the outline copies under the text.
	/// </summary>
	public void Init()
	{
		mMain = GetComponent<TextMesh>();
		// The text already on the object (a name set before the outline is made) is kept.
		mText = mMain.text == null ? string.Empty : mMain.text;
		Vector3[] aOffsetAy = new Vector3[]
		{
			new Vector3(cOffset, 0f, cBehind),
			new Vector3(-cOffset, 0f, cBehind),
			new Vector3(0f, cOffset, cBehind),
			new Vector3(0f, -cOffset, cBehind),
		};
		mHemAy = new TextMesh[aOffsetAy.Length];
		for (int i = 0; i < aOffsetAy.Length; i++)
		{
			GameObject aObj = new GameObject("Hemming_" + i);
			aObj.transform.parent = transform;
			aObj.transform.localPosition = aOffsetAy[i];
			aObj.transform.localRotation = Quaternion.identity;
			aObj.transform.localScale = Vector3.one;
			TextMesh aHem = aObj.AddComponent<TextMesh>();
			aHem.font = mMain.font;
			aHem.fontSize = mMain.fontSize;
			aHem.fontStyle = mMain.fontStyle;
			aHem.characterSize = mMain.characterSize;
			aHem.anchor = mMain.anchor;
			aHem.alignment = mMain.alignment;
			mHemAy[i] = aHem;
		}
		Refresh();
	}

	/// <summary>
	/// Colour of the text, as "#rrggbb".
	/// </summary>
	public string Color
	{
		get { return mColor; }
		set
		{
			mColor = value;
			Refresh();
		}
	}

	public string Text
	{
		get { return mText; }
		set
		{
			mText = value == null ? string.Empty : value;
			Refresh();
		}
	}

	void Refresh()
	{
		if (mMain == null)
		{
			return;
		}
		mMain.text = mText.ToHtmlColor(mColor);
		for (int i = 0; i < mHemAy.Length; i++)
		{
			mHemAy[i].text = mText.ToHtmlColor(cHemColor);
		}
	}
}
