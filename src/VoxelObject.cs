/// <summary>
/// A character of the carousel.
/// </summary>
public interface VoxelObject
{
}
