using System;

/// <summary>
/// One network's place in a priority list; name is an AdNetwork name in any case, and a lower
/// priority is tried first.
/// </summary>
[Serializable]
public class AdPriority
{
	public string name;
	public int priority;
	public bool active;
}
