// Stand-in for the UnityMainThreadDispatcher script (not its code; written from the game's calls).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UnityMainThreadDispatcher : MonoBehaviour
{
	static UnityMainThreadDispatcher instance;
	readonly Queue<Action> queue = new Queue<Action>();

	// The scene's dispatcher, or a new one that outlives scene loads.
	public static UnityMainThreadDispatcher Instance()
	{
		if (instance == null)
		{
			instance = FindObjectOfType<UnityMainThreadDispatcher>();
		}
		if (instance == null)
		{
			GameObject go = new GameObject("UnityMainThreadDispatcher");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<UnityMainThreadDispatcher>();
		}
		return instance;
	}

	public void Enqueue(Action action)
	{
		lock (queue)
		{
			queue.Enqueue(action);
		}
	}

	void Update()
	{
		while (true)
		{
			Action action;
			lock (queue)
			{
				if (queue.Count == 0)
				{
					return;
				}
				action = queue.Dequeue();
			}
			action();
		}
	}
}
