using UnityEngine;

/// <summary>
/// Terms page of the Korean sign-up, after the identity notice (MIDPageUI). Agreeing closes it and
/// goes on to setting the account's password (MIDBindUI.SelfBindEventForKR); cancelling goes back
/// to the identity notice.
/// </summary>
public class MAgreePageUI : MonoBehaviour
{
	void Awake()
	{
		SetButton("OkBtn", "AgreeEvent");
		SetButton("CancelBtn", "CancelEvent");
	}

	void SetButton(string iPath, string iFunctionName)
	{
		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>(iPath);
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = iFunctionName;
	}

	void AgreeEvent()
	{
		gameObject.SetActive(false);
		TIDBindMgr.Self.mUI.SelfBindEventForKR();
	}

	void CancelEvent()
	{
		gameObject.SetActive(false);
		TIDBindMgr.Self.mIDPage.gameObject.SetActive(true);
	}
}
