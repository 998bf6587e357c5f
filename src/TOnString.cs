/// <summary>
/// A callback with a text (a file name, a button text).
/// </summary>
public delegate void TOnString(string iStr);
