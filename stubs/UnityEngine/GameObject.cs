// Stand-in for the Unity engine: GameObject (not Unity's code; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true;
		internal bool dontDestroy;
		Transform _transform;

		/// <summary>
		/// Any int is kept here, while Unity's layer setter accepts only 0 to 31 and rejects other
		/// values with an error.
		/// </summary>
		public int layer;
		/// <summary>
		/// Any string is accepted here, while setting a tag that is not defined throws in Unity.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			_transform = rect ? new RectTransform() : new Transform();
			Attach(_transform);
			EngineHost.objects.Add(this);
		}

		public Transform transform
		{
			get { return _transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return activeSelf_; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (var t = _transform; t != null; t = t.parent_)
					if (!t.gameObject.activeSelf_)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf_ == value)
				return;
			bool was = activeInHierarchy;
			activeSelf_ = value;
			if (was != activeInHierarchy)
				EngineHost.Cascade(this);
		}

		// Adds without any message (scene building, cloning).
		internal void Attach(Component c)
		{
			c.gameObject_ = this;
			components.Add(c);
			EngineHost.Register(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(_transform is RectTransform))
				{
					var rt = new RectTransform();
					rt.gameObject_ = this;
					rt.ReplaceTransform(_transform);
					components[components.IndexOf(_transform)] = rt;
					_transform.destroyed = true;
					_transform = rt;
				}
				return _transform;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			EngineHost.Refresh(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t && !c.destroyed)
					return t;
			return default(T);
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			if (!includeInactive && !activeInHierarchy)
				return default(T);
			var own = GetComponent<T>();
			if (own != null)
				return own;
			foreach (var child in _transform.children)
			{
				if (!includeInactive && !child.gameObject.activeSelf_)
					continue;
				var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			if (includeInactive || activeInHierarchy)
				Collect(list, includeInactive);
			return list.ToArray();
		}

		void Collect<T>(List<T> list, bool includeInactive)
		{
			foreach (var c in components)
				if (c is T t && !c.destroyed)
					list.Add(t);
			foreach (var child in _transform.children)
				if (includeInactive || child.gameObject.activeSelf_)
					child.gameObject.Collect(list, includeInactive);
		}

		// Calls the named method on every component of this object (not sent to inactive objects).
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy)
				return;
			bool received = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed)
					continue;
				var none = Messages.Find(c.GetType(), methodName);
				var one = value != null || none == null ? Messages.FindOneArg(c.GetType(), methodName, value) : null;
				if (one != null || none != null)
				{
					received = true;
					EngineHost.Call(c, one ?? none, value);
				}
			}
			if (!received)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// An active object by name, or by path ("a/b/c", or "/a/b" anchored at a root).
		public static GameObject Find(string name)
		{
			bool anchored = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var go in EngineHost.objects)
			{
				if (go.destroyed || go.name != parts[parts.Length - 1] || !go.activeInHierarchy)
					continue;
				var t = go._transform;
				int i = parts.Length - 2;
				for (; i >= 0; i--)
				{
					t = t.parent_;
					if (t == null || t.gameObject.name != parts[i])
						break;
				}
				if (i < 0 && (!anchored || t.parent_ == null))
					return go;
			}
			return null;
		}
	}
}
