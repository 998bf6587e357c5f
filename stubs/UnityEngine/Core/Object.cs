// Stand-in for Unity's Object (UnityEngine), for running the game off-engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int sNextID = 1;

		internal bool mDestroyed;
		internal int mInstanceID = NextID();
		internal static int NextID() { return sNextID++; }
		string mName = "";

		public virtual string name
		{
			get { return mName; }
			set { mName = value ?? ""; }
		}

		public HideFlags hideFlags { get; set; }

		// Instantiate of an asset (not a GameObject or component): a copy of its values.
		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

		public int GetInstanceID() { return mInstanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object iOther)
		{
			Object aOther = iOther as Object;
			if (iOther != null && aOther == null) return false;
			return this == aOther;
		}

		public override int GetHashCode() { return mInstanceID; }

		internal static bool IsAlive(Object iObj) { return (object)iObj != null && !iObj.mDestroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aA = IsAlive(a), aB = IsAlive(b);
			if (!aA || !aB) return aA == aB;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object iObj) { return IsAlive(iObj); }

		// ---- destruction ----
		public static void Destroy(Object iObj) { Destroy(iObj, 0f); }

		public static void Destroy(Object iObj, float iDelay)
		{
			if (!IsAlive(iObj)) return;
			Engine.QueueDestroy(iObj, iDelay);
		}

		public static void DestroyObject(Object iObj) { Destroy(iObj, 0f); }
		public static void DestroyObject(Object iObj, float iDelay) { Destroy(iObj, iDelay); }

		public static void DestroyImmediate(Object iObj) { DestroyImmediate(iObj, false); }

		public static void DestroyImmediate(Object iObj, bool iAllowDestroyingAssets)
		{
			if (!IsAlive(iObj)) return;
			Engine.DestroyNow(iObj);
		}

		public static void DontDestroyOnLoad(Object iTarget)
		{
			GameObject aGO = iTarget as GameObject;
			if (aGO == null && iTarget is Component) aGO = ((Component)iTarget).gameObject;
			if (IsAlive(aGO)) aGO.transform.root.gameObject.mKeepOnLoad = true;
		}

		// ---- cloning ----
		public static Object Instantiate(Object iOriginal)
		{
			return Cloner.Clone(iOriginal, null, null);
		}

		public static Object Instantiate(Object iOriginal, Vector3 iPosition, Quaternion iRotation)
		{
			return Cloner.Clone(iOriginal, iPosition, iRotation);
		}

		public static T Instantiate<T>(T iOriginal) where T : Object
		{
			return (T)Cloner.Clone(iOriginal, null, null);
		}

		// ---- finding ----
		public static Object FindObjectOfType(Type iType)
		{
			foreach (Object aObj in Engine.AllObjectsOfType(iType, false)) return aObj;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static Object[] FindObjectsOfType(Type iType)
		{
			return new List<Object>(Engine.AllObjectsOfType(iType, false)).ToArray();
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> aList = new List<T>();
			foreach (Object aObj in Engine.AllObjectsOfType(typeof(T), false)) aList.Add((T)aObj);
			return aList.ToArray();
		}
	}
}
