/*
 * One jointed rigidbody part of a body. Init caches its components and saves its local position,
 * CalculateVelocity tracks movement between calls, and SetKinematic hands that movement back to
 * physics when switching modes. Rip removes the joint to detach the part, Burn lights its child
 * particle systems, and collisions trigger blood splashes and surface smudges.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody), typeof(PositionSaver3))]
public class BodyPart : MonoBehaviour
{
    private Rigidbody _body;
    private PositionSaver3 _posSaver;
    private Vector3 _prevPosition;
    private Vector3 _prevEuler;
    public Vector3 _currentVelocity;
    private Vector3 _currentAngularVelocity;

    public ParticleSystem bloodSplash;

    private Transform _cachedTransform;
    private ConfigurableJoint _joint;
    private ParticleSystem[] _fire;
    private Transform _bloodFlow;

    public Transform cachedTransform
    {
        get
        {
            return _cachedTransform;
        }
    }
    public Rigidbody body
    {
        get
        {
            return _body;
        }
    }

    /// <summary>
    /// Must run before any other method, since every other member uses the references cached here.
    /// Inactive children are included, so fire effects that start disabled are still found.
    /// </summary>
    public void Init()
    {
        _body = GetComponent<Rigidbody>();
        _cachedTransform = transform;
        _prevPosition = transform.position;
        _posSaver = GetComponent<PositionSaver3>();
        _joint = GetComponent<ConfigurableJoint>();
        _posSaver.Init();
        _posSaver.SaveLocal();
        _bloodFlow = transform.Find("blood");
        _fire = GetComponentsInChildren<ParticleSystem>(true);
    }

    /// <summary>
    /// Velocity here is the displacement since the previous call, not units per second.
    /// </summary>
    public void CalculateVelocity()
    {
        var newPos = _cachedTransform.position;
        _currentVelocity = newPos - _prevPosition;
        _prevPosition = newPos;
    }

    public void Burn()
    {
        for (int a = 0; a < _fire.Length; a++)
        {
            _fire[a].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Acts only while the joint still exists; destroying it frees the part from its connected
    /// body.
    /// </summary>
    public void Rip()
    {
        if (_joint)
        {
            bloodSplash.transform.position = transform.position;
            bloodSplash.Play();

            Destroy(_joint);
            if (_bloodFlow)
            {
                _bloodFlow.gameObject.SetActive(true);
            }
        }
    }
    private void OnCollisionEnter(Collision collision)
    {
        var velocity = collision.relativeVelocity.magnitude;

        // Splashes only on impacts faster than 3 units per second of relative speed. Any impact on
        // a Decal surface still leaves a smudge at the first contact point.
        if (velocity > 3f)
        {
            bloodSplash.transform.position = collision.contacts[0].point;
            bloodSplash.Play();
        }

        var surface = collision.collider.GetComponent<Decal>();
        if (surface)
        {
            surface.PlaceSmudge(collision.contacts[0].point, Color.red, 1f);
        }
    }

    public void KeepLocalPosition()
    {
        _body.MovePosition(_cachedTransform.TransformPoint(_posSaver.savedLocalPosition));
    }

    public void Restore()
    {
        _posSaver.RestoreLocal();
    }

    /// <summary>
    /// Scales the per-call displacement by 50, so a move of 0.1 between calls becomes a velocity of
    /// 5.
    /// </summary>
    public void SetKinematic(bool kinematic)
    {
        _body.isKinematic = kinematic;
        _body.velocity = _currentVelocity * 50f;
    }
}
