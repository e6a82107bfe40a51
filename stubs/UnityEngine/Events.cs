// Stand-in for the Unity engine: UnityEngine.Events UnityEvent and UnityAction (not Unity's code; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void Invoke()
		{
			foreach (var d in listeners.ToArray())
				((UnityAction)d)();
		}
	}
}
