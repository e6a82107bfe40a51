using UnityEngine;

/// <summary>
/// On-screen stick: the knob sits at delta times range from the centre.
/// </summary>
public class Joystick : MonoBehaviour
{
	public RectTransform knob;

	public float range = 50f;

	public void SetDelta(Vector2 delta)
	{
		if (knob)
			knob.anchoredPosition = delta * range;
	}
}
