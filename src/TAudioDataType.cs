using UnityEngine;

/// <summary>
/// A sound clip known to MMusic by name.
/// </summary>
public struct TAudioDataType
{
	public string Name;
	public AudioClip Audio;
}
