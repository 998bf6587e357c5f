/// <summary>
/// A callback with the object the caller handed in.
/// </summary>
public delegate void TOnObject(object iData);
