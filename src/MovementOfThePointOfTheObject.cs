/*
 * Snaps this object onto the target's position every frame, in LateUpdate.
 */
using UnityEngine;

public class MovementOfThePointOfTheObject : MonoBehaviour
{
	public Transform target;

    void LateUpdate()
    {
        this.transform.position = target.position;
    }
}
