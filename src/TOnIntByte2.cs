/// <summary>
/// A callback with an error number and the two kinds of the message it belongs to.
/// </summary>
public delegate void TOnIntByte2(int iError, byte iKind1, byte iKind2);
