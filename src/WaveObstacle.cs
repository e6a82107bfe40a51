/*
 * Builds count copies of tilePrefab as children, laid end to end along local z, and deactivates
 * the prefab object after copying it.
 */
using UnityEngine;

public class WaveObstacle : Obstacle
{
    public enum WaveType { Sin, Tan, CustomCurve }
    private Transform[] tiles;
    public int count;
    public GameObject tilePrefab;
    public AnimationCurve curve;
    public WaveType type;

    public float maxWidth = 1;
    public float offset = 5;

    public override void Init()
    {
        base.Init();
        tiles = new Transform[count];
        var bounds = tilePrefab.GetComponent<Collider>().bounds;
        for (int i = 0; i < count; i++)
        {
            var tile = Instantiate(tilePrefab).transform;
            tile.SetParent(transform);
            // Each tile sits half the collider height below the parent, with its centre at 2i+1
            // half-depths along z, so tiles touch: extents.z 0.5 gives z of 0.5, 1.5 and 2.5.
            tile.localPosition = new Vector3(0, -bounds.extents.y, bounds.extents.z + bounds.extents.z * i * 2);
            tiles[i] = tile;
        }

        tilePrefab.SetActive(false);
    }
}
