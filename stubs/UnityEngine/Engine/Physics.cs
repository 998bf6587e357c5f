// Stand-in for Unity's Physics raycasts (UnityEngine), for running the game off-engine: rays against the enabled colliders
// of active objects.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance) { RaycastHit h; return Raycast(ray, out h, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
		}

		// The nearest hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool aFound = false;
			foreach (RaycastHit h in Hits(ray, distance, layerMask))
			{
				if (!aFound || h.distance < hitInfo.distance) hitInfo = h;
				aFound = true;
			}
			return aFound;
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, float.PositiveInfinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }

		// Every hit, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> aList = new List<RaycastHit>(Hits(ray, distance, layerMask));
			// Unity's RaycastAll returns hits in no set order; this stub sorts them by distance,
			// nearest first.
			aList.Sort((a, b) => a.distance.CompareTo(b.distance));
			return aList.ToArray();
		}

		static IEnumerable<RaycastHit> Hits(Ray ray, float distance, int layerMask)
		{
			foreach (Object o in Engine.AllObjectsOfType(typeof(Collider), false))
			{
				Collider c = (Collider)o;
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				RaycastHit h;
				if (c.Raycast(ray, out h, distance)) yield return h;
			}
		}
	}
}
