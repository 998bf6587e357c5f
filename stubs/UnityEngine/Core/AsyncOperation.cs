// Stand-in for Unity's AsyncOperation (UnityEngine), for running the game off-engine.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool mDone;

		internal AsyncOperation(bool iDone) { mDone = iDone; }

		public bool isDone { get { return mDone; } }
	}
}
