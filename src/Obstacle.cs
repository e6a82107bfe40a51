using UnityEngine;

/// <summary>
/// The rider treats whatever is on layer 13 as an obstacle.
/// </summary>
public class Obstacle : MonoBehaviour
{
	public virtual void Init()
	{
		gameObject.layer = 13;
	}
}
