using System;

/// <summary>
/// Listeners run in the order they were added when the event is raised.
/// </summary>
public class GameEvent
{
	event Action _listeners;

	public void AddListener(Action listener)
	{
		_listeners += listener;
	}

	public void RaiseEvent()
	{
		if (_listeners != null)
			_listeners();
	}
}

public class GameEvent<T>
{
	event Action<T> _listeners;

	public void AddListener(Action<T> listener)
	{
		_listeners += listener;
	}

	public void RaiseEvent(T value)
	{
		if (_listeners != null)
			_listeners(value);
	}
}

public class GameEvent<T1, T2>
{
	event Action<T1, T2> _listeners;

	public void RaiseEvent(T1 value1, T2 value2)
	{
		if (_listeners != null)
			_listeners(value1, value2);
	}
}
