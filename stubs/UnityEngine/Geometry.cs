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

		public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y)
		{
		}

		public float x { get { return m_XMin; } set { m_XMin = value; } }
		public float y { get { return m_YMin; } set { m_YMin = value; } }
		public float width { get { return m_Width; } set { m_Width = value; } }
		public float height { get { return m_Height; } set { m_Height = value; } }
		public float xMin { get { return m_XMin; } }
		public float yMin { get { return m_YMin; } }
		public float xMax { get { return m_XMin + m_Width; } }
		public float yMax { get { return m_YMin + m_Height; } }
		public Vector2 position { get { return new Vector2(m_XMin, m_YMin); } set { m_XMin = value.x; m_YMin = value.y; } }
		public Vector2 size { get { return new Vector2(m_Width, m_Height); } set { m_Width = value.x; m_Height = value.y; } }
		public Vector2 center { get { return new Vector2(m_XMin + m_Width / 2f, m_YMin + m_Height / 2f); } }

		public bool Contains(Vector2 point)
		{
			return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
		}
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

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } }
		public Vector3 max { get { return m_Center + m_Extents; } }

		public bool Contains(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return point.x >= lo.x && point.x <= hi.x && point.y >= lo.y && point.y <= hi.y && point.z >= lo.z && point.z <= hi.z;
		}

		public bool Intersects(Bounds other)
		{
			Vector3 lo = min, hi = max, olo = other.min, ohi = other.max;
			return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
		}

		public void Encapsulate(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			lo = new Vector3(Math.Min(lo.x, point.x), Math.Min(lo.y, point.y), Math.Min(lo.z, point.z));
			hi = new Vector3(Math.Max(hi.x, point.x), Math.Max(hi.y, point.y), Math.Max(hi.z, point.z));
			m_Extents = (hi - lo) * 0.5f;
			m_Center = lo + m_Extents;
		}

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.min);
			Encapsulate(bounds.max);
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

		public Plane(Vector3 inNormal, float d)
		{
			m_Normal = inNormal.normalized;
			m_Distance = d;
		}

		public Vector3 normal { get { return m_Normal; } set { m_Normal = value; } }
		public float distance { get { return m_Distance; } set { m_Distance = value; } }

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

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	[Serializable]
	public struct LayerMask
	{
		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
	}

	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			var planes = new Plane[6];
			CalculateFrustumPlanes(camera, planes);
			return planes;
		}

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
