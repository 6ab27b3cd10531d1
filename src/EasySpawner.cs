/*
 * Repeatedly clones prefab at this object's position and rotation, countPerSeconds clones per
 * second, keeping the clones in objects and destroying the survivors when this object is
 * destroyed. Spawning starts only from Start, and only when isSpawnOnStart is set. timeStartWait
 * and timeOff record the last spawn time and the disable time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EasySpawner : MonoBehaviour
{
    public GameObject prefab;
    public List<GameObject> objects;
    public float timeStartWait;
    public float timeOff;
    public float countPerSeconds = 1;
    public bool isSpawnOnStart = true;

    void OnEnable()
    {
    }

    void OnDisable()
    {
        timeOff = Time.time;
    }

    void Start()
    {
        if (isSpawnOnStart)
            StartCoroutine(ProgrammSpawn());
    }

    IEnumerator ProgrammSpawn()
    {
        // enabled is checked only after each wait, so disabling the component stops spawning at
        // the next tick, not at once.
        while (enabled)
        {
            ClearNull();
            GameObject obj = Instantiate(prefab, transform.position, transform.rotation) as GameObject;
            objects.Add(obj);
            timeStartWait = Time.time;

            // The interval is the reciprocal of the rate: 2 per second waits 0.5 s.
            yield return new WaitForSeconds(1 / countPerSeconds);
        }
    }


    void ClearNull()
    {
        for (int i = 0; i < objects.Count; i++)
            if (objects[i] == null)
            {
                objects.RemoveAt(i);
                // Stepping back keeps the element that shifted into slot i from being skipped.
                i--;
            }
    }

    //подчищаем заспавненные
    void OnDestroy()
    {
        ClearNull();
        for (int i = 0; i < objects.Count; i++)
            Destroy(objects[i]);
        objects.Clear();

    }
}
