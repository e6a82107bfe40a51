// Stand-in for the Megacool SDK (not the SDK's code; written from the game's calls).
using UnityEngine;

public class Megacool
{
	public static Megacool Instance { get; } = new Megacool();

	public void Share()
	{
		Debug.Log("Megacool: would share the recorded GIF");
	}
}
