// Stand-in for NGUI's UIButtonScale (grows a button while it is pressed), for running the game off-engine: nothing is
// drawn, so the growing is left out; the game only switches it off.
using UnityEngine;

public class UIButtonScale : MonoBehaviour
{
}
