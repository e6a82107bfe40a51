using UnityEngine;

/// <summary>
/// What the character carousel reads of a character.
/// </summary>
public interface VoxelObject
{
	int Order { get; }
	GameObject Prefab { get; }
	GameObject Preview { get; }
	Material LockedMat { get; }
	bool Unlocked { get; }
	bool UnlockedByVideo { get; }
	bool UnlockByVideoEnabled { get; }
	bool Hidden { get; }
}
