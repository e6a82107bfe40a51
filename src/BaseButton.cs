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
