// Stand-in for NGUI's UISprite (a widget showing one sprite of an atlas), for running the game off-engine: keeps its values, draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	[SerializeField] UIAtlas mAtlas;
	[SerializeField] string mSpriteName = "";

	public UIAtlas atlas
	{
		get { return mAtlas; }
		set { mAtlas = value; }
	}

	// The name of the atlas sprite shown.
	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value ?? ""; }
	}
}
