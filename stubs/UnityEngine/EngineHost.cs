// Stand-in for the Unity engine: the host side (not Unity API): settings, scenes, the frame loop, messages, coroutines, invokes, input feed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static string Platform = "editor";
		public static SystemLanguage Language = SystemLanguage.English;
		public static int ScreenWidth = 1080, ScreenHeight = 1920;
		public static float Dpi = 420;
		public static List<string> InstalledPackages = new List<string>();
		public static string DataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "unity-standin-data")).FullName;

		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static List<Action> _later = new List<Action>();
		static List<Component> _startQueue = new List<Component>();
		static bool _building;
		static bool _atEndOfFrame;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> updatables = new List<Component>();
		internal static readonly List<Collider2D> colliders2D = new List<Collider2D>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<InvokeTimer> invokes = new List<InvokeTimer>();
		internal static readonly List<Object> toDestroy = new List<Object>();
		internal static string pendingScene;

		public static void RegisterScene(string name, Action build)
		{
			_scenes[name] = build;
		}

		// Loads now: destroys all but DontDestroyOnLoad objects, builds, then Awake/OnEnable.
		public static void LoadScene(string name)
		{
			if (!_scenes.TryGetValue(name, out var build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var root in Roots)
				if (!root.dontDestroy)
					DestroyObject(root, true);
			toDestroy.RemoveAll(o => o.destroyed);
			_building = true;
			try
			{
				build();
			}
			finally
			{
				_building = false;
			}
			foreach (var root in Roots)
				Cascade(root);
		}

		public static void Later(Action a)
		{
			_later.Add(a);
		}

		public static List<GameObject> Roots
		{
			get
			{
				var list = new List<GameObject>();
				foreach (var go in objects)
					if (!go.destroyed && go.transform.parent_ == null)
						list.Add(go);
				return list;
			}
		}

		// One frame.
		public static void Step(float dt)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			updatables.RemoveAll(c => c.destroyed);

			var later = _later;
			_later = new List<Action>();
			foreach (var a in later)
			{
				try
				{
					a();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}

			var starts = _startQueue;
			_startQueue = new List<Component>();
			foreach (var c in starts)
			{
				if (c.destroyed || c.started || !c.on)
					continue;
				c.started = true;
				Send(c, c.messages.Start);
			}

			foreach (var c in updatables.ToArray())
				if (Ready(c) && c.messages.Update != null)
					Send(c, c.messages.Update);

			RunRoutines();
			RunInvokes();
			// Physics runs once per frame with the scaled frame delta, after Update and
			// coroutines. Unity steps physics at a fixed timestep before Update, zero or more
			// times a frame.
			Physics.Step(Time.deltaTime);

			_atEndOfFrame = true;
			RunRoutines();
			_atEndOfFrame = false;
			routines.RemoveAll(co => co.done);

			// Queued destruction happens only after the end-of-frame coroutines have run. Unity
			// destroys before rendering, so before WaitForEndOfFrame resumes.
			for (int guard = 0; toDestroy.Count > 0 && guard < 10; guard++)
			{
				var batch = toDestroy.ToArray();
				toDestroy.Clear();
				foreach (var o in batch)
					DestroyNow(o);
			}

			if (pendingScene != null)
			{
				var name = pendingScene;
				pendingScene = null;
				LoadScene(name);
			}
		}

		// Destroys everything silently and clears time, input, timers and queues; keeps scenes and settings.
		public static void Reset()
		{
			foreach (var go in objects)
			{
				go.destroyed = true;
				foreach (var c in go.components)
					c.destroyed = true;
			}
			objects.Clear();
			updatables.Clear();
			colliders2D.Clear();
			routines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			_later.Clear();
			_startQueue.Clear();
			pendingScene = null;
			_building = false;
			Physics.Reset();
			Time.Reset();
			Input.Reset();
			Directory.CreateDirectory(DataPath);
			PlayerPrefs.Reload();
		}

		public static void SetTouches(params Touch[] touches)
		{
			Input.nextTouches = touches != null ? (Touch[])touches.Clone() : new Touch[0];
		}

		public static void SetMouse(bool held, Vector3 position)
		{
			Input.mouseHeld = held;
			Input.mousePos = position;
		}

		public static void SetAxis(string axis, float value)
		{
			Input.axes[axis] = value;
		}

		public static void PressKey(KeyCode key)
		{
			Input.nextKeys.Add(key);
		}

		// Pointer down, up and click, each to the first object from target up its parents that handles it.
		public static void Click(GameObject target)
		{
			if (target == null || !target.activeInHierarchy)
				return;
			var data = new PointerEventData();
			Bubble<IPointerDownHandler>(target, h => h.OnPointerDown(data));
			Bubble<IPointerUpHandler>(target, h => h.OnPointerUp(data));
			Bubble<IPointerClickHandler>(target, h => h.OnPointerClick(data));
		}

		static void Bubble<T>(GameObject target, Action<T> send)
		{
			for (var t = target.transform; t != null; t = t.parent_)
			{
				bool handled = false;
				foreach (var c in t.gameObject.components.ToArray())
				{
					if (!(c is T h) || c.destroyed || (c is Behaviour b && !b.isActiveAndEnabled))
						continue;
					handled = true;
					try
					{
						send(h);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
				if (handled)
					return;
			}
		}

		// ---- messages ----

		internal static void Register(Component c)
		{
			if (c is Collider col)
				Physics.colliders.Add(col);
			else if (c is Rigidbody rb)
				Physics.bodies.Add(rb);
			else if (c is Collider2D c2)
				colliders2D.Add(c2);
			if (c.messages.Update != null)
				updatables.Add(c);
		}

		static bool Ready(Component c)
		{
			return !c.destroyed && c.on && c.started;
		}

		internal static object Call(object target, MethodInfo m, params object[] args)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				return null;
			}
		}

		static void Send(Component c, MethodInfo m, params object[] args)
		{
			if (m == null)
				return;
			if (Call(c, m, args) is IEnumerator e && c is MonoBehaviour mb && !c.destroyed)
				StartRoutine(mb, e);
		}

		// Brings a component's state in line with its object and enabled flag: Awake once the object
		// is active, OnEnable/OnDisable on changes, Start queued, coroutines stopped on deactivation.
		internal static void Refresh(Component c)
		{
			var go = c.gameObject;
			if (_building || c.destroyed || go == null)
				return;
			if (!go.activeInHierarchy)
			{
				if (c.on)
				{
					c.on = false;
					Send(c, c.messages.OnDisable);
				}
				if (c is MonoBehaviour mb)
					foreach (var co in routines)
						if (co.owner == mb)
							co.done = true;
				return;
			}
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, c.messages.Awake);
				if (c.destroyed || !go.activeInHierarchy)
					return;
			}
			bool want = !(c is Behaviour b) || b.enabledField;
			if (want && !c.on)
			{
				c.on = true;
				if (!c.started)
					_startQueue.Add(c);
				Send(c, c.messages.OnEnable);
			}
			else if (!want && c.on)
			{
				c.on = false;
				Send(c, c.messages.OnDisable);
			}
		}

		// Refreshes an object and every descendant whose own flag is set (after its active state changed).
		internal static void Cascade(GameObject go)
		{
			if (_building || go.destroyed)
				return;
			foreach (var c in go.components.ToArray())
				Refresh(c);
			foreach (var child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf_)
					Cascade(child.gameObject);
		}

		internal static void SendCollision(GameObject go, Collision collision)
		{
			foreach (var c in go.components.ToArray())
			{
				var m = c.messages;
				if (m.OnCollisionEnter != null && !c.destroyed)
				{
					if (m.OnCollisionEnterTakesArg)
						Send(c, m.OnCollisionEnter, collision);
					else
						Send(c, m.OnCollisionEnter);
				}
			}
		}

		// ---- destroy ----

		static void DestroyNow(Object o)
		{
			// No destroy path here sends OnDestroy. Unity calls OnDestroy on destroyed
			// MonoBehaviours that were awoken, and on ScriptableObjects.
			if (o.destroyed)
				return;
			// Destroying a Transform here destroys its whole object, while Unity refuses, logs an
			// error and leaves the object in place.
			if (o is GameObject go)
				DestroyObject(go, true);
			else if (o is Transform t)
				DestroyObject(t.gameObject, true);
			else if (o is Component c)
			{
				if (c.on)
				{
					c.on = false;
					Send(c, c.messages.OnDisable);
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			else
			{
				var m = Messages.Find(o.GetType(), "OnDisable");
				if (m != null)
					Call(o, m);
				o.destroyed = true;
			}
		}

		static void DestroyObject(GameObject go, bool messages)
		{
			if (go.destroyed)
				return;
			var t = go.transform;
			if (t.parent_ != null)
			{
				t.parent_.children.Remove(t);
				t.parent_ = null;
			}
			var all = new List<GameObject>();
			CollectTree(go, all);
			if (messages)
			{
				foreach (var g in all)
					foreach (var c in g.components.ToArray())
						if (c.on && !c.destroyed)
						{
							c.on = false;
							Send(c, c.messages.OnDisable);
						}
			}
			foreach (var g in all)
			{
				g.destroyed = true;
				foreach (var c in g.components)
					c.destroyed = true;
			}
			objects.RemoveAll(g => g.destroyed);
		}

		static void CollectTree(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (var child in go.transform.children)
				CollectTree(child.gameObject, all);
		}

		// ---- coroutines ----

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null || owner.destroyed)
				return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner };
			co.stack.Push(routine);
			routines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine up to its next yield; a yielded IEnumerator runs nested.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.stack.Count == 0)
				{
					co.done = true;
					break;
				}
				var top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.done = true;
					break;
				}
				if (co.done)
					break;
				if (!more)
				{
					co.stack.Pop();
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator nested && !(y is CustomYieldInstruction))
				{
					co.stack.Push(nested);
					continue;
				}
				co.wait = y;
				co.frame = Time.frameCount;
				co.atEnd = _atEndOfFrame;
				if (y is WaitForSeconds w)
					co.until = Time.time_ + w.seconds;
				break;
			}
		}

		static void RunRoutines()
		{
			foreach (var co in routines.ToArray())
			{
				if (co.done)
					continue;
				if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
				{
					co.done = true;
					continue;
				}
				if (Due(co))
					Advance(co);
			}
		}

		static bool Due(Coroutine co)
		{
			var w = co.wait;
			if (w is WaitForEndOfFrame)
				return _atEndOfFrame && !(co.atEnd && co.frame == Time.frameCount);
			if (_atEndOfFrame)
				return false;
			if (w is Coroutine other)
				return other.done;
			if (co.frame == Time.frameCount)
				return false;
			if (w is WaitForSeconds)
				return Time.time_ >= co.until - 1e-5;
			if (w is CustomYieldInstruction custom)
			{
				try
				{
					return !custom.keepWaiting;
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					return true;
				}
			}
			return true;
		}

		// ---- Invoke ----

		internal sealed class InvokeTimer
		{
			public MonoBehaviour target;
			public MethodInfo method;
			public double at;
			public float repeat;
			public bool dead;
		}

		internal static void AddInvoke(MonoBehaviour target, string name, float time, float repeat)
		{
			var m = Messages.Find(target.GetType(), name);
			if (m == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + name + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeTimer { target = target, method = m, at = Time.time_ + time, repeat = repeat });
		}

		// Due timers fire in scaled time, also on disabled components and inactive objects.
		static void RunInvokes()
		{
			foreach (var t in invokes.ToArray())
			{
				if (t.dead)
					continue;
				if (t.target.destroyed)
				{
					t.dead = true;
					continue;
				}
				if (Time.time_ < t.at - 1e-5)
					continue;
				if (t.repeat > 0f)
					t.at += t.repeat;
				else
					t.dead = true;
				Call(t.target, t.method);
			}
			invokes.RemoveAll(t => t.dead);
		}
	}
}
