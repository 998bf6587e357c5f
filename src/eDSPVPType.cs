/// <summary>
/// Kind byte of a cross-server PVP request (13-5).
/// </summary>
public enum eDSPVPType : byte
{
	RivalFight = 4, // byte history record: watch it again
	RivalIndexFight = 6, // byte rival 1-5: challenge
	Close = 7, // the screen closes
}
