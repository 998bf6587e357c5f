// Stand-in for NGUI's UIButtonOffset (nudges a button while it is pressed), for running the game off-engine: nothing is
// drawn, so the nudge is left out; the game only switches it off or removes it.
using UnityEngine;

public class UIButtonOffset : MonoBehaviour
{
}
