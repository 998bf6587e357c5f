using UnityEngine;

/// <summary>
/// Receiver of the Korean local store's messages (object "AndroidBridge"). It lives for the whole
/// game so the store can always answer.
/// </summary>
public class MTstoreManager : MonoBehaviour
{
	public static MTstoreManager Self;

	void Awake()
	{
		Self = this;
		DontDestroyOnLoad(gameObject);
	}
}
