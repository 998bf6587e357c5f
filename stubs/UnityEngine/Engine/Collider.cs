// Stand-in for Unity's Collider and BoxCollider (UnityEngine), for running the game off-engine: boxes that rays can hit.
using System;

namespace UnityEngine
{
	public abstract class Collider : Component
	{
		bool mEnabled = true;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public bool isTrigger { get; set; }

		// The world-space box around the collider.
		public abstract Bounds bounds { get; }

		// Where the world-space ray first enters the collider within maxDistance.
		public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			if (!mEnabled || gameObject == null || !gameObject.activeInHierarchy) return false;
			return RaycastShape(ray, maxDistance, ref hitInfo);
		}

		internal abstract bool RaycastShape(Ray ray, float maxDistance, ref RaycastHit hitInfo);
	}

	public class BoxCollider : Collider
	{
		// In the object's local space.
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Transform t = transform;
				Vector3 h = size * 0.5f;
				Bounds b = new Bounds(t.TransformPoint(center - h), Vector3.zero);
				for (int i = 1; i < 8; i++)
				{
					Vector3 aCorner = new Vector3((i & 1) != 0 ? h.x : -h.x, (i & 2) != 0 ? h.y : -h.y, (i & 4) != 0 ? h.z : -h.z);
					b.Encapsulate(t.TransformPoint(center + aCorner));
				}
				return b;
			}
		}

		// The ray is taken into the box's local space (a linear map, so the ray's parameter stays the world
		// distance) and met with the three pairs of faces.
		internal override bool RaycastShape(Ray ray, float maxDistance, ref RaycastHit hitInfo)
		{
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(ray.origin);
			Vector3 d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 lo = center - size * 0.5f, hi = center + size * 0.5f;
			float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
			int aAxis = -1;
			float aSign = 0f;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				float aNearSign = -1f;
				if (t1 > t2) { float s = t1; t1 = t2; t2 = s; aNearSign = 1f; }
				if (t1 > tEnter) { tEnter = t1; aAxis = i; aSign = aNearSign; }
				if (t2 < tExit) tExit = t2;
				if (tEnter > tExit) return false;
			}
			// a ray starting inside the box does not hit it
			if (aAxis < 0 || tEnter < 0f || tEnter > maxDistance) return false;
			Vector3 aNormal = Vector3.zero;
			aNormal[aAxis] = aSign;
			hitInfo.mCollider = this;
			hitInfo.distance = tEnter;
			hitInfo.point = ray.GetPoint(tEnter);
			hitInfo.normal = t.TransformDirection(aNormal).normalized;
			return true;
		}
	}
}
