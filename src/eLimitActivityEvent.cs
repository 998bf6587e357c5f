/// <summary>
/// Names of the timed-event windows of TActivityGiftTime.mActivityEvent.
/// </summary>
public static class eLimitActivityEvent
{
	/// <summary>The midday window, which holds the new-player welfare event.</summary>
	public const eActivityEvent NoviceWelfare = eActivityEvent.First;
}
