/*
 * At start, spawns prefabMob one by one along the smoothed, inverted path of each route marked
 * isReal, placing at most count mobs spaced distanceBeetweenMobs apart. Each route runs its own
 * coroutine, so routes spawn in parallel.
 */
using UnityEngine;
using System.Collections;

public class Spell_Privivka : MonoBehaviour {

    public float distance = 5;
    public int count = 10;
    public float distanceBeetweenMobs
    {
        get
        {
            // Example: distance 5 and count 10 give a spacing of 0.5.
            return distance / count;
        }
    }

    public GameObject prefabMob;
    public float timeDelayBeetweenSpawn;
    /// <summary>
    /// Keeps the last real route's full smoothed points, drawn as red spheres when selected.
    /// </summary>
    Vector3[] arrPoints;

	// Use this for initialization
	void Start () 
    {
        // Создание монстров
        for (int r = 0; r < MarshrutMaster.i.arrMarshruts.Length; r++)
        {
            if (MarshrutMaster.i.arrMarshruts[r].isReal)
            {
                arrPoints = MarshrutMaster.i.arrMarshruts[r].GetInvertPointsPatch();
                Bezier bez = new Bezier(arrPoints);
                arrPoints = bez.GetSmoothingPoints(distanceBeetweenMobs);

                // Takes the first count smoothed points, or fewer on a short path, then reverses
                // them so spawning starts from the far end of that slice.
                Vector3[] arrPointsA = new Vector3[Mathf.Min(arrPoints.Length,count)];
                for (int i = 0; i < arrPointsA.Length; i++)
                    arrPointsA[i] = arrPoints[i];
                System.Array.Reverse(arrPointsA);
                StartCoroutine(ProgrammSpawnMobForRoad(arrPointsA, timeDelayBeetweenSpawn));
            }
        }
	}

    void OnDrawGizmosSelected()
    {
        if (arrPoints == null)
            return;
        for (int i = 0; i < arrPoints.Length; i++)
        {
            Gizmos.color = Color.red;
            Gizmos.DrawSphere(arrPoints[i], 0.2f);
        }
    }

    IEnumerator ProgrammSpawnMobForRoad(Vector3[] arrPoints, float timeBeetweenCreate)
    {
        for (int i = 0; i < arrPoints.Length; i++)
        {
            // The delay comes before every spawn, including the first.
            yield return StartCoroutine(DigMetods.WaitTimeIfEnable(this, timeBeetweenCreate));
            Instantiate(prefabMob, arrPoints[i],Quaternion.Euler(new Vector3(-90, 0, 0)));
        }
    }
}
