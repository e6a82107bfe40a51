using UnityEngine;

/// <summary>
/// The pool of bombs: its Bomb children. A bomb is free again once it has exploded.
/// </summary>
public class RocketManager : MonoBehaviour
{
	Bomb[] _bombs;

	public void Init()
	{
		_bombs = GetComponentsInChildren<Bomb>();
		foreach (var bomb in _bombs)
		{
			bomb.Init();
		}
	}

	/// <summary>
	/// Drops the first free bomb onto point; with none free, nothing drops.
	/// </summary>
	public void DropBomb(Vector3 point)
	{
		foreach (var bomb in _bombs)
		{
			if (!bomb.isActive)
			{
				bomb.Drop(point);
				return;
			}
		}
	}

	public void reset()
	{
		foreach (var bomb in _bombs)
		{
			bomb.reset();
		}
	}
}
