/// <summary>
/// One facial expression change (a row of TFaceTimeData): show face FaceID1 for Time1
/// milliseconds, then face FaceID2 for Time2 milliseconds. A face id of 0 means none.
/// </summary>
public struct TFaceTime
{
	public ushort ID;
	public ushort FaceID1;
	public ushort Time1;
	public ushort FaceID2;
	public ushort Time2;
}
