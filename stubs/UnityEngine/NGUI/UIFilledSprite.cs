// Stand-in for NGUI's UIFilledSprite (a sprite drawn only partly, as a bar filling up), for running the game off-engine: keeps its values, draws nothing.
using UnityEngine;

public class UIFilledSprite : UISprite
{
	[SerializeField] float mFillAmount = 1f;

	// How much of the sprite shows, from 0 (none) to 1 (all).
	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}
}
