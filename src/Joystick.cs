using UnityEngine;

/// <summary>
/// On-screen stick: the knob sits at delta times range from the centre.
/// </summary>
public class Joystick : MonoBehaviour
{
	public RectTransform knob;

	public float range = 50f;

	public Vector2 delta { get; private set; }

	public void SetDelta(Vector2 delta)
	{
		this.delta = delta;
		if (knob)
			knob.anchoredPosition = delta * range;
	}
}
