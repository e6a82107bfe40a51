/*
 * Serializable type with one read-write boolean property, requested.
 */
using UnityEngine;

[System.Serializable]
public class VungleRewardVideo
{
	public bool requested { get; set; }
}
