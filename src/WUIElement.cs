/*
 * A sprite widget that pins itself to a camera edge or corner and turns touch phases into three
 * events. Init must run before any other call, because it creates the events that UpdateElement
 * and RaiseTouchEvent raise. WUILayout calls Init in Awake, then calls UpdateElement each frame,
 * and calls RaiseTouchEvent when a pointer lies over this object's collider. The pressed state is
 * kept across frames in _isTouching, so the stay event fires every frame from Began until Ended or
 * Canceled arrives.
 */
using UnityEngine;

public class WUIElement : MonoBehaviour
{
    public TextAnchor anchor;

    public Vector2 offset;

    public GameEvent onPointerDown { get; private set; }
    public GameEvent onPointerUp { get; private set; }
    public GameEvent onPointerStay { get; private set; }
    private bool _isTouching;

    public void Init()
    {
        onPointerDown = new GameEvent();
        onPointerUp = new GameEvent();
        onPointerStay = new GameEvent();
        DoLayout();

        // Elements named arrowRight or arrowLeft rotate a sibling about the z axis at 100 degrees
        // per second while held; the sign sets the direction.
        if (name == "arrowRight")
            onPointerStay.AddListener(() => transform.parent.Find("shit").Rotate(Vector3.forward, UnityEngine.Time.deltaTime * 100));

        if (name == "arrowLeft")
            onPointerStay.AddListener(() => transform.parent.Find("shit").Rotate(Vector3.forward, UnityEngine.Time.deltaTime * -100));
    }

    public void UpdateElement()
    {
        if (_isTouching)
            onPointerStay.RaiseEvent();

        DoLayout();
    }

    public void RaiseTouchEvent(TouchPhase phase)
    {
        Debug.Log($"{phase}");

        switch (phase)
        {
            case TouchPhase.Began:
                onPointerDown.RaiseEvent();
                _isTouching = true;
                break;
            // Moved and Stationary leave the pressed state as it is.
            case TouchPhase.Moved:
                break;
            case TouchPhase.Stationary:
                break;
            case TouchPhase.Ended:
                onPointerUp.RaiseEvent();
                _isTouching = false;
                break;
            case TouchPhase.Canceled:
                onPointerUp.RaiseEvent();
                _isTouching = false;
                break;
        }
    }

    /// <summary>
    /// Takes the sprite's half size in units, multiplied by the absolute local scale, and sets each
    /// axis the anchor names so that the sprite edge sits offset units inside the camera edge; axes
    /// the anchor does not name keep their value. Example: cameraSize (10, 6), a 100 by 100 pixel
    /// sprite at 100 pixels per unit, scale 1, offset (0.5, 0.5), UpperLeft gives x = -5 + 0.5 +
    /// 0.5 = -4 and y = 3 - 0.5 - 0.5 = 2.
    /// </summary>
    public void DoLayout()
    {        
        var sprite = GetComponent<SpriteRenderer>().sprite;
        float sizeX = sprite.rect.width / sprite.pixelsPerUnit / 2;
        float sizeY = sprite.rect.height / sprite.pixelsPerUnit / 2;

        sizeX *= Mathf.Abs(transform.localScale.x);
        sizeY *= Mathf.Abs(transform.localScale.y);

        var cameraBounds = CameraMovement.cameraSize;
        var halfBounds = cameraBounds / 2;

        var pos = transform.localPosition;
        switch (anchor)
        {
            case TextAnchor.UpperLeft:
                pos.x = -halfBounds.x + sizeX + offset.x;
                pos.y = +halfBounds.y - sizeY - offset.y;
                break;
            case TextAnchor.UpperCenter:
                pos.y = +halfBounds.y - sizeY - offset.y;
                break;
            case TextAnchor.UpperRight:
                pos.x = +halfBounds.x - sizeX - offset.x;
                pos.y = +halfBounds.y - sizeY - offset.y;
                break;
            case TextAnchor.MiddleLeft:
                pos.x = -halfBounds.x + sizeX + offset.x;
                break;
            // MiddleCenter moves nothing and ignores offset.
            case TextAnchor.MiddleCenter:
                break;
            case TextAnchor.MiddleRight:
                pos.x = halfBounds.x - sizeX - offset.x;
                break;
            case TextAnchor.LowerLeft:
                pos.x = -halfBounds.x + sizeX + offset.x;
                pos.y = -halfBounds.y + sizeY + offset.y;
                break;
            case TextAnchor.LowerCenter:
                pos.y = -halfBounds.y + sizeY + offset.y;
                break;
            case TextAnchor.LowerRight:
                pos.y = -halfBounds.y + sizeY + offset.y;
                pos.x = +halfBounds.x - sizeX - offset.x;
                break;       
        }
        transform.localPosition = pos;
    }
}
