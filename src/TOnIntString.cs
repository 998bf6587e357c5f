/// <summary>
/// A callback with an error number and its text.
/// </summary>
public delegate void TOnIntString(int iNo, string iStr);
