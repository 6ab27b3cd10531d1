/*
 * Waits deley seconds after Start, then spawns one copy of prefab at this object's position and
 * rotation.
 */
using UnityEngine;
using System.Collections;

public class ReInstantiate : MonoBehaviour 
{
    public	GameObject prefab;
    public	float deley = 1;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(deley);
        Instantiate(prefab, this.transform.position, this.transform.rotation);
    }
}
