/// <summary>
/// A callback with no argument (box buttons, load finished, errors).
/// </summary>
public delegate void TOnEvent();
