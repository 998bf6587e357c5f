using UnityEngine;

/// <summary>
/// The colour filters of the 3D camera, one child per tone named "Color_{value}". At most one is
/// shown; CC_Null shows none.
/// </summary>
public class MCameraColorUI : MonoBehaviour
{
	public eCameraColor mNowColor = eCameraColor.CC_Null;
	/// <summary>
	/// Debug buttons to pick the tone (debug builds switch them on).
	/// </summary>
	public bool mShowGUI = false;

	public void Init()
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		mNowColor = eCameraColor.CC_Null;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows the filter of iColor and hides the others; an unknown tone shows none.
	/// </summary>
	public void TextSetCameraColor(eCameraColor iColor)
	{
		mNowColor = eCameraColor.CC_Null;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform aChild = transform.GetChild(i);
			bool aShow = iColor != eCameraColor.CC_Null && aChild.name == "Color_" + ((int)iColor).ToString();
			aChild.gameObject.SetActive(aShow);
			if (aShow)
			{
				mNowColor = iColor;
			}
		}
	}

	void OnGUI()
	{
		if (!mShowGUI)
		{
			return;
		}
		for (int i = 0; i < transform.childCount; i++)
		{
			string aName = transform.GetChild(i).name;
			if (GUI.Button(new Rect(180, 10 + i * 30, 160, 28), aName))
			{
				int aValue;
				if (aName.StartsWith("Color_") && int.TryParse(aName.Substring(6), out aValue))
				{
					TextSetCameraColor((eCameraColor)aValue);
				}
			}
		}
		if (GUI.Button(new Rect(180, 10 + transform.childCount * 30, 160, 28), eCameraColor.CC_Null.ToString()))
		{
			TextSetCameraColor(eCameraColor.CC_Null);
		}
	}
}
