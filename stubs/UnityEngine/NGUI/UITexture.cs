// Stand-in for NGUI's UITexture (a widget showing a whole texture), for running the game off-engine: keeps its values, draws nothing.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
