// Stand-in for Unity's Ray and RaycastHit (UnityEngine), for running the game off-engine.
namespace UnityEngine
{
	public struct Ray
	{
		Vector3 mOrigin, mDirection;

		public Ray(Vector3 origin, Vector3 direction)
		{
			mOrigin = origin;
			mDirection = direction.normalized;
		}

		public Vector3 origin { get { return mOrigin; } set { mOrigin = value; } }
		public Vector3 direction { get { return mDirection; } set { mDirection = value.normalized; } }

		public Vector3 GetPoint(float distance) { return mOrigin + mDirection * distance; }

		public override string ToString() { return string.Format("Origin: {0}, Dir: {1}", mOrigin, mDirection); }
	}

	public struct RaycastHit
	{
		internal Collider mCollider;

		public Vector3 point { get; set; }
		public Vector3 normal { get; set; }
		public float distance { get; set; }
		public Collider collider { get { return mCollider; } }
		/// <summary>
		/// Always the collider's Transform here; Unity returns the attached Rigidbody's Transform
		/// when there is one.
		/// </summary>
		public Transform transform { get { return mCollider == null ? null : mCollider.transform; } }
	}
}
