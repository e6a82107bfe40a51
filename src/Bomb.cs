/*
 * Falling bomb. Init caches components and parks it at the hidden position. Drop launches it from
 * 40 units above a target point, and the first collision schedules Explode 0.2 seconds later.
 * Explode hides the bomb, plays effects and kills the player if the player is within radius.
 */
using UnityEngine;

public class Bomb : MonoBehaviour
{
    public float radius = 5f;
    private Rigidbody body;
    private MeshRenderer rend;
    private Collider box;
    private bool exploding;
    private ParticleSystem trail;
    public float time;
    public Material smokeMat;
    public float dropForce = 1000f;

    public bool isActive { get; private set; }
    public Transform cachedTransform { get; private set; }

    public void Init()
    {
        box = GetComponent<Collider>();
        rend = GetComponentInChildren<MeshRenderer>();
        trail = GetComponentInChildren<ParticleSystem>();
        body = GetComponent<Rigidbody>();
        cachedTransform = transform;
        reset();
    }

    /// <summary>
    /// Resets exploding so the next collision can schedule a new explosion; Init must have run so
    /// the cached references exist.
    /// </summary>
    public void Drop(Vector3 point)
    {
        isActive = true;
        gameObject.SetActive(true);
        cachedTransform.eulerAngles = new Vector3(0, 45f, 0);
        rend.enabled = true;
        trail.Play();
        cachedTransform.position = point + Vector3.up * 40;
        body.isKinematic = false;
        box.enabled = true;
        body.AddForce(Vector3.down * dropForce);
        body.AddTorque(ColliderUtility.RandomVector3(500f, 1000f));
        exploding = false;
        time = 0;
        Game.Sound.Play(Game.Sound.bombDrop, 1f);
    }

    /// <summary>
    /// time counts seconds only while the bomb is falling under physics; Drop restarts it at zero.
    /// </summary>
    private void Update()
    {
        if (body.isKinematic == true)
        {
            return;
        }
        time += Time.deltaTime;
    }

    public void reset()
    {
        body.isKinematic = true;
        cachedTransform.position = EnvironmentManager.hiddenPos;
    }

    private void Explode()
    {
        box.enabled = false;
        isActive = false;
        var playerPos = Game.Player.cachedTransform.position;
        rend.enabled = false;
        trail.Stop();
        body.isKinematic = true;
        Game.ParticleManager.bombExplosion.Play(cachedTransform.position);
        Game.Environment.PlaceSmoke(cachedTransform.position, smokeMat);
        // The distance test is a full 3D sphere of the given radius around the bomb; a dead player
        // gets the plain explosion sound instead.
        if ((cachedTransform.position - playerPos).magnitude < radius && Game.Player.dead == false)
        {
            Game.Player.ForceKill();
            Game.Sound.Play(Game.Sound.missileHitTarget, 1f);
        }
        else
        {
            Game.Sound.Play(Game.Sound.bombExp, 1f);
        }
    }

    /// <summary>
    /// The flag keeps further contacts during the 0.2 second delay from scheduling extra
    /// explosions.
    /// </summary>
    public void OnCollisionEnter(Collision coll)
    {
        if (exploding == true)
        {
            return;
        }
        Invoke("Explode", 0.2f);
        exploding = true;
    }
}
