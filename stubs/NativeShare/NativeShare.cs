// Stand-in for the NativeShare plugin (not the plugin's code; written from the game's calls).
using UnityEngine;

public static class NativeShare
{
	public static void Share(string imagePath, string title, string message, bool chooser, string packageName)
	{
		Debug.Log("NativeShare: would share " + imagePath + " titled \"" + title + "\" with \"" + message + "\" (" + packageName + ")");
	}
}
