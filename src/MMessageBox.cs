using UnityEngine;

/// <summary>
/// Holder of the pointer help texts; it lives for the whole game.
/// </summary>
public class MMessageBox : MonoBehaviour
{
	void Awake()
	{
		name = GetType().Name;
		DontDestroyOnLoad(this);
	}
}
