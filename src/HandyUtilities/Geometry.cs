using UnityEngine;

namespace HandyUtilities
{
	public static class Geometry
	{
		/// <summary>
		/// Each component between min and max.
		/// </summary>
		public static Vector2 RandomVector2(float min, float max)
		{
			return new Vector2(Random.Range(min, max), Random.Range(min, max));
		}
	}
}
