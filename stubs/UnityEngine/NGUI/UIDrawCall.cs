// Stand-in for NGUI's UIDrawCall (one batch of drawn widgets), for running the game off-engine: nothing is drawn, so only
// its clipping kinds remain, which panels are set to.
using UnityEngine;

public class UIDrawCall : MonoBehaviour
{
	// How a panel cuts off what lies outside its clip range.
	public enum Clipping
	{
		None,
		HardClip,
		AlphaClip,
		SoftClip,
	}
}
