/// <summary>
/// A callback with a kind and two numbers (a download kind, its file count and its size in KB).
/// </summary>
public delegate void TOnByteFloat2(byte iKind, float iValue1, float iValue2);
