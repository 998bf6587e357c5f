using UnityEngine;

/// <summary>
/// The sort keys and filters of the soldier list, read by the list when it sorts.
/// First and Second are sort keys (0 to 10: serial, type, group, attack, HP, heal, dominance,
/// three level keys, fight strength); Element and Kind are bit sets of the five element and five
/// kind filters (no bit means no filter); Special picks the number shown under special keys.
/// </summary>
public struct TSoldierSortMark
{
	public byte First;
	public byte Second;
	public byte Special;
	public byte Element;
	public byte Kind;
}

/// <summary>
/// Sort screen of the soldier list: toggles "Element_1".."Element_5" and "Kind_1".."Kind_5", key
/// buttons "First_1".."First_11" and "Second_1".."Second_11" (each with a "Check" mark), "OkBtn"
/// sorts the list, "ClearBtn" drops the filters.
/// </summary>
public class MSoldierSortUI : MBaseUI
{
	public TSoldierSortMark SortMark;

	const int cFilterCount = 5;
	const int cKeyCount = 11;

	public void Init()
	{
		SortMark.First = 0;
		SortMark.Second = (byte)eSoldierSortMode.SortBySerial;
		SortMark.Special = 0;
		SortMark.Element = 0;
		SortMark.Kind = 0;

		for (int i = 0; i < cFilterCount; i++)
		{
			SetButton("Element_" + (i + 1), "ElementEvent", i);
			SetButton("Kind_" + (i + 1), "KindEvent", i);
		}
		for (int i = 0; i < cKeyCount; i++)
		{
			SetButton("First_" + (i + 1), "FirstEvent", i);
			SetButton("Second_" + (i + 1), "SecondEvent", i);
		}
		SetButton("OkBtn", "OkEvent", 0);
		SetButton("ClearBtn", "ClearEvent", 0);
		this.GetComponent<TextMesh>("OkBtn/Word").text = TUITextManager.Self.GetUIText(10037);
		this.GetComponent<TextMesh>("ClearBtn/Word").text = TUITextManager.Self.GetUIText(10019);
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("OkBtn/Word"));
		TDynamicTextManager.Self.AddFont(this.GetComponent<TextMesh>("ClearBtn/Word"));
		UpdateMarks();
	}

	void SetButton(string iPath, string iFunctionName, int iIdx)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
		aBtn.AddComponent<MItem>().mIdx = iIdx;
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	public void ToSoldierSort()
	{
		gameObject.SetActive(true);
		UpdateMarks();
		Show();
	}

	void ElementEvent(GameObject iObj)
	{
		int aIdx = iObj.GetComponent<MItem>().mIdx;
		GMark.Is(ref SortMark.Element, aIdx, !GMark.Is(SortMark.Element, aIdx));
		UpdateMarks();
	}

	void KindEvent(GameObject iObj)
	{
		int aIdx = iObj.GetComponent<MItem>().mIdx;
		GMark.Is(ref SortMark.Kind, aIdx, !GMark.Is(SortMark.Kind, aIdx));
		UpdateMarks();
	}

	void FirstEvent(GameObject iObj)
	{
		SortMark.First = (byte)iObj.GetComponent<MItem>().mIdx;
		UpdateMarks();
	}

	void SecondEvent(GameObject iObj)
	{
		SortMark.Second = (byte)iObj.GetComponent<MItem>().mIdx;
		UpdateMarks();
	}

	void ClearEvent()
	{
		SortMark.Element = 0;
		SortMark.Kind = 0;
		UpdateMarks();
	}

	/// <summary>
	/// Sorts the list with the chosen keys and filters and closes.
	/// </summary>
	void OkEvent()
	{
		UnShow();
		if (TSoldierListManager.Self != null)
		{
			TSoldierListManager.Self.mUI.SoldierSort();
		}
	}

	void UpdateMarks()
	{
		for (int i = 0; i < cFilterCount; i++)
		{
			this.FindChild("Element_" + (i + 1) + "/Check").gameObject.SetActive(GMark.Is(SortMark.Element, i));
			this.FindChild("Kind_" + (i + 1) + "/Check").gameObject.SetActive(GMark.Is(SortMark.Kind, i));
		}
		for (int i = 0; i < cKeyCount; i++)
		{
			this.FindChild("First_" + (i + 1) + "/Check").gameObject.SetActive(SortMark.First == i);
			this.FindChild("Second_" + (i + 1) + "/Check").gameObject.SetActive(SortMark.Second == i);
		}
	}
}
