using UnityEngine;

/// <summary>
/// First consent page of the Korean sign-up (the identity notice), opened by the bind screen's own
/// ID button. Its OK button goes on to the terms page (MAgreePageUI); its cancel button closes it.
/// </summary>
public class MIDPageUI : MonoBehaviour
{
	void Awake()
	{
		SetButton("OkBtn", "OkEvent");
		SetButton("CancelBtn", "CancelEvent");
	}

	void SetButton(string iPath, string iFunctionName)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
	}

	void OkEvent()
	{
		gameObject.SetActive(false);
		TIDBindMgr.Self.mAgreePage.gameObject.SetActive(true);
	}

	void CancelEvent()
	{
		gameObject.SetActive(false);
	}
}
