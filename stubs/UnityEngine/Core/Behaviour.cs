// Stand-in for Unity's Behaviour (UnityEngine), for running the game off-engine.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				Engine.OnEnabledChanged(this);
			}
		}
	}
}
