/*
 * Extension helpers: a colour copy with another alpha, and an array's random or last element.
 */
using UnityEngine;

public static class Extensions
{
	public static Color SetAlpha(this Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}

	public static T Random<T>(this T[] array)
	{
		return array[UnityEngine.Random.Range(0, array.Length)];
	}

	public static T LastItem<T>(this T[] array)
	{
		return array[array.Length - 1];
	}
}
