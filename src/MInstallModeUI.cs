using UnityEngine;

/// <summary>
/// Install size choice of the first start: "BigBtn" takes the big package and "SmallBtn" the
/// small one. The buttons call MGameSys's BigPakage and SmallPakage, which also hide this panel.
/// </summary>
public class MInstallModeUI : MonoBehaviour
{
	private UIButtonMessage mBigBtn;
	private UIButtonMessage mSmallBtn;

	public void Init()
	{
		mBigBtn = this.AddComponent<UIButtonMessage>("BigBtn");
		mBigBtn.trigger = UIButtonMessage.Trigger.OnClick;
		mBigBtn.target = MGameSys.Self.gameObject;
		mBigBtn.functionName = "BigPakage";
		TextMesh aText = mBigBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aText);
		aText.text = TUITextManager.Self.GetUIText(260630);

		mSmallBtn = this.AddComponent<UIButtonMessage>("SmallBtn");
		mSmallBtn.trigger = UIButtonMessage.Trigger.OnClick;
		mSmallBtn.target = MGameSys.Self.gameObject;
		mSmallBtn.functionName = "SmallPakage";
		aText = mSmallBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aText);
		aText.text = TUITextManager.Self.GetUIText(260631);

		TextMesh aTitle = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(aTitle);
		aTitle.text = TUITextManager.Self.GetUIText(260632);

		gameObject.SetActive(false);
	}

	public void Free()
	{
		Destroy(gameObject);
	}
}
