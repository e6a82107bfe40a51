using UnityEngine;

public static class GeometryUtilityUser
{
	/// <summary>
	/// Fills the six planes of the camera's frustum into the given array.
	/// </summary>
	public static void CalculateFrustumPlanes(Camera camera, ref Plane[] planes)
	{
		GeometryUtility.CalculateFrustumPlanes(camera, planes);
	}
}
