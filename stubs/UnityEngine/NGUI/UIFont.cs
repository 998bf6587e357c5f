// Stand-in for NGUI's UIFont (the bitmap font labels print with), for running the game off-engine: the game only hands it
// from one label to another.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}
