// Stand-in for the Unity engine: Component, Behaviour, MonoBehaviour, ScriptableObject, coroutines and yield instructions, attributes (not Unity's code; written from the game's calls).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject gameObject_;
		internal bool awoken, started, on;
		internal Messages messages_;

		internal Messages messages
		{
			get { return messages_ ?? (messages_ = Messages.Of(GetType())); }
		}

		public GameObject gameObject
		{
			get { return gameObject_; }
		}

		public Transform transform
		{
			get { return gameObject_.transform; }
		}

		public override string name
		{
			get { return gameObject_ != null ? gameObject_.name : base.name; }
		}

		public T GetComponent<T>()
		{
			return gameObject_.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return gameObject_.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return gameObject_.GetComponentsInChildren<T>(includeInactive);
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get { return enabledField; }
			set
			{
				if (enabledField == value)
					return;
				enabledField = value;
				EngineHost.Refresh(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return enabledField && gameObject_ != null && gameObject_.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartRoutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = value != null ? Messages.FindOneArg(GetType(), methodName, value) : null;
			object result = m != null ? EngineHost.Call(this, m, value) : null;
			if (m == null)
			{
				m = Messages.Find(GetType(), methodName);
				if (m == null)
				{
					Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
					return null;
				}
				result = EngineHost.Call(this, m);
			}
			return EngineHost.StartRoutine(this, result as IEnumerator);
		}

		public void StopAllCoroutines()
		{
			foreach (var co in EngineHost.routines)
				if (co.owner == this)
					co.done = true;
		}

		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			// A repeat rate of zero or below gives one call here, with no check. Unity treats zero
			// as a single Invoke but throws for any other rate of 0.00001 or below, negatives
			// included.
			EngineHost.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			foreach (var t in EngineHost.invokes)
				if (t.target == this)
					t.dead = true;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			var so = (T)Activator.CreateInstance(typeof(T), true);
			var awake = Messages.Find(typeof(T), "Awake");
			if (awake != null)
				EngineHost.Call(so, awake);
			var enable = Messages.Find(typeof(T), "OnEnable");
			if (enable != null)
				EngineHost.Call(so, enable);
			return so;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal int frame;
		internal bool atEnd;
		internal double until;
		internal bool done;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame
	{
	}

	/// <summary>
	/// Unlike Unity's, this CustomYieldInstruction is not an IEnumerator, and coroutines here poll
	/// keepWaiting directly instead of stepping it with MoveNext.
	/// </summary>
	public abstract class CustomYieldInstruction
	{
		public abstract bool keepWaiting { get; }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		double _until;

		public WaitForSecondsRealtime(float time)
		{
			_until = Time.realtime + time;
		}

		public override bool keepWaiting
		{
			get { return Time.realtime < _until - 1e-5; }
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute
	{
	}

	public sealed class HideInInspector : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute
	{
	}

	// The engine messages of a component type, found by reflection (public or private, inherited).
	internal sealed class Messages
	{
		public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnCollisionEnter;
		public bool OnCollisionEnterTakesArg;

		static readonly Dictionary<Type, Messages> _cache = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string), MethodInfo> _byName = new Dictionary<(Type, string), MethodInfo>();

		public static Messages Of(Type t)
		{
			if (_cache.TryGetValue(t, out var m))
				return m;
			// Only these messages are looked up. Unity also sends LateUpdate, FixedUpdate,
			// OnDestroy and other callbacks, which have no entry here.
			m = new Messages
			{
				Awake = Find(t, "Awake"),
				OnEnable = Find(t, "OnEnable"),
				Start = Find(t, "Start"),
				Update = Find(t, "Update"),
				OnDisable = Find(t, "OnDisable"),
			};
			m.OnCollisionEnter = FindOneArg(t, "OnCollisionEnter", typeof(Collision));
			m.OnCollisionEnterTakesArg = m.OnCollisionEnter != null;
			if (m.OnCollisionEnter == null)
				m.OnCollisionEnter = Find(t, "OnCollisionEnter");
			_cache[t] = m;
			return m;
		}

		const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// The parameterless instance method of that name, most derived first.
		public static MethodInfo Find(Type type, string name)
		{
			if (_byName.TryGetValue((type, name), out var found))
				return found;
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
			{
				foreach (var m in t.GetMethods(Flags))
					if (m.Name == name && m.GetParameters().Length == 0 && !m.IsGenericMethodDefinition)
					{
						found = m;
						break;
					}
				if (found != null)
					break;
			}
			_byName[(type, name)] = found;
			return found;
		}

		// A one-parameter instance method of that name that accepts the value (or the type).
		public static MethodInfo FindOneArg(Type type, string name, object valueOrType)
		{
			var vt = valueOrType as Type ?? valueOrType?.GetType();
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var m in t.GetMethods(Flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition)
						continue;
					var ps = m.GetParameters();
					if (ps.Length == 1 && (vt == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(vt)))
						return m;
				}
			return null;
		}
	}
}
