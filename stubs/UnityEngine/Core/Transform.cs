// Stand-in for Unity's Transform (UnityEngine), for running the game off-engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform mParent;
		internal readonly List<Transform> mChildren = new List<Transform>();
		Vector3 mLocalPosition = Vector3.zero;
		Quaternion mLocalRotation = Quaternion.identity;
		Vector3 mLocalScale = Vector3.one;

		// ---- local values ----
		public Vector3 localPosition
		{
			get { return mLocalPosition; }
			set { mLocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return mLocalRotation; }
			set { mLocalRotation = value; }
		}

		public Vector3 localScale
		{
			get { return mLocalScale; }
			set { mLocalScale = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return mLocalRotation.eulerAngles; }
			set { mLocalRotation = Quaternion.Euler(value); }
		}

		// ---- world values, composed from the parents ----
		public Vector3 position
		{
			get { return mParent == null ? mLocalPosition : mParent.TransformPoint(mLocalPosition); }
			set { mLocalPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return mParent == null ? mLocalRotation : mParent.rotation * mLocalRotation; }
			set { mLocalRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return mParent == null ? mLocalScale : Vector3.Scale(mParent.lossyScale, mLocalScale); }
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}

		public Vector3 TransformPoint(Vector3 iPoint)
		{
			Vector3 q = mLocalPosition + mLocalRotation * Vector3.Scale(mLocalScale, iPoint);
			return mParent == null ? q : mParent.TransformPoint(q);
		}

		public Vector3 InverseTransformPoint(Vector3 iPoint)
		{
			Vector3 q = mParent == null ? iPoint : mParent.InverseTransformPoint(iPoint);
			return Divide(Quaternion.Inverse(mLocalRotation) * (q - mLocalPosition), mLocalScale);
		}

		public Vector3 TransformDirection(Vector3 iDir) { return rotation * iDir; }

		public void Translate(Vector3 iTranslation) { position = position + TransformDirection(iTranslation); }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

		// about its own axes
		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			mLocalRotation = mLocalRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
		}

		public void LookAt(Vector3 iWorldPosition) { LookAt(iWorldPosition, Vector3.up); }

		public void LookAt(Vector3 iWorldPosition, Vector3 iWorldUp)
		{
			Vector3 aDir = iWorldPosition - position;
			if (aDir == Vector3.zero) return;
			rotation = Quaternion.LookRotation(aDir, iWorldUp);
		}

		// ---- hierarchy ----
		public Transform parent
		{
			get { return mParent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform iParent) { SetParent(iParent, true); }

		public void SetParent(Transform iParent, bool iWorldPositionStays)
		{
			if (iParent == mParent) return;
			for (Transform t = iParent; t != null; t = t.mParent)
				if (t == this) { Debug.LogError("Can't make a transform a child of itself"); return; }
			Vector3 aPos = position, aScale = lossyScale;
			Quaternion aRot = rotation;
			List<KeyValuePair<GameObject, bool>> aBefore = Engine.ActiveSnapshot(mGameObject);
			if (mParent != null) mParent.mChildren.Remove(this);
			else Engine.RemoveRoot(this);
			mParent = iParent;
			if (iParent != null) iParent.mChildren.Add(this);
			else Engine.AddRoot(this);
			if (iWorldPositionStays)
			{
				position = aPos;
				rotation = aRot;
				mLocalScale = iParent == null ? aScale : Divide(aScale, iParent.lossyScale);
			}
			Engine.ApplyActiveChange(aBefore);
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.mParent != null) t = t.mParent;
				return t;
			}
		}

		public int childCount { get { return mChildren.Count; } }
		public int GetChildCount() { return mChildren.Count; }
		public Transform GetChild(int iIndex) { return mChildren[iIndex]; }

		internal Transform FindDirect(string iName)
		{
			foreach (Transform aChild in mChildren)
				if (!aChild.mDestroyed && aChild.mGameObject.name == iName) return aChild;
			return null;
		}

		// By name, or by a path of names ("a/b/c"); inactive children are found too.
		public Transform Find(string iName)
		{
			if (iName == null) return null;
			Transform t = this;
			string[] aParts = iName.Split('/');
			for (int i = 0; i < aParts.Length; i++)
			{
				if (aParts[i].Length == 0) continue;
				Transform aNext = t.FindDirect(aParts[i]);
				if (aNext == null)
				{
					// Outside a placeholder tree a missing name gives null, as in Unity; inside
					// one, unlike Unity, the missing children are made.
					if (!t.mGameObject.InPlaceholderTree) return null;
					// the placeholder lacks its art's child: make it (and the rest of the path)
					GameObject aChild = new GameObject(aParts[i]);
					aChild.mPlaceholder = true;
					aChild.mTransform.SetParent(t, false);
					aNext = aChild.mTransform;
				}
				t = aNext;
			}
			return t;
		}

		public Transform FindChild(string iName) { return Find(iName); }

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
	}
}
