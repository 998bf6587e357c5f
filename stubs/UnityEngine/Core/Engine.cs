// Stand-in for Unity's player loop and object bookkeeping (UnityEngine), for running the game off-engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// The methods the engine calls on a component type, found by name at any access level.
	internal sealed class LifeMethods
	{
		public MethodInfo Awake, Start, Update, LateUpdate, FixedUpdate, OnGUI, OnEnable, OnDisable, OnDestroy,
			OnApplicationPause, OnApplicationQuit;
		public bool Any;
	}

	internal static class Engine
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		static readonly List<Transform> sRoots = new List<Transform>();
		// every live component the engine calls (add order = call order)
		static readonly List<Component> sLive = new List<Component>();
		static readonly Dictionary<Type, LifeMethods> sLifeCache = new Dictionary<Type, LifeMethods>();
		static readonly Dictionary<string, MethodInfo[]> sMethodCache = new Dictionary<string, MethodInfo[]>();
		static readonly Dictionary<string, Type> sTypeCache = new Dictionary<string, Type>();
		static readonly List<Object> sDestroyQueue = new List<Object>();

		// ---- roots ----
		internal static void AddRoot(Transform t) { sRoots.Add(t); }
		internal static void RemoveRoot(Transform t) { sRoots.Remove(t); }
		internal static Transform[] Roots { get { return sRoots.ToArray(); } }

		// ---- reflection ----
		internal static Type FindType(string iName)
		{
			if (string.IsNullOrEmpty(iName)) return null;
			Type aType;
			if (sTypeCache.TryGetValue(iName, out aType)) return aType;
			aType = typeof(Engine).Assembly.GetType("UnityEngine." + iName) ?? typeof(Engine).Assembly.GetType(iName);
			if (aType == null)
			{
				foreach (Assembly aAsm in AppDomain.CurrentDomain.GetAssemblies())
				{
					aType = aAsm.GetType(iName);
					if (aType != null) break;
				}
			}
			sTypeCache[iName] = aType;
			return aType;
		}

		// For a lookup on a placeholder: the type to add for a wanted (maybe abstract) component type.
		internal static Type ConcreteComponentType(Type iType)
		{
			if (!iType.IsAbstract && !iType.IsInterface) return iType;
			Type aType = null;
			if (iType.Name == "Renderer") aType = FindType("MeshRenderer");
			else if (iType.Name == "Collider") aType = FindType("BoxCollider");
			return aType != null && iType.IsAssignableFrom(aType) ? aType : null;
		}

		static MethodInfo FindLife(Type iType, string iName, int iParams)
		{
			for (Type t = iType; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
					if (m.Name == iName && !m.IsGenericMethodDefinition && m.GetParameters().Length == iParams) return m;
			}
			return null;
		}

		internal static LifeMethods Life(Type iType)
		{
			LifeMethods l;
			if (sLifeCache.TryGetValue(iType, out l)) return l;
			l = new LifeMethods();
			if (iType != typeof(Transform))
			{
				l.Awake = FindLife(iType, "Awake", 0);
				l.Start = FindLife(iType, "Start", 0);
				l.Update = FindLife(iType, "Update", 0);
				l.LateUpdate = FindLife(iType, "LateUpdate", 0);
				l.FixedUpdate = FindLife(iType, "FixedUpdate", 0);
				l.OnGUI = FindLife(iType, "OnGUI", 0);
				l.OnEnable = FindLife(iType, "OnEnable", 0);
				l.OnDisable = FindLife(iType, "OnDisable", 0);
				l.OnDestroy = FindLife(iType, "OnDestroy", 0);
				l.OnApplicationPause = FindLife(iType, "OnApplicationPause", 1);
				l.OnApplicationQuit = FindLife(iType, "OnApplicationQuit", 0);
				l.Any = true;
			}
			sLifeCache[iType] = l;
			return l;
		}

		// All methods of that name (any access level, base classes too), for messages and Invoke.
		internal static MethodInfo[] Methods(Type iType, string iName)
		{
			string aKey = iType.AssemblyQualifiedName + "|" + iName;
			MethodInfo[] aFound;
			if (sMethodCache.TryGetValue(aKey, out aFound)) return aFound;
			List<MethodInfo> aList = new List<MethodInfo>();
			HashSet<string> aSeen = new HashSet<string>();
			for (Type t = iType; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AnyInstance))
				{
					if (m.Name != iName || m.IsGenericMethodDefinition || m.GetParameters().Length > 1) continue;
					// an override is found once, on the most derived type
					string aSig = m.GetParameters().Length == 0 ? "" : m.GetParameters()[0].ParameterType.FullName;
					if (m.IsVirtual && !aSeen.Add(aSig)) continue;
					aList.Add(m);
				}
			}
			aFound = aList.ToArray();
			sMethodCache[aKey] = aFound;
			return aFound;
		}

		// Picks the overload fitting the value (one argument if it fits, else none) and calls it.
		internal static bool CallByName(Component c, string iName, object iValue, bool iHasValue, out object oResult)
		{
			oResult = null;
			MethodInfo aNone = null, aOne = null;
			foreach (MethodInfo m in Methods(c.GetType(), iName))
			{
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) { if (aNone == null) aNone = m; }
				else if (aOne == null && (iValue == null ? !p[0].ParameterType.IsValueType || Nullable.GetUnderlyingType(p[0].ParameterType) != null : p[0].ParameterType.IsInstanceOfType(iValue)))
					aOne = m;
			}
			MethodInfo aCall;
			object[] aArgs;
			if (aOne != null && (iHasValue || aNone == null)) { aCall = aOne; aArgs = new object[] { iValue }; }
			else if (aNone != null) { aCall = aNone; aArgs = null; }
			else return false;
			try
			{
				oResult = aCall.Invoke(c, aArgs);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			return true;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().FullName + ": " + e.Message + "\n" + e.StackTrace);
		}

		// Calls one life-cycle method; an exception is logged and the caller goes on.
		internal static object Call(Component c, MethodInfo m, params object[] iArgs)
		{
			if (m == null) return null;
			try
			{
				return m.Invoke(c, iArgs != null && iArgs.Length == 0 ? null : iArgs);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
			}
			return null;
		}

		internal static bool SendToObject(GameObject iGO, string iName, object iValue)
		{
			if (!Object.IsAlive(iGO) || !iGO.activeInHierarchy) return false;
			bool aGot = false;
			object aResult;
			foreach (Component c in iGO.mComponents.ToArray())
			{
				if (c.mDestroyed || !(c is MonoBehaviour)) continue;
				aGot |= CallByName(c, iName, iValue, iValue != null, out aResult);
				// a message to a coroutine method starts it, as Unity does
				if (aResult is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)aResult);
			}
			return aGot;
		}

		internal static IEnumerator CallForRoutine(MonoBehaviour iOwner, string iName)
		{
			object aResult;
			if (!CallByName(iOwner, iName, null, false, out aResult)) return null;
			return aResult as IEnumerator;
		}

		// ---- walking the hierarchy ----
		internal static IEnumerable<GameObject> ObjectsInTree(Transform iTop, bool iIncludeInactive)
		{
			if (iTop.mDestroyed) yield break;
			if (!iIncludeInactive && !iTop.mGameObject.ActiveChain) yield break;
			Stack<Transform> aStack = new Stack<Transform>();
			aStack.Push(iTop);
			while (aStack.Count > 0)
			{
				Transform t = aStack.Pop();
				yield return t.mGameObject;
				for (int i = t.mChildren.Count - 1; i >= 0; i--)
				{
					Transform c = t.mChildren[i];
					if (!c.mDestroyed && (iIncludeInactive || c.mGameObject.mActiveSelf)) aStack.Push(c);
				}
			}
		}

		internal static IEnumerable<Component> ComponentsInTree(Transform iTop, Type iType, bool iIncludeInactive)
		{
			foreach (GameObject aGO in ObjectsInTree(iTop, iIncludeInactive))
				foreach (Component c in aGO.mComponents.ToArray())
					if (!c.mDestroyed && iType.IsInstanceOfType(c)) yield return c;
		}

		internal static IEnumerable<GameObject> AllObjects(bool iIncludeInactive)
		{
			foreach (Transform r in sRoots.ToArray())
				foreach (GameObject aGO in ObjectsInTree(r, iIncludeInactive)) yield return aGO;
		}

		// The live components of a type on the objects in the scene (active ones only unless iIncludeInactive).
		internal static IEnumerable<Object> AllObjectsOfType(Type iType, bool iIncludeInactive)
		{
			foreach (Transform r in sRoots.ToArray())
				foreach (Component c in ComponentsInTree(r, iType, iIncludeInactive)) yield return c;
		}

		// GameObject.Find: active objects only; "a/b/c" is a path from a root; a bare name is searched
		// breadth-first, roots first.
		internal static GameObject Find(string iName)
		{
			if (string.IsNullOrEmpty(iName)) return null;
			if (iName.IndexOf('/') >= 0)
			{
				string[] aParts = iName.TrimStart('/').Split('/');
				foreach (Transform r in sRoots.ToArray())
				{
					Transform t = FindPath(r, aParts, 0);
					if (t != null) return t.mGameObject;
				}
				return null;
			}
			Queue<Transform> aQueue = new Queue<Transform>();
			foreach (Transform r in sRoots)
				if (!r.mDestroyed && r.mGameObject.mActiveSelf) aQueue.Enqueue(r);
			while (aQueue.Count > 0)
			{
				Transform t = aQueue.Dequeue();
				if (t.mGameObject.name == iName) return t.mGameObject;
				foreach (Transform c in t.mChildren)
					if (!c.mDestroyed && c.mGameObject.mActiveSelf) aQueue.Enqueue(c);
			}
			return null;
		}

		// The active object under iAt whose names from iAt down are iParts[iIndex..] (trying every same-named child).
		static Transform FindPath(Transform iAt, string[] iParts, int iIndex)
		{
			if (iAt.mDestroyed || !iAt.mGameObject.mActiveSelf || iAt.mGameObject.name != iParts[iIndex]) return null;
			if (iIndex == iParts.Length - 1) return iAt;
			foreach (Transform c in iAt.mChildren.ToArray())
			{
				Transform t = FindPath(c, iParts, iIndex + 1);
				if (t != null) return t;
			}
			return null;
		}

		// ---- components and life cycle ----
		internal static Component AddComponent(GameObject iGO, Type iType)
		{
			if (!typeof(Component).IsAssignableFrom(iType) || iType.IsAbstract || iType == typeof(Transform))
			{
				Debug.LogError("AddComponent: cannot add a component of type " + iType.FullName);
				return null;
			}
			AddRequired(iGO, iType);
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(iType, true);
			}
			catch (TargetInvocationException e)
			{
				LogException(e.InnerException ?? e);
				return null;
			}
			FillSerialized(c);
			Attach(iGO, c);
			if (iGO.activeInHierarchy) Activate(c);
			return c;
		}

		// As Unity's serializer does for a new component: a serialized field (public or
		// [SerializeField]) of a [Serializable] class type that is null gets a new instance.
		static void FillSerialized(Component c)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(AnyInstance))
				{
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					Type aType = f.FieldType;
					if (!aType.IsClass || aType.IsAbstract || typeof(Object).IsAssignableFrom(aType) || !aType.IsSerializable
						|| aType.Namespace != null || aType.GetConstructor(Type.EmptyTypes) == null || f.GetValue(c) != null) continue;
					f.SetValue(c, Activator.CreateInstance(aType));
				}
		}

		// [RequireComponent(typeof(X))]: X is added first when missing.
		static void AddRequired(GameObject iGO, Type iType)
		{
			foreach (object a in iType.GetCustomAttributes(true))
			{
				if (a.GetType().Name != "RequireComponent" && a.GetType().Name != "RequireComponentAttribute") continue;
				List<Type> aNeeded = new List<Type>();
				foreach (FieldInfo f in a.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.FieldType == typeof(Type)) aNeeded.Add((Type)f.GetValue(a));
				if (aNeeded.Count == 0)
					foreach (PropertyInfo p in a.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public))
						if (p.PropertyType == typeof(Type) && p.GetIndexParameters().Length == 0) aNeeded.Add((Type)p.GetValue(a));
				foreach (Type t in aNeeded)
					if (t != null && iGO.FindOwn(t) == null)
					{
						Type aConcrete = ConcreteComponentType(t);
						if (aConcrete != null) AddComponent(iGO, aConcrete);
					}
			}
		}

		internal static void Attach(GameObject iGO, Component c)
		{
			c.mGameObject = iGO;
			iGO.mComponents.Add(c);
			if (Life(c.GetType()).Any) sLive.Add(c);
		}

		static bool IsEnabled(Component c)
		{
			Behaviour b = c as Behaviour;
			return b == null || b.mEnabled;
		}

		// The object of c has become active in the hierarchy (or c was added to an active one).
		static void Activate(Component c)
		{
			LifeMethods l = Life(c.GetType());
			if (!c.mLifeAwoken)
			{
				c.mLifeAwoken = true;
				Call(c, l.Awake);
			}
			if (!c.mDestroyed && IsEnabled(c) && c.mGameObject.activeInHierarchy) Call(c, l.OnEnable);
		}

		// A copy made by Instantiate, once its fields are set.
		internal static void ActivateNew(Component c) { Activate(c); }

		static void Deactivate(Component c)
		{
			if (c.mLifeAwoken && IsEnabled(c)) Call(c, Life(c.GetType()).OnDisable);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) Coroutines.StopAll(mb);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			if (b.mDestroyed || !b.mLifeAwoken || b.mGameObject == null || !b.mGameObject.activeInHierarchy) return;
			LifeMethods l = Life(b.GetType());
			Call(b, b.mEnabled ? l.OnEnable : l.OnDisable);
		}

		// Taken before a change of active flags or parents under iGO, then given to ApplyActiveChange.
		internal static List<KeyValuePair<GameObject, bool>> ActiveSnapshot(GameObject iGO)
		{
			List<KeyValuePair<GameObject, bool>> aList = new List<KeyValuePair<GameObject, bool>>();
			foreach (GameObject g in ObjectsInTree(iGO.mTransform, true))
				aList.Add(new KeyValuePair<GameObject, bool>(g, g.activeInHierarchy));
			return aList;
		}

		// The objects that became inactive in the hierarchy get OnDisable (and lose their coroutines), those
		// that became active get Awake (the first time) and OnEnable.
		internal static void ApplyActiveChange(List<KeyValuePair<GameObject, bool>> iBefore)
		{
			foreach (KeyValuePair<GameObject, bool> p in iBefore)
				if (p.Value && !p.Key.mDestroyed && !p.Key.activeInHierarchy)
					foreach (Component c in p.Key.mComponents.ToArray())
						if (!c.mDestroyed && !(c is Transform)) Deactivate(c);
			foreach (KeyValuePair<GameObject, bool> p in iBefore)
				if (!p.Value && !p.Key.mDestroyed)
					foreach (Component c in p.Key.mComponents.ToArray())
						if (!c.mDestroyed && !(c is Transform) && p.Key.activeInHierarchy) Activate(c);
		}

		// ---- destruction ----
		internal static void QueueDestroy(Object iObj) { sDestroyQueue.Add(iObj); }

		static AsyncOperation sLevelLoad;

		// Application.LoadLevelAsync of a level with no contents: at the end of the frame the objects not
		// kept with DontDestroyOnLoad go, and the operation is done.
		internal static void LoadEmptyLevel(string iName, AsyncOperation iOp)
		{
			sLevelLoad = iOp;
		}

		internal static void ProcessLevelLoad()
		{
			if (sLevelLoad == null) return;
			AsyncOperation aOp = sLevelLoad;
			sLevelLoad = null;
			foreach (Transform r in sRoots.ToArray())
				if (!r.mDestroyed && !r.mGameObject.mKeepOnLoad) DestroyGameObject(r.mGameObject);
			aOp.mDone = true;
		}

		internal static void ProcessDestroyQueue()
		{
			if (sDestroyQueue.Count == 0) return;
			Object[] aDue = sDestroyQueue.ToArray();
			sDestroyQueue.Clear();
			foreach (Object o in aDue)
				if (Object.IsAlive(o)) DestroyNow(o);
		}

		internal static void DestroyNow(Object iObj)
		{
			GameObject aGO = iObj as GameObject;
			if (aGO != null) { DestroyGameObject(aGO); return; }
			Component c = iObj as Component;
			// Destroying a Transform here destroys its whole GameObject, unlike Unity, which
			// refuses to destroy a Transform and logs an error.
			if (c is Transform) { DestroyGameObject(c.mGameObject); return; }
			if (c != null)
			{
				if (c.mGameObject.activeInHierarchy) Deactivate(c);
				if (c.mLifeAwoken) Call(c, Life(c.GetType()).OnDestroy);
				Forget(c);
				c.mGameObject.mComponents.Remove(c);
				return;
			}
			iObj.mDestroyed = true;
		}

		static void Forget(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) { Coroutines.StopAll(mb); Invokes.Cancel(mb); }
			c.mDestroyed = true;
			sDead++;
		}

		static void DestroyGameObject(GameObject iGO)
		{
			if (iGO.mDestroyed) return;
			List<GameObject> aAll = new List<GameObject>(ObjectsInTree(iGO.mTransform, true));
			if (iGO.activeInHierarchy)
				foreach (GameObject g in aAll)
					if (g.activeInHierarchy)
						foreach (Component c in g.mComponents.ToArray())
							if (!c.mDestroyed && !(c is Transform)) Deactivate(c);
			foreach (GameObject g in aAll)
				foreach (Component c in g.mComponents.ToArray())
					if (!c.mDestroyed && c.mLifeAwoken && !(c is Transform)) Call(c, Life(c.GetType()).OnDestroy);
			Transform t = iGO.mTransform;
			if (t.mParent != null) t.mParent.mChildren.Remove(t);
			else sRoots.Remove(t);
			foreach (GameObject g in aAll)
			{
				foreach (Component c in g.mComponents) Forget(c);
				g.mDestroyed = true;
			}
		}

		// ---- the frame ----
		static int sDead;

		static Component[] Snapshot()
		{
			if (sDead > 0)
			{
				sLive.RemoveAll(c => c.mDestroyed);
				sDead = 0;
			}
			return sLive.ToArray();
		}

		static bool Runs(Component c)
		{
			return !c.mDestroyed && c.mLifeStarted && IsEnabled(c) && c.mGameObject.activeInHierarchy;
		}

		internal static void RunStarts()
		{
			foreach (Component c in Snapshot())
			{
				if (c.mDestroyed || c.mLifeStarted || !c.mLifeAwoken || !IsEnabled(c) || !c.mGameObject.activeInHierarchy) continue;
				c.mLifeStarted = true;
				LifeMethods l = Life(c.GetType());
				if (l.Start == null) continue;
				object aResult = Call(c, l.Start);
				IEnumerator aRoutine = aResult as IEnumerator;
				MonoBehaviour mb = c as MonoBehaviour;
				if (aRoutine != null && mb != null) Coroutines.Start(mb, aRoutine, "Start");
			}
		}

		internal static void RunPhase(Func<LifeMethods, MethodInfo> iPick)
		{
			foreach (Component c in Snapshot())
			{
				MethodInfo m = iPick(Life(c.GetType()));
				if (m != null && Runs(c)) Call(c, m);
			}
		}

		internal static void CallAll(Func<LifeMethods, MethodInfo> iPick, params object[] iArgs)
		{
			foreach (Component c in Snapshot())
			{
				MethodInfo m = iPick(Life(c.GetType()));
				if (m != null && !c.mDestroyed && c.mLifeAwoken) Call(c, m, iArgs);
			}
		}

		internal static void DestroyAll()
		{
			foreach (Transform r in sRoots.ToArray())
				if (!r.mDestroyed) DestroyGameObject(r.mGameObject);
		}
	}
}
