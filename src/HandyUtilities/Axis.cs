/*
 * Names a single axis, or the X and Y pair, to choose which coordinates apply.
 */
using UnityEngine;

namespace HandyUtilities
{
	public enum Axis
	{
		X, Y, XY, Z
	}
}
