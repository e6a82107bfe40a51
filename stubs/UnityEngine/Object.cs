// Stand-in for the Unity engine: Object (not Unity's code; written from the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int _nextId;
		internal readonly int id = ++_nextId;
		internal bool destroyed;
		internal bool destroyQueued;
		string _name = "";

		public virtual string name
		{
			get { return _name; }
			set { _name = value; }
		}

		public override bool Equals(object other)
		{
			if (other is Object o)
				return this == o;
			return other == null && destroyed;
		}

		public override int GetHashCode()
		{
			return id;
		}

		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn)
				return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		// Destroyed at the end of the frame, after OnDisable.
		public static void Destroy(Object obj)
		{
			if (IsNull(obj) || obj.destroyQueued)
				return;
			obj.destroyQueued = true;
			EngineHost.toDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (target is Component c)
				c.gameObject.dontDestroy = true;
			else if (target is GameObject go)
				go.dontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (var go in EngineHost.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (var c in go.components)
						if (c is T t && !c.destroyed)
							return t;
			return null;
		}

		public static T[] FindObjectsOfType<T>(bool includeInactive = false) where T : Object
		{
			var list = new List<T>();
			foreach (var go in EngineHost.objects)
				if (!go.destroyed && (includeInactive || go.activeInHierarchy))
					foreach (var c in go.components)
						if (c is T t && !c.destroyed)
							list.Add(t);
			return list.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return Instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Clone(original, parent);
		}

		// Clones the whole hierarchy of a GameObject (or of a component's GameObject) and copies every
		// component field shallowly, remapping references into the source hierarchy to the clone.
		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original is GameObject g ? g : original is Component oc ? oc.gameObject : null;
			// Any other Object, such as a ScriptableObject, throws here, unlike Unity, whose
			// Instantiate clones those too.
			if (srcRoot == null)
				throw new NotSupportedException("Instantiate of " + original.GetType().Name);
			var map = new Dictionary<Object, Object>();
			var pairs = new List<KeyValuePair<Component, Component>>();
			var clone = CloneTree(srcRoot, map, pairs);
			clone.name = srcRoot.name + "(Clone)";
			foreach (var p in pairs)
				CopyFields(p.Key, p.Value, map);
			var t = clone.transform;
			t.SetParent(parent, false);
			if (parent == null)
			{
				t.localPosition = srcRoot.transform.position;
				t.localRotation = srcRoot.transform.rotation;
			}
			EngineHost.Cascade(clone);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			var go = new GameObject(src.name, src.transform is RectTransform);
			go.activeSelf_ = src.activeSelf;
			go.layer = src.layer;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.CopyPoseFrom(src.transform);
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed)
					continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(nc);
				if (c is Behaviour b)
					((Behaviour)nc).enabledField = b.enabledField;
				map[c] = nc;
				pairs.Add(new KeyValuePair<Component, Component>(c, nc));
			}
			foreach (var child in src.transform.children)
			{
				var cg = CloneTree(child.gameObject, map, pairs);
				cg.transform.SetParent(go.transform, false);
			}
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> _fields = new Dictionary<Type, List<FieldInfo>>();

		static List<FieldInfo> FieldsOf(Type type)
		{
			if (_fields.TryGetValue(type, out var list))
				return list;
			list = new List<FieldInfo>();
			// Every instance field is gathered, including private and unserialized ones. Unity
			// copies only serialized fields and leaves the rest at their initial values.
			for (var t = type; t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
						list.Add(f);
			_fields[type] = list;
			return list;
		}

		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			foreach (var f in FieldsOf(src.GetType()))
				f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o)
				return map.TryGetValue(o, out var m) ? m : o;
			// An event is replaced by a new empty one, so its persistent listeners are lost,
			// unlike Unity, which copies them.
			if (v is Events.UnityEventBase)
				return Activator.CreateInstance(v.GetType());
			if (v is Array a && a.Rank == 1)
			{
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					na.SetValue(Remap(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(v.GetType());
				foreach (var e in l)
					nl.Add(Remap(e, map));
				return nl;
			}
			// Other references, such as instances of serializable classes, stay shared with the
			// source, unlike Unity, which gives the clone its own copies.
			return v;
		}
	}
}
