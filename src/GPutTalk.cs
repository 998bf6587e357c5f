/// <summary>
/// Local push notices ("put talk") shown by the phone after a delay.
/// </summary>
public static class GPutTalk
{
	/// <summary>
	/// Shows iTitle / iText as a notification after iSecond seconds; gives its id.
	/// </summary>
	public static int Add(int iSecond, string iTitle, string iText)
	{
		return EtceteraAndroid.scheduleNotification(iSecond, iTitle, iText, iTitle, string.Empty);
	}
}
