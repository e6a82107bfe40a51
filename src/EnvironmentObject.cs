using UnityEngine;

/// <summary>
/// Base of the pooled world objects. Init caches the transform and the renderers that isVisible
/// switches.
/// </summary>
public class EnvironmentObject : MonoBehaviour
{
	Renderer[] _renderers;

	public Transform cachedTransform { get; private set; }

	public bool isActive { get; set; }

	public bool isVisible
	{
		set
		{
			foreach (var r in _renderers)
			{
				r.enabled = value;
			}
		}
	}

	public virtual void Init()
	{
		cachedTransform = transform;
		_renderers = GetComponentsInChildren<Renderer>();
	}
}
