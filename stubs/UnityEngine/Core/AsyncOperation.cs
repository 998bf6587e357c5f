// Stand-in for Unity's AsyncOperation (UnityEngine), for running the game off-engine.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		internal bool mDone;

		internal AsyncOperation(bool iDone) { mDone = iDone; }

		public virtual bool isDone { get { return mDone; } }
		public virtual float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}
}
