using UnityEngine;

/// <summary>
/// The debug frame counter: every half second it shows the frames per second of the last half
/// second on its TextMesh.
/// </summary>
public class FPS : MonoBehaviour
{
	const float cInterval = 0.5f;

	public float mFPS = 0f;

	float mTime = 0f;
	int mFrames = 0;
	TextMesh mText;

	void Start()
	{
		mText = GetComponent<TextMesh>();
	}

	void Update()
	{
		mFrames++;
		mTime += Time.unscaledDeltaTime;
		if (mTime < cInterval)
		{
			return;
		}
		mFPS = mFrames / mTime;
		mFrames = 0;
		mTime = 0f;
		if (mText != null)
		{
			mText.text = "FPS:" + mFPS.ToString("f1");
		}
	}
}
