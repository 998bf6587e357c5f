// Stand-in for Unity's AudioClip (UnityEngine), for running the game off-engine: no sound, only its length
// (a placeholder clip lasts 0 s).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		internal float mLength;

		internal AudioClip(string iName, float iLength)
		{
			name = iName;
			mLength = iLength;
		}

		public float length { get { return mLength; } }
	}
}
