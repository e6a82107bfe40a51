using UnityEngine;

public static class ColliderUtility
{
	/// <summary>
	/// Each component between min and max.
	/// </summary>
	public static Vector3 RandomVector3(float min, float max)
	{
		return new Vector3(Random.Range(min, max), Random.Range(min, max), Random.Range(min, max));
	}
}
