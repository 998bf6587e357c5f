// Stand-in for Unity's Camera (UnityEngine), for running the game off-engine: keeps its settings and does the projection
// math for the 640x960 screen; draws nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4,
	}

	public class Camera : Behaviour
	{
		float mAspect = -1f;

		public float fieldOfView { get; set; } = 60f;
		public float fov { get { return fieldOfView; } set { fieldOfView = value; } }
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public bool isOrthoGraphic { get { return orthographic; } set { orthographic = value; } }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);

		// The part of the screen it draws to, in 0..1 of the screen.
		public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

		public Rect pixelRect
		{
			get
			{
				Rect r = rect;
				return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
			}
			set { rect = new Rect(value.x / Screen.width, value.y / Screen.height, value.width / Screen.width, value.height / Screen.height); }
		}

		public int pixelWidth { get { return (int)pixelRect.width; } }
		public int pixelHeight { get { return (int)pixelRect.height; } }

		// Width over height: the pixel rect's unless set.
		public float aspect
		{
			get
			{
				if (mAspect > 0f) return mAspect;
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
			set { mAspect = value; }
		}

		// The enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> aList = new List<Camera>();
				foreach (Object o in Engine.AllObjectsOfType(typeof(Camera), false))
				{
					Camera c = (Camera)o;
					if (c.enabled) aList.Add(c);
				}
				return aList.ToArray();
			}
		}

		// The first enabled camera tagged MainCamera, else the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera[] aAll = allCameras;
				foreach (Camera c in aAll)
					if (c.CompareTag("MainCamera")) return c;
				return aAll.Length > 0 ? aAll[0] : null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		// ---- projection ----
		// Half the view's height and width at distance 1 (perspective) or in world units (orthographic).
		void HalfExtents(float iDistance, out float oHalfW, out float oHalfH)
		{
			oHalfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * iDistance;
			oHalfW = oHalfH * aspect;
		}

		// Camera space: x right, y up, z the distance in front of the camera.
		Vector3 ToCameraSpace(Vector3 iWorld)
		{
			Transform t = transform;
			return Quaternion.Inverse(t.rotation) * (iWorld - t.position);
		}

		Vector3 FromCameraSpace(Vector3 iLocal)
		{
			Transform t = transform;
			return t.position + t.rotation * iLocal;
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 c = ToCameraSpace(position);
			float w, h;
			HalfExtents(orthographic ? 1f : c.z, out w, out h);
			if (w == 0f || h == 0f) return new Vector3(0.5f, 0.5f, c.z);
			return new Vector3(0.5f + c.x / (2f * w), 0.5f + c.y / (2f * h), c.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float w, h;
			HalfExtents(position.z, out w, out h);
			return FromCameraSpace(new Vector3((position.x - 0.5f) * 2f * w, (position.y - 0.5f) * 2f * h, position.z));
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3((position.x - r.x) / r.width, (position.y - r.y) / r.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			Rect r = pixelRect;
			return new Vector3(r.x + position.x * r.width, r.y + position.y * r.height, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }
		public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

		// From the near plane through the screen point.
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 v = ScreenToViewportPoint(position);
			Vector3 aNear = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
			if (orthographic) return new Ray(aNear, transform.rotation * Vector3.forward);
			Vector3 aFar = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane + 1f));
			return new Ray(aNear, aFar - aNear);
		}
	}
}
