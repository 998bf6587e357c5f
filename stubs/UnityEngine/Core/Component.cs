// Stand-in for Unity's Component (UnityEngine), for running the game off-engine.
using System;

namespace UnityEngine
{
	/// <summary>
	/// Forwards a component's name, tag, component lookups and messages to the game object it is
	/// on; with no object the name falls back to the component's own, transform gives null, and the
	/// other forwards throw.
	/// </summary>
	public class Component : Object
	{
		internal GameObject mGameObject;
		// life cycle: Awake has run / Start has run
		internal bool mLifeAwoken;
		internal bool mLifeStarted;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject == null ? null : mGameObject.mTransform; } }

		public override string name
		{
			get { return mGameObject == null ? base.name : mGameObject.name; }
			set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return mGameObject.tag; }
			set { mGameObject.tag = value; }
		}

		public bool CompareTag(string iTag) { return mGameObject.CompareTag(iTag); }

		public Animation animation { get { return mGameObject.animation; } }
		public Collider collider { get { return mGameObject.collider; } }
		public Renderer renderer { get { return mGameObject.renderer; } }
		public ParticleEmitter particleEmitter { get { return mGameObject.particleEmitter; } }

		public Component GetComponent(Type iType) { return mGameObject.GetComponent(iType); }
		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponentInChildren(Type iType) { return mGameObject.GetComponentInChildren(iType); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public Component[] GetComponents(Type iType) { return mGameObject.GetComponents(iType); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool iIncludeInactive) { return mGameObject.GetComponentsInChildren<T>(iIncludeInactive); }

		public void SendMessage(string iMethodName) { mGameObject.SendMessage(iMethodName); }
		public void SendMessage(string iMethodName, object iValue) { mGameObject.SendMessage(iMethodName, iValue); }
		public void SendMessage(string iMethodName, SendMessageOptions iOptions) { mGameObject.SendMessage(iMethodName, iOptions); }
		public void SendMessage(string iMethodName, object iValue, SendMessageOptions iOptions) { mGameObject.SendMessage(iMethodName, iValue, iOptions); }
		public void BroadcastMessage(string iMethodName) { mGameObject.BroadcastMessage(iMethodName); }
		public void BroadcastMessage(string iMethodName, object iParameter) { mGameObject.BroadcastMessage(iMethodName, iParameter); }
		public void BroadcastMessage(string iMethodName, SendMessageOptions iOptions) { mGameObject.BroadcastMessage(iMethodName, iOptions); }
		public void BroadcastMessage(string iMethodName, object iParameter, SendMessageOptions iOptions) { mGameObject.BroadcastMessage(iMethodName, iParameter, iOptions); }
	}
}
