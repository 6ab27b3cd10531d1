/*
 * Deactivates target in Awake, then activates it again once the wait from
 * DigMetods.WaitTimeIfEnable with timeDelay finishes. ON and OFF are virtual, so a subclass can
 * change what happens at each step.
 */
using UnityEngine;
using System.Collections;

public class WaintToActive : MonoBehaviour {
    public	float	timeDelay;
    public	GameObject target;

    protected void Awake()
    {
        // With no target, Awake does nothing and ON checks again, so a missing target skips both
        // steps.
        if (target != null)
        {
            this.OFF();
        }
    }

    protected IEnumerator Start()
    {
        yield return StartCoroutine(DigMetods.WaitTimeIfEnable(this, timeDelay));

        ON();
    }

    

    protected virtual void ON()
    {
        if (target) {
            target.SetActive(true);
        }
    }

    protected virtual void OFF() {
        target.SetActive(false);
    }
}
