// Stand-in for the Megacool SDK's GIF preview component (not the SDK's code; written from the game's calls).
using UnityEngine;

public class MegacoolGifPreview : MonoBehaviour
{
	public void StartPreview()
	{
		Debug.Log("Megacool: would preview the recorded GIF");
	}

	public void StopPreview()
	{
		Debug.Log("Megacool: preview stopped");
	}
}
