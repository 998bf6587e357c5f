// Stand-in for NGUI's UISlicedSprite (a sprite stretched by its nine slices), for running the game off-engine: keeps its values, draws nothing.
public class UISlicedSprite : UISprite
{
}
