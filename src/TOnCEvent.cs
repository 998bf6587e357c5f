using System.Collections;

/// <summary>
/// A callback that runs as a coroutine; the caller waits for it to end.
/// </summary>
public delegate IEnumerator TOnCEvent();
