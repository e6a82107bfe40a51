// Stand-in for the NGUI types the game uses (not NGUI's code; written from the game's calls).
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
	// NGUI enables the tween to play it; the stand-in does not animate.
	public void PlayForward()
	{
		enabled = true;
	}
}

public class UITexture : MonoBehaviour
{
	public Texture mainTexture { get; set; }
}

public static class NGUITools
{
	public static void SetActiveSelf(GameObject go, bool state)
	{
		go.SetActive(state);
	}
}

public static class Localization
{
	public static string language { get; set; } = "English";
}
