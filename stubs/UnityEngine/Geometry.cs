// Stand-in for the Unity engine: Rect, Bounds, Plane, Ray, RaycastHit, LayerMask, GeometryUtility (not Unity's code; written from the game's calls).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Rect
	{
		float m_XMin, m_YMin, m_Width, m_Height;

		public Rect(float x, float y, float width, float height)
		{
			m_XMin = x;
			m_YMin = y;
			m_Width = width;
			m_Height = height;
		}

		public float x { get { return m_XMin; } }
		public float y { get { return m_YMin; } }
		public float width { get { return m_Width; } }
		public float height { get { return m_Height; } }
	}

	[Serializable]
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } }
		public Vector3 size { get { return m_Extents * 2f; } }
		public Vector3 extents { get { return m_Extents; } }
		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}
	}

	public struct Plane
	{
		Vector3 m_Normal;
		float m_Distance;

		public Plane(Vector3 inNormal, Vector3 inPoint)
		{
			m_Normal = inNormal.normalized;
			m_Distance = -Vector3.Dot(m_Normal, inPoint);
		}

		public Vector3 normal { get { return m_Normal; } }

		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(m_Normal, point) + m_Distance; }
	}

	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
	}

	/// <summary>
	/// Empty here, while Unity's RaycastHit reports the point, normal, distance and collider of the
	/// hit.
	/// </summary>
	public struct RaycastHit
	{
	}

	/// <summary>
	/// Empty here, while Unity's LayerMask wraps a 32-bit layer mask and converts to and from int.
	/// </summary>
	[Serializable]
	public struct LayerMask
	{
	}

	public static class GeometryUtility
	{
		// Order as Unity: left, right, bottom, top, near, far; normals point inside.
		public static void CalculateFrustumPlanes(Camera camera, Plane[] planes)
		{
			Vector3 p = camera.transform.position;
			Quaternion q = Quaternion.Euler(camera.transform.eulerAngles);
			Vector3 f = q * Vector3.forward, r = q * Vector3.right, u = q * Vector3.up;
			if (camera.orthographic)
			{
				float h = camera.orthographicSize, w = h * camera.aspect;
				planes[0] = new Plane(r, p - r * w);
				planes[1] = new Plane(-r, p + r * w);
				planes[2] = new Plane(u, p - u * h);
				planes[3] = new Plane(-u, p + u * h);
			}
			else
			{
				float th = (float)Math.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad), tw = th * camera.aspect;
				planes[0] = new Plane(r + f * tw, p);
				planes[1] = new Plane(-r + f * tw, p);
				planes[2] = new Plane(u + f * th, p);
				planes[3] = new Plane(-u + f * th, p);
			}
			planes[4] = new Plane(f, p + f * camera.nearClipPlane);
			planes[5] = new Plane(-f, p + f * camera.farClipPlane);
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 c = bounds.center, e = bounds.extents;
			foreach (var plane in planes)
			{
				Vector3 n = plane.normal;
				float radius = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
				if (plane.GetDistanceToPoint(c) + radius < 0f)
					return false;
			}
			return true;
		}
	}
}
