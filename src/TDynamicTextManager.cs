using System.Collections;
using UnityEngine;

/// <summary>
/// Dynamic font of the 3D texts. Init takes the font and its material from the text template
/// prefab "TextMesh/Text"; AddFont puts them on a TextMesh so any text set on it can be drawn.
/// </summary>
public class TDynamicTextManager
{
	public static TDynamicTextManager Self;

	private Font mFont;
	private Material mFontMaterial;

	/// <summary>
	/// Runs at boot and again on the way to login; the second call keeps the loaded font.
	/// </summary>
	public static IEnumerator Init()
	{
		yield return true;
		if (Self != null)
		{
			yield break;
		}

		Self = new TDynamicTextManager();

		GameObject aTemplate = Resources.Load("TextMesh/Text", typeof(GameObject)) as GameObject;
		if (aTemplate != null)
		{
			TextMesh aText = aTemplate.GetComponent<TextMesh>();
			if (aText != null)
			{
				Self.mFont = aText.font;
				MeshRenderer aRenderer = aTemplate.GetComponent<MeshRenderer>();
				if (aRenderer != null)
				{
					Self.mFontMaterial = aRenderer.sharedMaterial;
				}
			}
		}
		if (Self.mFontMaterial == null && Self.mFont != null)
		{
			Self.mFontMaterial = Self.mFont.material;
		}
	}

	/// <summary>
	/// Gives iText the dynamic font. Texts built from the template already have it.
	/// </summary>
	public void AddFont(TextMesh iText)
	{
		if (iText == null || mFont == null)
		{
			return;
		}

		iText.font = mFont;
		MeshRenderer aRenderer = iText.GetComponent<MeshRenderer>();
		if (aRenderer != null && mFontMaterial != null)
		{
			aRenderer.sharedMaterial = mFontMaterial;
		}
	}
}
