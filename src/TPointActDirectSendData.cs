/// <summary>
/// A row of the points reward table (SangoGemPointActDirectSend): a reward sent by itself once the
/// event points reach PointNeed. Only rows with IsOpen 1 are shown; IsSecretSoldier 1 hides the
/// soldier behind a placeholder picture.
/// </summary>
public struct TPointActDirectSendData
{
	public byte IsOpen;
	public int NameID;
	public int PointNeed;
	public int DateID;
	public int Kind;
	public int[] ValueAy;
	public byte IsSecretSoldier;
}
