namespace HandyUtilities
{
	public static class Helper
	{
		/// <summary>
		/// Maps value from the range from1..to1 onto from2..to2, e.g. 0 in -1..1 onto -25..25 gives 0.
		/// </summary>
		public static float Remap(float value, float from1, float to1, float from2, float to2)
		{
			return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
		}
	}
}
