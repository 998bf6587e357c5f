// Stand-in for Unity's Object (UnityEngine), for running the game off-engine.
using System;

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

		// Instantiate of an asset (not a GameObject or component): a copy of its values.
		internal virtual Object CloneAsset() { return (Object)MemberwiseClone(); }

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
		// takes effect at the end of the frame
		public static void Destroy(Object iObj)
		{
			if (!IsAlive(iObj)) return;
			Engine.QueueDestroy(iObj);
		}

		public static void DestroyObject(Object iObj) { Destroy(iObj); }

		public static void DestroyImmediate(Object iObj) { DestroyImmediate(iObj, false); }

		public static void DestroyImmediate(Object iObj, bool iAllowDestroyingAssets)
		{
			if (!IsAlive(iObj)) return;
			// iAllowDestroyingAssets is ignored, so an asset is destroyed either way, while Unity
			// refuses to destroy an asset unless it is true.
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
	}
}
