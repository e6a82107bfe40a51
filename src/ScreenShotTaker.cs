using UnityEngine;

public class ScreenShotTaker : MonoBehaviour
{
	/// <summary>
	/// A new texture the size of the screen.
	/// </summary>
	public Texture2D CreateSnapShot()
	{
		return new Texture2D(Screen.width, Screen.height);
	}
}
