// Stand-in for the Unity engine: Transform and RectTransform (not Unity's code; written from the game's calls).
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each transform's local position, rotation and scale with links to its parent and
	/// children, and derives world values by walking up through the parents; RectTransform adds
	/// size, anchors and pivot for UI layout.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();
		internal Vector3 localPosition_ = Vector3.zero;
		internal Quaternion localRotation_ = Quaternion.identity;
		internal Vector3 localScale_ = Vector3.one;

		internal Transform()
		{
		}

		public Transform parent
		{
			get { return parent_; }
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parent_)
				return;
			for (var t = p; t != null; t = t.parent_)
				if (t == this)
					return;
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			if (parent_ != null)
				parent_.children.Remove(this);
			parent_ = p;
			if (p != null)
				p.children.Add(this);
			if (worldPositionStays)
			{
				localPosition = p != null ? p.InverseTransformPoint(pos) : pos;
				rotation = rot;
				var ps = p != null ? p.lossyScale : Vector3.one;
				localScale_ = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (was != gameObject.activeInHierarchy)
				EngineHost.Cascade(gameObject);
		}

		static float Div(float a, float b)
		{
			return b == 0f ? 0f : a / b;
		}

		public Vector3 localPosition
		{
			get { return localPosition_; }
			set { localPosition_ = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotation_; }
			set { localRotation_ = value; }
		}

		public Vector3 localScale
		{
			get { return localScale_; }
			set { localScale_ = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotation_.eulerAngles; }
			set { localRotation_ = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parent_ != null ? parent_.TransformPoint(localPosition_) : localPosition_; }
			set { localPosition = parent_ != null ? parent_.InverseTransformPoint(value) : value; }
		}

		public Quaternion rotation
		{
			get { return parent_ != null ? parent_.rotation * localRotation_ : localRotation_; }
			set { localRotation_ = parent_ != null ? Quaternion.Inverse(parent_.rotation) * value : value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return parent_ != null ? Vector3.Scale(parent_.lossyScale, localScale_) : localScale_; }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			var local = localPosition_ + localRotation_ * Vector3.Scale(localScale_, p);
			return parent_ != null ? parent_.TransformPoint(local) : local;
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var local = parent_ != null ? parent_.InverseTransformPoint(p) : p;
			var v = Quaternion.Inverse(localRotation_) * (local - localPosition_);
			return new Vector3(Div(v.x, localScale_.x), Div(v.y, localScale_.y), Div(v.z, localScale_.z));
		}

		public Vector3 TransformDirection(Vector3 d)
		{
			return rotation * d;
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation_ = localRotation_ * Quaternion.Euler(eulers);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			localRotation_ = localRotation_ * Quaternion.AngleAxis(angle, axis);
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException in this stub,
			// where Unity throws a UnityException.
			return children[index];
		}

		// A child by name or by path ("a/b"), inactive ones included.
		public Transform Find(string path)
		{
			var t = this;
			foreach (var part in path.Split('/'))
			{
				Transform next = null;
				foreach (var c in t.children)
					if (c.gameObject.name == part)
					{
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place in this stub, whereas Unity also reorders root
			// objects among the scene's roots.
			if (parent_ == null)
				return;
			var list = parent_.children;
			list.Remove(this);
			list.Insert(Mathf.Clamp(index, 0, list.Count), this);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		internal virtual void CopyPoseFrom(Transform src)
		{
			localPosition_ = src.localPosition_;
			localRotation_ = src.localRotation_;
			localScale_ = src.localScale_;
		}

		// Takes the place of another transform (AddComponent<RectTransform>).
		internal void ReplaceTransform(Transform old)
		{
			CopyPoseFrom(old);
			parent_ = old.parent_;
			if (parent_ != null)
				parent_.children[parent_.children.IndexOf(old)] = this;
			foreach (var c in old.children)
			{
				c.parent_ = this;
				children.Add(c);
			}
			old.children.Clear();
			old.parent_ = null;
		}
	}

	public sealed class RectTransform : Transform
	{
		Vector2 _sizeDelta = new Vector2(100f, 100f);
		Vector2 _anchorMin = new Vector2(0.5f, 0.5f);
		Vector2 _anchorMax = new Vector2(0.5f, 0.5f);
		Vector2 _pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform()
		{
		}

		public Vector2 sizeDelta
		{
			get { return _sizeDelta; }
			set { _sizeDelta = value; }
		}

		// The local rectangle: size from sizeDelta and the anchors' share of the parent's rect.
		public Rect rect
		{
			get
			{
				float w = _sizeDelta.x, h = _sizeDelta.y;
				if (parent_ is RectTransform p)
				{
					var pr = p.rect;
					w += (_anchorMax.x - _anchorMin.x) * pr.width;
					h += (_anchorMax.y - _anchorMin.y) * pr.height;
				}
				return new Rect(-_pivot.x * w, -_pivot.y * h, w, h);
			}
		}

		// The anchor reference point in the parent's local space.
		Vector2 AnchorPoint()
		{
			if (!(parent_ is RectTransform p))
				return Vector2.zero;
			var pr = p.rect;
			float ax = _anchorMin.x + (_anchorMax.x - _anchorMin.x) * _pivot.x;
			float ay = _anchorMin.y + (_anchorMax.y - _anchorMin.y) * _pivot.y;
			return new Vector2(pr.x + ax * pr.width, pr.y + ay * pr.height);
		}

		public Vector2 anchoredPosition
		{
			get
			{
				var a = AnchorPoint();
				return new Vector2(localPosition_.x - a.x, localPosition_.y - a.y);
			}
			set
			{
				var a = AnchorPoint();
				localPosition_ = new Vector3(a.x + value.x, a.y + value.y, localPosition_.z);
			}
		}

		internal override void CopyPoseFrom(Transform src)
		{
			base.CopyPoseFrom(src);
			if (src is RectTransform r)
			{
				_sizeDelta = r._sizeDelta;
				_anchorMin = r._anchorMin;
				_anchorMax = r._anchorMax;
				_pivot = r._pivot;
			}
		}
	}
}
