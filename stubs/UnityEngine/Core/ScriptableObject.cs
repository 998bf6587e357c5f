// Stand-in for Unity's ScriptableObject (UnityEngine), for running the game off-engine.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}
