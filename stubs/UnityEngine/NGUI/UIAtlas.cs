// Stand-in for NGUI's UIAtlas (the sprite sheet sprites draw from), for running the game off-engine: the game only hands it
// from one sprite to another, so it holds nothing but its name.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
}
