using UnityEngine;

/// <summary>
/// Download info panel of the asset update: the size done of the total (KB) and the files done
/// of the total. Children: "Word_Size" and "Word_Count" (TextMesh).
/// </summary>
public class MLoadInfoUI : MonoBehaviour
{
	private TextMesh mSizeText;
	private TextMesh mCountText;

	public void Init()
	{
		mSizeText = this.GetComponent<TextMesh>("Word_Size");
		TDynamicTextManager.Self.AddFont(mSizeText);
		mCountText = this.GetComponent<TextMesh>("Word_Count");
		TDynamicTextManager.Self.AddFont(mCountText);

		Show(string.Empty, string.Empty);
		gameObject.SetActive(false);
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows iSize ("done/total" KB) and iCount ("done/total" files).
	/// </summary>
	public void Show(string iSize, string iCount)
	{
		mSizeText.text = iSize;
		mCountText.text = iCount;
	}
}
