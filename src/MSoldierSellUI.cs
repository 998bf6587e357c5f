using UnityEngine;

/// <summary>
/// Panel under the soldier list while several soldiers are picked (selling, power-mix materials,
/// team members, soul mix). The list fills its labels and wires "ClearBtn" and "OkBtn"; the panel
/// itself only slides in and out.
/// </summary>
public class MSoldierSellUI : MBaseUI
{
	static readonly string[] sNormalPartAy = new string[]
	{
		"ClearBtn", "OkBtn",
		"Word_Coins", "Word_Coins_Num",
		"Word_Own", "Word_Own_Num",
		"Word_Select", "Word_Select_Num"
	};

	/// <summary>
	/// Puts the panel back to its plain layout: both buttons and the three label pairs shown, the
	/// extra "Frame" hidden.
	/// </summary>
	public void NormalMode()
	{
		for (int i = 0; i < sNormalPartAy.Length; i++)
		{
			this.FindChild(sNormalPartAy[i]).gameObject.SetActive(true);
		}
		this.FindChild("Frame").gameObject.SetActive(false);
	}
}
