using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Parameterless callback raised for the event types below.
/// </summary>
public delegate void BaseButtonEvent();
public enum BaseButtonEventType
{
    Drag,
    Click,
    MouseExit,
    MouseEnter,
    MouseUp,
    BeginDrag,
    EndDrag,
}

/// <summary>
/// A pointer-driven button: AddListener registers a callback for one event type, and a click or a
/// pointer up raises the callbacks of its type. It takes the press, as the pointer up goes to the
/// object that took it, and so a press on it never reaches a handler behind it.
/// </summary>
public class BaseButton : MonoBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler
{
	readonly Dictionary<BaseButtonEventType, BaseButtonEvent> _listeners = new Dictionary<BaseButtonEventType, BaseButtonEvent>();

	public void AddListener(BaseButtonEvent listener, BaseButtonEventType type = BaseButtonEventType.Click)
	{
		BaseButtonEvent current;
		_listeners.TryGetValue(type, out current);
		_listeners[type] = current + listener;
	}

	void Raise(BaseButtonEventType type)
	{
		BaseButtonEvent listener;
		if (_listeners.TryGetValue(type, out listener))
			listener();
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		Raise(BaseButtonEventType.Click);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Raise(BaseButtonEventType.MouseUp);
	}
}
