using UnityEngine;

/// <summary>
/// The connecting overlay: a full-screen blocker with a turning spinner and a "connecting" text.
/// Children: "Turn" (the spinner) and "Word" (TextMesh).
/// </summary>
public class MConnectUI : MonoBehaviour
{
	private GameObject mTurnObj;
	private TextMesh mWord;

	private bool mIsOpen;
	/// <summary>
	/// Time the overlay has been open, and when its spinner and text appear.
	/// </summary>
	private float mOpenTime;
	private float mShowTime;

	public void Init()
	{
		// Covers the whole screen, so taps meant for the screens behind are caught.
		gameObject.AddComponent<BoxCollider>().size = new Vector3(30000f, 30000f, 1f);

		mTurnObj = this.FindChild("Turn").gameObject;
		mWord = this.GetComponent<TextMesh>("Word");
		TDynamicTextManager.Self.AddFont(mWord);
		mWord.text = TUITextManager.Self.GetUIText(260610);

		mIsOpen = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Opening again while open keeps the earlier of the two show times.
	/// </summary>
	public void Open(float iShowDelay)
	{
		if (iShowDelay < 0f)
		{
			iShowDelay = 0f;
		}

		if (mIsOpen)
		{
			mShowTime = Mathf.Min(mShowTime, mOpenTime + iShowDelay);
		}
		else
		{
			mIsOpen = true;
			mOpenTime = 0f;
			mShowTime = iShowDelay;
			gameObject.SetActive(true);
		}
		SetVisualVisible(mOpenTime >= mShowTime);
	}

	public void Close()
	{
		mIsOpen = false;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The connection to the server could not be made: the overlay goes and the player is told.
	/// </summary>
	public void LinkFail()
	{
		Close();
		if (MInfoBox.Self != null)
		{
			MInfoBox.Self.ShowMessage(TUITextManager.Self.GetUIText(200063), string.Empty, null);
		}
	}

	/// <summary>
	/// The account is already in the game: the overlay goes so another server or account can be
	/// chosen.
	/// </summary>
	public void HavePlayerFail()
	{
		Close();
	}

	void Update()
	{
		if (!mIsOpen)
		{
			return;
		}

		mOpenTime += Time.deltaTime;
		if (mOpenTime >= mShowTime)
		{
			SetVisualVisible(true);
			mTurnObj.transform.Rotate(0f, 0f, -360f * Time.deltaTime);
		}
	}

	void SetVisualVisible(bool iVisible)
	{
		mTurnObj.SetActive(iVisible);
		mWord.gameObject.SetActive(iVisible);
	}
}
