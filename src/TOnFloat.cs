/// <summary>
/// A callback with a number (a size in KB).
/// </summary>
public delegate void TOnFloat(float iValue);
