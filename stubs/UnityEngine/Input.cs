// Stand-in for the Unity engine: Input, Touch, TouchPhase, KeyCode (not Unity's code; written from the game's calls). Fed per frame by EngineHost.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled,
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		A = 97,
		D = 100,
		S = 115,
		W = 119,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public class Input
	{
		// As in Unity, the first touch also drives mouse button 0 and mousePosition.
		public static bool simulateMouseWithTouches = true;

		internal static Touch[] nextTouches = new Touch[0];
		static Touch[] _touches = new Touch[0];
		internal static bool mouseHeld;
		internal static Vector3 mousePos;
		static bool _held, _prevHeld;
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> nextKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

		public static int touchCount
		{
			get { return _touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return _touches[index];
		}

		public static Vector3 mousePosition
		{
			get
			{
				if (simulateMouseWithTouches && _touches.Length > 0)
					return new Vector3(_touches[0].position.x, _touches[0].position.y, 0f);
				return mousePos;
			}
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && _held && !_prevHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && !_held && _prevHeld;
		}

		public static float GetAxisRaw(string axisName)
		{
			return axes.TryGetValue(axisName, out var v) ? v : 0f;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return _keysDown.Contains(key);
		}

		// Start of a frame: take the touches and keys set for it, derive the mouse button edges.
		internal static void BeginFrame()
		{
			_touches = nextTouches;
			nextTouches = new Touch[0];
			_keysDown = new HashSet<KeyCode>(nextKeys);
			nextKeys.Clear();
			bool touchHeld = false;
			if (simulateMouseWithTouches)
				foreach (var t in _touches)
					if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
						touchHeld = true;
			_prevHeld = _held;
			_held = mouseHeld || touchHeld;
		}

		internal static void Reset()
		{
			nextTouches = _touches = new Touch[0];
			mouseHeld = _held = _prevHeld = false;
			mousePos = Vector3.zero;
			axes.Clear();
			nextKeys.Clear();
			_keysDown = new HashSet<KeyCode>();
		}
	}
}
