/*
 * Spins the object at a random angular velocity, which is re-rolled after a random delay. Each
 * range Vector2 gives a min in x and a max in y, and all three axes draw from the same speed
 * range.
 */
using UnityEngine;

public class RandomRotate : MonoBehaviour {

    public Vector2 speedRotationRazbros;
    public Vector2 timeDelayRazbros;
    
    Vector3 speedRotation;
    float timeDelay;
    float lastTimeChangeSpeed;

	// Use this for initialization
	void Start () {
	}

    // Update is called once per frame
	void Update () 
    {
        // lastTimeChangeSpeed and timeDelay start at 0, so the first frame with Time.time above 0
        // rolls the first values. Until then speedRotation is zero.
        if (Time.time > lastTimeChangeSpeed + timeDelay)
        {
            lastTimeChangeSpeed = Time.time;

            timeDelay = Random.Range(timeDelayRazbros.x, timeDelayRazbros.y);
            speedRotation = new Vector3(
                Random.Range(speedRotationRazbros.x, speedRotationRazbros.y),
                Random.Range(speedRotationRazbros.x, speedRotationRazbros.y),
                Random.Range(speedRotationRazbros.x, speedRotationRazbros.y)
            );
        }

        // Speed is in degrees per second, scaled by frame time.
        transform.Rotate(speedRotation * Time.deltaTime);
	}
}
