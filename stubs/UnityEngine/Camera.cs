// Stand-in for Unity's Camera and ray casts: orthographic and perspective projections against
// the host's screen size, and rays tested against the boxes of enabled colliders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public float depth;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		public static Camera main
		{
			get
			{
				// Takes the tagged object's camera without checking that it is enabled, where
				// Unity gives the first enabled camera tagged MainCamera.
				GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
				return go != null ? go.camera : null;
			}
		}

		public static Camera[] allCameras
		{
			get
			{
				var list = new List<Camera>();
				foreach (Camera c in Object.FindObjectsOfType<Camera>())
					if (c.enabled)
						list.Add(c);
				return list.ToArray();
			}
		}

		Rect pixelRect
		{
			get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
		}

		public float aspect
		{
			get
			{
				Rect r = pixelRect;
				return r.height > 0f ? r.width / r.height : 1f;
			}
		}

		// Half the view's height and width at the given depth in front of the camera.
		void HalfSize(float z, out float halfW, out float halfH)
		{
			halfH = orthographic ? orthographicSize : z * (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			halfW = halfH * aspect;
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Rect r = pixelRect;
			float vx = (position.x - r.x) / r.width * 2f - 1f;
			float vy = (position.y - r.y) / r.height * 2f - 1f;
			HalfSize(position.z, out float halfW, out float halfH);
			return transform.position + transform.rotation * new Vector3(vx * halfW, vy * halfH, position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			HalfSize(local.z, out float halfW, out float halfH);
			Rect r = pixelRect;
			float vx = halfW != 0f ? local.x / halfW : 0f;
			float vy = halfH != 0f ? local.y / halfH : 0f;
			return new Vector3(r.x + (vx + 1f) * 0.5f * r.width, r.y + (vy + 1f) * 0.5f * r.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			if (orthographic)
				return new Ray(near, transform.forward);
			return new Ray(transform.position, near - transform.position);
		}
	}

	public struct LayerMask
	{
		int m_Mask;

		public int value
		{
			get { return m_Mask; }
			set { m_Mask = value; }
		}

		public static implicit operator int(LayerMask mask)
		{
			return mask.m_Mask;
		}

		public static implicit operator LayerMask(int mask)
		{
			return new LayerMask { m_Mask = mask };
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		// Ray against this collider's box, in its local space; the distance is in world units.
		internal bool Raycast(Ray ray, float maxDistance, out RaycastHit hit)
		{
			hit = new RaycastHit();
			// Any collider, not only a BoxCollider, is tested as this box of center and size,
			// where Unity gives each collider type its own shape.
			Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o;
			float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { size.x * 0.5f, size.y * 0.5f, size.z * 0.5f };
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(ds[i]) < 1e-8f)
				{
					if (os[i] < -hs[i] || os[i] > hs[i])
						return false;
					continue;
				}
				float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
				tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
				tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
			}
			if (tMax < tMin || tMax < 0f)
				return false;
			float t = Mathf.Max(tMin, 0f);
			hit.point = ray.origin + ray.direction * t;
			hit.distance = t;
			hit.collider = this;
			return t <= maxDistance;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public void MovePosition(Vector3 position)
		{
			// Moves the transform at once, where Unity moves the body during the next physics
			// step.
			transform.position = position;
		}
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~4;

		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			var ray = new Ray(origin, direction);
			var hits = new List<RaycastHit>();
			foreach (Collider c in Object.FindObjectsOfType<Collider>())
				if (c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Raycast(ray, distance, out RaycastHit hit))
					hits.Add(hit);
			return hits.ToArray();
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit hit in RaycastAll(origin, direction, distance, layerMask))
				if (!found || hit.distance < hitInfo.distance)
				{
					hitInfo = hit;
					found = true;
				}
			return found;
		}
	}
}
