// Stand-in for the Unity engine: UnityEngine.Events UnityEvent and UnityAction (not Unity's code; written from the game's calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public abstract class UnityEventBase
	{
		internal readonly List<Delegate> listeners = new List<Delegate>();

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}
	}

	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction call)
		{
			listeners.RemoveAll(d => d.Equals(call));
		}

		public void Invoke()
		{
			foreach (var d in listeners.ToArray())
				((UnityAction)d)();
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void RemoveListener(UnityAction<T0> call)
		{
			listeners.RemoveAll(d => d.Equals(call));
		}

		public void Invoke(T0 arg0)
		{
			foreach (var d in listeners.ToArray())
				((UnityAction<T0>)d)(arg0);
		}
	}
}
