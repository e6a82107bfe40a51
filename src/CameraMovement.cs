/*
 * Orthographic camera controller. SetSize and the default-size methods set a target that Update
 * eases toward, raising onSizeChange with the new visible width and height, while SetTarget moves
 * the camera with x clamped to limits. Update also refreshes the cached frustum planes every
 * frame, and IsVisible tests bounds against them. IsInside checks a bounds against a fixed ground
 * rectangle built in Init.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    public float minX;
    public float maxX;
    private Transform _transform;
    private Vector3 _vel;
    private Camera _cam;

    private float _camWidth;
    public float smoothDamp = 0.3f;
    public float zoomSpeed = 10;
    private float targetSize;
    private float currentSize;

    public Vector3 groundBounds;
    private float distanceToGround;
    private Vector2 _savedSize;
    private Vector3 _groundCenter;
    private Vector3[] corners;
    public readonly GameEvent<Vector2> onSizeChange = new GameEvent<Vector2>();
    private Bounds _bounds;
    public MeshFilter cube;
    private float defSize;
    private Plane[] CachedPlanes = new Plane[6];

    public Vector3 camPosition
    {
        get
        {
            return _transform.position;
        }
    }

    public Camera Camera
    {
        get
        {
            return _cam;
        }
    }

    /// <summary>
    /// Gives the full visible width and height of the main camera. orthographicSize is half the
    /// height, so size 5 at aspect 2 gives 20 by 10.
    /// </summary>
    public static Vector2 cameraSize
    {
        get
        {
            var cam = Camera.main;
            return new Vector3(cam.orthographicSize * cam.aspect * 2, cam.orthographicSize * 2);
        }
    }

    public float size
    {
        get
        {
            return targetSize;
        }
    }

    /// <summary>
    /// _camWidth is half the visible width at the starting size, and later zooms do not update it.
    /// </summary>
    public void Init()
    {
        _cam = GetComponent<Camera>();
        _camWidth = _cam.orthographicSize * _cam.aspect;
        _transform = transform;
        _savedSize = new Vector3(_cam.orthographicSize * _cam.aspect * 2, _cam.orthographicSize * 2);
        SetSize(_cam.orthographicSize);
        defSize = _cam.orthographicSize;
        _bounds = new Bounds(_groundCenter, groundBounds);
    }

    public void MoveDepth(float depth)
    {
        _transform.position += _transform.forward * depth;
    }

    public bool IsVisible(Bounds bounds)
    {
        return GeometryUtility.TestPlanesAABB(CachedPlanes, bounds);
    }

    public void Shake()
    {
    }

    public void SetSize(float size)
    {
        targetSize = size;
    }

    public void ForceSetSize(float size)
    {
        targetSize = size;
        _cam.orthographicSize = size;
    }

    public void SetDefSize()
    {
        targetSize = defSize;
    }

    public void SetDefSizeImmediatly()
    {
        targetSize = defSize;
        _cam.orthographicSize = defSize;
    }

    private void Update()
    {
        // Zoom pauses while the procedural ground teleports, but the frustum planes below are
        // still recalculated.
        if (Game.Environment.proceduralGround.teleporting == false)
        {
            if (targetSize != currentSize)
            {
                // Eases by a fraction of the remaining gap each frame. Going from 10 toward 5 with
                // zoomSpeed 10 and a 0.016 s frame, t is 0.16 and the size becomes 9.2.
                var size = Mathf.Lerp(_cam.orthographicSize, targetSize, zoomSpeed * Time.deltaTime);
                _cam.orthographicSize = size;
                currentSize = size;
                _savedSize = new Vector3(size * _cam.aspect * 2, size * 2);
                onSizeChange.RaiseEvent(_savedSize);
            }
        }
        GeometryUtility.CalculateFrustumPlanes(_cam, CachedPlanes);
    }

    /// <summary>
    /// Checks strict containment on x and z only; touching an edge counts as outside, and y is
    /// ignored.
    /// </summary>
    public bool IsInside(Bounds b)
    {
        float left = _bounds.center.x - _bounds.extents.x;
        float right = _bounds.center.x + _bounds.extents.x;
        float top = _bounds.center.z + _bounds.extents.z;
        float bottom = _bounds.center.z - _bounds.extents.z;

        if (b.center.x - b.extents.x > left)
        {
            if (b.center.x + b.extents.x < right)
            {
                if (b.center.z + b.extents.z < top)
                {
                    if (b.center.z - b.extents.z > bottom)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public void SetTarget(Vector3 target)
    {
        target.z = _transform.position.z;
        // x stays between minX minus half the view width and maxX plus half the view width, so
        // minX 0, maxX 100 and a half width of 9 give -9 to 109. z is kept, so only x and y
        // change.
        target.x = Mathf.Clamp(target.x, minX - _camWidth, _camWidth + maxX);
        _transform.position = target;
    }
}
