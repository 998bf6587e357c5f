using UnityEngine;

/// <summary>
/// Asks whether to download the soldier pack. "DownloadBtn" answers yes, "CancelBtn" no; the
/// "NoRemindBtn" check box stops the question on later starts. Once answered, mDownload is set
/// and mDownloadOrNot holds the answer.
/// </summary>
public class MReminderUI : MonoBehaviour
{
	public bool mDownload = false;
	public bool mDownloadOrNot = false;

	private UICheckbox mNoRemindCheck;

	public void Init()
	{
		TextMesh aTitle = this.GetComponent<TextMesh>("Word_Title");
		TDynamicTextManager.Self.AddFont(aTitle);
		aTitle.text = TUITextManager.Self.GetUIText(260620);

		TextMesh aContent = this.GetComponent<TextMesh>("Word_Content");
		TDynamicTextManager.Self.AddFont(aContent);
		aContent.text = TUITextManager.Self.GetUIText(260621);

		UIButtonMessage aBtn = this.AddComponent<UIButtonMessage>("DownloadBtn");
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = "DownloadEvent";
		TextMesh aText = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aText);
		aText.text = TUITextManager.Self.GetUIText(260622);

		aBtn = this.AddComponent<UIButtonMessage>("CancelBtn");
		aBtn.trigger = UIButtonMessage.Trigger.OnClick;
		aBtn.target = gameObject;
		aBtn.functionName = "CancelEvent";
		aText = aBtn.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aText);
		aText.text = TUITextManager.Self.GetUIText(100002);

		mNoRemindCheck = this.AddComponent<UICheckbox>("NoRemindBtn");
		mNoRemindCheck.isChecked = GAssetDLoad.mCheckData.NoMoreRemind;
		aText = mNoRemindCheck.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(aText);
		aText.text = TUITextManager.Self.GetUIText(260623);

		mDownload = false;
		mDownloadOrNot = false;
		gameObject.SetActive(true);
	}

	public void Free()
	{
		Destroy(gameObject);
	}

	void DownloadEvent()
	{
		Answer(true);
	}

	void CancelEvent()
	{
		Answer(false);
	}

	/// <summary>
	/// The check box is read when the player answers; the reminder settings are saved by the
	/// start after this.
	/// </summary>
	void Answer(bool iDownload)
	{
		GAssetDLoad.mCheckData.NoMoreRemind = mNoRemindCheck.isChecked;
		mDownloadOrNot = iDownload;
		mDownload = true;
		gameObject.SetActive(false);
	}
}
