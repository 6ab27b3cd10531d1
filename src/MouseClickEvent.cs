/*
 * Turns mouse clicks into tap events on colliders in targetMask. Update records the collider under
 * the pointer on press. In battle levels, and when no UI object is selected, LateUpdate raycasts
 * again on release and raises Tapped only if it hits the same collider, then clears the press. The
 * Cancel button raises CloseButtonEvent in any level type.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Object = UnityEngine.Object;

public class MouseClickEvent : MonoBehaviour
{
    /// <summary>
    /// Срабатывает при клике на необходимый слой.
    /// (позиция на экране) (колайдер по которому был произведен клик)
    /// </summary>
    public static event Action<Vector2, Collider> Tapped;
    public static event Action CloseButtonEvent;

    public static MouseClickEvent thisComponent;
    public static MouseClickEvent i
    {
        get
        {
            if (thisComponent == null)
            {
                // Finds a scene instance when none is cached or the cached one has been destroyed.
                thisComponent = FindObjectOfType<MouseClickEvent>();
            }
            return thisComponent;
        }
        set { thisComponent = value; }
    }
    public LayerMask targetMask;

    private Camera cam;
    private BuildingArea[] arrPOD;

    private int indexPodWasPressed;

    private Collider firstPressedCollider;

    void Start()
    {
        cam = Camera.main;
        arrPOD = FindObjectsOfType<BuildingArea>();
    }

    public void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // Recorded in every level type, so LateUpdate has something to compare with on
            // release.
            firstPressedCollider = FindCollider(Input.mousePosition);
        }
    }


    private void LateUpdate()
    {
        if (CloseButtonEvent != null && Input.GetButtonDown("Cancel"))
        {
            CloseButtonEvent();
        }

        if (ApplicationManager.CurrentTypeLevel != TypeLevel.battle)
            return;

       
        // Returning here skips the release check, so firstPressedCollider keeps its value until
        // the next press.
        if (IsPointerOverGUI())
            return;

        if (Tapped != null && Input.GetMouseButtonUp(0))
        {
            var collider = FindCollider(Input.mousePosition);
            // A miss on both press and release compares null with null, so Tapped then fires with
            // a null collider.
            if (collider == firstPressedCollider)
            {
                Tapped(Input.mousePosition, collider);
            }
            firstPressedCollider = null;
        }
    }

    private bool IsPointerOverGUI()
    {
        // Treats the pointer as over GUI whenever the event system has any selected object,
        // wherever the pointer actually is.
        if (EventSystem.current.currentSelectedGameObject != null)
            return true;
        return false;
    }

    private int FindIndexPod(BuildingArea pod)
    {
        for (int index = 0; index < arrPOD.Length; index++)
            if (arrPOD[index] == pod)
                return index;
        return -1;
    }

    private Vector2 GetCurrentMouseOrTochPosition()
    {
        Vector2 poinPosition = new Vector2();
        if (Input.touches.Length > 0)
        {
            poinPosition = Input.touches[0].position;
        }
        else
        {
            poinPosition = Input.mousePosition;
        }

        return poinPosition;
    }

    private Collider FindCollider(Vector2 point)
    {
        var ray = cam.ScreenPointToRay(point);
        Debug.DrawRay(ray.origin, ray.direction * 100, Color.blue, 5);

        RaycastHit hit;

        // Casts with unlimited range against targetMask only. The first hit is returned, and a
        // miss gives null.
        var res = Physics.Raycast(ray, out hit, float.PositiveInfinity, targetMask) ? hit.collider : null;

        return res;
    }
}
