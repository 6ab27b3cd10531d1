/*
 * Destroys its GameObject timeDeley seconds after Start. Disabling the component or its object
 * stops the pending wait, and the object then survives.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Others/TimeDestructor")]
public class TimeDestructor : MonoBehaviour
{
    public float timeDeley = 5;

    private TimeDestructor() {
        timeDeley = 3f;
    }

    public TimeDestructor(float newTimeDeley)
    {
        timeDeley = newTimeDeley;
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(timeDeley);
        Destroy(this.gameObject);
    }

    void OnDisable()
    {
        StopAllCoroutines();
    }
}
