/// <summary>
/// What an MInfoBox shows: its kind, the texts of the title, the content and the buttons, the
/// callbacks of the buttons, and how it looks (title shown, black frame with white text, text
/// centred).
/// </summary>
public struct TInfoBoxData
{
	public eBoxType BoxType;
	public string OkText;
	public string CancelText;
	public string TitleText;
	public string ContentText;
	public TOnEvent OkEvent;
	public TOnEvent CancelEvent;
	public bool IsTitle;
	public bool IsBlack;
	public bool IsTextMiddle;
	public string MiddleText;
	public TOnEvent MiddleEvent;

	public TInfoBoxData(eBoxType iBoxType, string iOkText, string iCancelText, string iTitleText, string iContentText,
		TOnEvent iOkEvent = null, TOnEvent iCancelEvent = null, bool iIsTitle = true, bool iIsBlack = true,
		bool iIsTextMiddle = true, string iMiddleText = "", TOnEvent iMiddleEvent = null)
	{
		BoxType = iBoxType;
		OkText = iOkText;
		CancelText = iCancelText;
		TitleText = iTitleText;
		ContentText = iContentText;
		OkEvent = iOkEvent;
		CancelEvent = iCancelEvent;
		IsTitle = iIsTitle;
		IsBlack = iIsBlack;
		IsTextMiddle = iIsTextMiddle;
		MiddleText = iMiddleText;
		MiddleEvent = iMiddleEvent;
	}
}
