/// <summary>
/// Sub kinds of eServerMain.phone.
/// </summary>
public enum eMsg_phone : byte
{
	PhoneShake = 11,
}
