/*
 * Init caches the bullet's transform, rigidbody and mesh renderer once, so other code can use them
 * through the public fields.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Transform cachedTransform;
    public Rigidbody body;
    public MeshRenderer rend;
    public bool exploded;
    private bool canHit;

    public void Init()
    {
        rend = GetComponent<MeshRenderer>();
        cachedTransform = transform;
        body = GetComponent<Rigidbody>();
    }
}
