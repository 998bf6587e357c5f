/// <summary>
/// Sub kinds of eServerMain.Status.
/// </summary>
public enum eMsg_Status : byte
{
	UpdatePowerValue = 1,
	UpdateStatus = 2,
}
