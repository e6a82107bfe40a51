using UnityEngine;

/// <summary>
/// Saved pose of a body. Unlike Rigidbody2DPositionSaver, Restore leaves isKinematic as the caller
/// set it.
/// </summary>
public class RigidbodyPosition : HandyUtilities.PositionSaver
{
	public RigidbodyPosition(Rigidbody body) : base(body.transform)
	{
	}

	public void RestoreParent()
	{
		transform.SetParent(parent);
	}
}
