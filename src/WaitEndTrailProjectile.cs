/*
 * Keeps a projectile's trail visible after impact, then removes it once the trail has faded.
 */
using UnityEngine;

public class WaitEndTrailProjectile : MonoBehaviour {

    public I_Projectile projectile;

	// Use this for initialization
	void Start () {

        if (projectile == null)
        {
            // Falls back to the projectile on the root object when none is assigned.
            projectile = transform.root.GetComponent<I_Projectile>();
        }
        projectile.AppyImpacts += StartDelay;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void StartDelay()
    {
        // Detaches the trail so it stays in place, then destroys it after the trail's fade time.
        transform.parent = null;
        Invoke("DestroyThis", GetComponent<TrailRenderer>().time);
    }

    void DestroyThis()
    {
        Destroy(gameObject);
    }
}
