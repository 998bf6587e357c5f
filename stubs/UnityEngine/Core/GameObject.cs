// Stand-in for Unity's GameObject (UnityEngine), for running the game off-engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		// Made from an asset (a prefab or a bundle asset): missing children/components are made when looked up.
		internal bool mPlaceholder;
		// an asset (a loaded prefab): not in the scene, never active in the hierarchy
		internal bool mIsAsset;
		// kept when a level loads (DontDestroyOnLoad)
		internal bool mKeepOnLoad;
		string mTag = "Untagged";

		/// <summary>
		/// Any int is kept as the layer here, while Unity accepts only layers 0 to 31 and logs an
		/// error for any other value.
		/// </summary>
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string iName)
		{
			name = iName;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			Engine.AddRoot(mTransform);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return mTransform; } }

		public string tag
		{
			get { return mTag; }
			// Any non-empty string is kept as the tag here, while Unity throws for a tag that is
			// not defined in the project's tag list.
			set { mTag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		public bool CompareTag(string iTag) { return mTag == iTag; }

		// ---- active state ----
		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get { return ActiveChain && !mTransform.root.mGameObject.mIsAsset; }
		}

		// It and all its parents are active themselves (true in a prefab asset as in the scene).
		internal bool ActiveChain
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf) return false;
				return true;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool iValue)
		{
			if (mDestroyed || mActiveSelf == iValue) return;
			List<KeyValuePair<GameObject, bool>> aBefore = Engine.ActiveSnapshot(this);
			mActiveSelf = iValue;
			Engine.ApplyActiveChange(aBefore);
		}

		public void SetActiveRecursively(bool iValue)
		{
			if (mDestroyed) return;
			List<KeyValuePair<GameObject, bool>> aBefore = Engine.ActiveSnapshot(this);
			SetSelfRecursive(mTransform, iValue);
			Engine.ApplyActiveChange(aBefore);
		}

		static void SetSelfRecursive(Transform iT, bool iValue)
		{
			iT.mGameObject.mActiveSelf = iValue;
			foreach (Transform aChild in iT.mChildren) SetSelfRecursive(aChild, iValue);
		}

		// ---- components ----
		public Component AddComponent(Type iType)
		{
			if (mDestroyed) return null;
			if (iType == null) return null;
			return Engine.AddComponent(this, iType);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal Component FindOwn(Type iType)
		{
			foreach (Component c in mComponents)
				if (!c.mDestroyed && iType.IsInstanceOfType(c)) return c;
			return null;
		}

		internal bool InPlaceholderTree
		{
			get
			{
				for (Transform t = mTransform; t != null; t = t.mParent)
					if (t.mGameObject.mPlaceholder) return true;
				return false;
			}
		}

		// A placeholder lacks the art's components: the looked-up one is made at the lookup.
		internal Component MakeForPlaceholder(Type iType)
		{
			if (mDestroyed || !InPlaceholderTree || !typeof(Component).IsAssignableFrom(iType)) return null;
			Type aType = Engine.ConcreteComponentType(iType);
			if (aType == null) return null;
			return AddComponent(aType);
		}

		public Component GetComponent(Type iType)
		{
			if (iType == null) return null;
			// On an object in a placeholder tree, a missing component is added and returned here,
			// while Unity's GetComponent never adds a component and gives null.
			return FindOwn(iType) ?? MakeForPlaceholder(iType);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponentInChildren(Type iType)
		{
			if (iType == null) return null;
			if (ActiveChain)
				foreach (Component c in Engine.ComponentsInTree(mTransform, iType, false)) return c;
			return MakeForPlaceholder(iType);
		}

		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }

		public Component[] GetComponents(Type iType)
		{
			List<Component> aList = new List<Component>();
			foreach (Component c in mComponents)
				if (!c.mDestroyed && iType.IsInstanceOfType(c)) aList.Add(c);
			return aList.ToArray();
		}

		public T[] GetComponents<T>()
		{
			List<T> aList = new List<T>();
			foreach (Component c in GetComponents(typeof(T))) aList.Add((T)(object)c);
			return aList.ToArray();
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool iIncludeInactive)
		{
			List<T> aList = new List<T>();
			foreach (Component c in Engine.ComponentsInTree(mTransform, typeof(T), iIncludeInactive)) aList.Add((T)(object)c);
			return aList.ToArray();
		}

		// ---- shortcuts to common components ----
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		// ---- messages ----
		public void SendMessage(string iMethodName) { SendMessage(iMethodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string iMethodName, object iValue) { SendMessage(iMethodName, iValue, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string iMethodName, SendMessageOptions iOptions) { SendMessage(iMethodName, null, iOptions); }

		public void SendMessage(string iMethodName, object iValue, SendMessageOptions iOptions)
		{
			bool aGot = Engine.SendToObject(this, iMethodName, iValue);
			if (!aGot && iOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + iMethodName + " has no receiver!");
		}

		public void BroadcastMessage(string iMethodName) { BroadcastMessage(iMethodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string iMethodName, object iParameter) { BroadcastMessage(iMethodName, iParameter, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string iMethodName, SendMessageOptions iOptions) { BroadcastMessage(iMethodName, null, iOptions); }

		public void BroadcastMessage(string iMethodName, object iParameter, SendMessageOptions iOptions)
		{
			bool aGot = false;
			foreach (GameObject aGO in Engine.ObjectsInTree(mTransform, false))
				aGot |= Engine.SendToObject(aGO, iMethodName, iParameter);
			if (!aGot && iOptions == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + iMethodName + " has no receiver!");
		}

		// ---- finding ----
		public static GameObject Find(string iName) { return Engine.Find(iName); }
	}
}
