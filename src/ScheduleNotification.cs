/// <summary>
/// One local notification the game scheduled when it went to the background, kept in
/// ScheduleNotification.xml so it can be cancelled on return. Slot 0 is the full-energy one.
/// </summary>
public struct ScheduleNotification
{
	/// <summary>
	/// Id the notification system gave it (0 when none was scheduled).
	/// </summary>
	public int NotificationID;

	/// <summary>
	/// Energy was already full, so no full-energy notification was scheduled.
	/// </summary>
	public bool FullEnergy;
}
