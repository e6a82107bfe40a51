/*
 * Drives a fixed list of WUIElement objects. Awake caches the main camera and initializes each
 * element. Every frame, Update first turns mouse and touch input into touch phases on whichever
 * listed elements lie under the pointer, then updates each element. ExecuteInEditMode makes Awake
 * and Update run in the editor too.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

[ExecuteInEditMode]
public class WUILayout : MonoBehaviour
{
    [SerializeField] private List<WUIElement> elements;
    public bool doLayout;

    private Camera cam;

    private void Awake()
    {
        cam = Camera.main;

        for(int i = 0; i <elements.Count; i++)
        {
            elements[i].Init();
        }
    }

    void Update()
    {
        ListenEvents();

        for (int i = 0; i < elements.Count; i++)
            elements[i].UpdateElement();
    }

    /// <summary>
    /// A reused buffer, so each check sees at most ten colliders under a point and drops any
    /// further hits.
    /// </summary>
    private Collider2D[] cachedColliders = new Collider2D[10];

    private void CheckOverlap(Vector2 point, TouchPhase phase)
    {
        var count = Physics2D.OverlapPointNonAlloc(point, cachedColliders);

        for (int i = 0; i < count; i++)
        {
            var collider = cachedColliders[i];
            var gb = collider.gameObject;
            for (int k = 0; k < elements.Count; k++)
            {
                var element = elements[k];
                if (element.gameObject == gb)
                {
                    element.RaiseTouchEvent(phase);
                }
            }
        }
    }

    private void ListenEvents()
    {
        // Only left-button press and release are forwarded; holding between them relies on the
        // element's own pressed flag.
        if (Input.GetMouseButtonDown(0))
        {
            var point = cam.ScreenToWorldPoint(Input.mousePosition);
            CheckOverlap(point, TouchPhase.Began);
        }
        if (Input.GetMouseButtonUp(0))
        {
            var point = cam.ScreenToWorldPoint(Input.mousePosition);
            CheckOverlap(point, TouchPhase.Ended);
        }

        var touchCount = Input.touchCount;
        for (int i = 0; i < touchCount; i++)
        {
            var touch = Input.GetTouch(i);
            // Stationary touches are skipped, so a finger held still sends nothing.
            if (touch.phase == TouchPhase.Began ||
                touch.phase == TouchPhase.Ended ||
                touch.phase == TouchPhase.Canceled ||
                touch.phase == TouchPhase.Moved)
            {
                CheckOverlap(cam.ScreenToWorldPoint(touch.position), touch.phase);
            }
        }
    }
}
