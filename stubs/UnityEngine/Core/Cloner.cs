// Stand-in for Unity's object cloning (Object.Instantiate) (UnityEngine), for running the game off-engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	// Instantiate copies the whole hierarchy with its components. A component's fields are copied as Unity
	// serializes them: for the game's own scripts the public fields and those marked [SerializeField], of the types
	// Unity serializes; for the engine's and UI kit's own classes every field. Fields marked [NonSerialized], readonly fields and delegates
	// keep what the new instance's constructor gives. References into the copied hierarchy point at the copies;
	// arrays, lists and [Serializable] classes are copied.
	internal static class Cloner
	{
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> sFieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly MethodInfo sMemberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object iOriginal, Vector3? iPosition, Quaternion? iRotation)
		{
			// An original that is not alive logs an error and gives null in this stub, unlike
			// Unity, which throws an ArgumentException.
			if (!Object.IsAlive(iOriginal))
			{
				Debug.LogError("The Object you want to instantiate is null.");
				return null;
			}
			GameObject aGO = iOriginal as GameObject;
			Component aComp = iOriginal as Component;
			if (aGO == null && aComp == null)
			{
				Object aCopy = iOriginal.CloneAsset();
				aCopy.mInstanceID = Object.NextID();
				aCopy.name = iOriginal.name + "(Clone)";
				return aCopy;
			}
			if (aGO == null) aGO = aComp.gameObject;

			Dictionary<object, object> aMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> aPairs = new List<KeyValuePair<Component, Component>>();
			GameObject aRoot = CopyTree(aGO, null, aMap, aPairs);
			aRoot.name = aGO.name + "(Clone)";
			Transform t = aRoot.transform, o = aGO.transform;
			t.localScale = o.localScale;
			t.localPosition = iPosition ?? o.position;
			t.localRotation = iRotation ?? o.rotation;

			foreach (KeyValuePair<Component, Component> p in aPairs) CopyFields(p.Key, p.Value, aMap);

			// the copy comes alive: Awake/OnEnable for what is active
			foreach (KeyValuePair<Component, Component> p in aPairs)
			{
				Component c = p.Value;
				if (!c.mDestroyed && !c.mLifeAwoken && c.mGameObject.activeInHierarchy) Engine.ActivateNew(c);
			}
			return (Object)aMap[iOriginal];
		}

		static GameObject CopyTree(GameObject iFrom, Transform iParent, Dictionary<object, object> iMap, List<KeyValuePair<Component, Component>> iPairs)
		{
			GameObject aTo = new GameObject(iFrom.name);
			aTo.mActiveSelf = iFrom.mActiveSelf;
			aTo.mPlaceholder = iFrom.mPlaceholder;
			aTo.tag = iFrom.tag;
			aTo.layer = iFrom.layer;
			iMap[iFrom] = aTo;
			iMap[iFrom.transform] = aTo.transform;
			if (iParent != null)
			{
				Engine.RemoveRoot(aTo.mTransform);
				aTo.mTransform.mParent = iParent;
				iParent.mChildren.Add(aTo.mTransform);
				aTo.transform.localPosition = iFrom.transform.localPosition;
				aTo.transform.localRotation = iFrom.transform.localRotation;
				aTo.transform.localScale = iFrom.transform.localScale;
			}
			foreach (Component c in iFrom.mComponents.ToArray())
			{
				if (c.mDestroyed || c is Transform) continue;
				Component aNew;
				try
				{
					aNew = (Component)Activator.CreateInstance(c.GetType(), true);
				}
				catch (TargetInvocationException e)
				{
					Engine.LogException(e.InnerException ?? e);
					continue;
				}
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)aNew).mEnabled = b.mEnabled;
				Engine.Attach(aTo, aNew);
				iMap[c] = aNew;
				iPairs.Add(new KeyValuePair<Component, Component>(c, aNew));
			}
			foreach (Transform aChild in iFrom.transform.mChildren.ToArray())
				if (!aChild.mDestroyed) CopyTree(aChild.gameObject, aTo.transform, iMap, iPairs);
			return aTo;
		}

		static bool IsEngineField(FieldInfo f)
		{
			Type d = f.DeclaringType;
			return d == typeof(Object) || d == typeof(Component) || d == typeof(Behaviour) || d == typeof(MonoBehaviour) || d == typeof(Transform);
		}

		static bool HasAttribute(FieldInfo f, string iName)
		{
			foreach (object a in f.GetCustomAttributes(true))
				if (a.GetType().Name == iName || a.GetType().Name == iName + "Attribute") return true;
			return false;
		}

		static FieldInfo[] CopiedFields(Type iType)
		{
			FieldInfo[] aFound;
			if (sFieldCache.TryGetValue(iType, out aFound)) return aFound;
			List<FieldInfo> aList = new List<FieldInfo>();
			for (Type t = iType; t != null && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsEngineField(f) || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					bool aEngineSide = f.DeclaringType.Assembly == typeof(Object).Assembly;
					if (!aEngineSide && ((!f.IsPublic && !HasAttribute(f, "SerializeField")) || !UnitySerializable(f.FieldType, false))) continue;
					aList.Add(f);
				}
			}
			aFound = aList.ToArray();
			sFieldCache[iType] = aFound;
			return aFound;
		}

		// The field types Unity serializes (a field of another type keeps the new instance's own value).
		static bool UnitySerializable(Type t, bool iInCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return !iInCollection && t.GetArrayRank() == 1 && UnitySerializable(t.GetElementType(), true);
			if (t.IsGenericType) return !iInCollection && t.GetGenericTypeDefinition() == typeof(List<>) && UnitySerializable(t.GetGenericArguments()[0], true);
			// A class type from the engine side counts as not serialized here, so such a field
			// keeps the new instance's value, unlike Unity, which copies some of these classes,
			// such as AnimationCurve and Gradient.
			if (t.Assembly == typeof(Object).Assembly) return t.IsValueType;
			if (t.Assembly == typeof(object).Assembly || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static void CopyFields(object iFrom, object iTo, Dictionary<object, object> iMap)
		{
			foreach (FieldInfo f in CopiedFields(iFrom.GetType()))
				f.SetValue(iTo, Remap(f.GetValue(iFrom), iMap, 0));
		}

		static object Remap(object iValue, Dictionary<object, object> iMap, int iDepth)
		{
			// A null field of a [Serializable] class type stays null in the copy in this stub,
			// unlike Unity, whose serializer gives that field a new instance.
			if (iValue == null) return null;
			Type aType = iValue.GetType();
			if (aType.IsValueType || iValue is string) return iValue;
			object aMapped;
			if (iValue is Object) return iMap.TryGetValue(iValue, out aMapped) ? aMapped : iValue;
			if (iDepth >= MaxDepth) return iValue;
			Array aArray = iValue as Array;
			if (aArray != null)
			{
				if (aArray.Rank != 1) return aArray.Clone();
				Array aNew = Array.CreateInstance(aType.GetElementType(), aArray.Length);
				for (int i = 0; i < aArray.Length; i++) aNew.SetValue(Remap(aArray.GetValue(i), iMap, iDepth + 1), i);
				return aNew;
			}
			if (aType.IsGenericType && aType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList aOld = (IList)iValue;
				IList aNew = (IList)Activator.CreateInstance(aType, aOld.Count);
				foreach (object e in aOld) aNew.Add(Remap(e, iMap, iDepth + 1));
				return aNew;
			}
			if (aType.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(aType) && !(iValue is IEnumerable))
			{
				// MemberwiseClone keeps the value's runtime type and copies every field, including
				// private unserialized ones, unlike Unity, which builds an instance of the field's
				// declared type and fills only its serialized fields.
				object aCopy = sMemberwiseClone.Invoke(iValue, null);
				foreach (FieldInfo f in aType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !f.FieldType.IsValueType)
						f.SetValue(aCopy, Remap(f.GetValue(iValue), iMap, iDepth + 1));
				return aCopy;
			}
			return iValue;
		}
	}
}
