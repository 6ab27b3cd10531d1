/*
 * Drops bombs on up to countTarget objects carrying the target tag, one every timeBeetweenBomb
 * seconds, then calls DefenderObject.ApplyAntibioticDamage with mainTowerDamage.
 */
using UnityEngine;
using System.Collections;

public class BombToMonster : MonoBehaviour
{
    public EnumTargetsTag targetTag;
    public GameObject prefabBomb;
    public int countTarget = 3;
    public float timeBeetweenBomb = 0.1f;

    private float mainTowerDamage = 10 ;

    void Start()
    {
        StartCoroutine(CreateBombs());
    }

    IEnumerator CreateBombs()
    {
        GameObject[] arrayTargets = GameObject.FindGameObjectsWithTag(targetTag.ToString());

        int currentCountTargets = Mathf.Min(countTarget, arrayTargets.Length);

        Vector3[] arrPoints = new Vector3[currentCountTargets];

        for (int i = 0; i < currentCountTargets; i++)
        {
            // The expression works out to i, e.g. with 3 targets, i = 2 gives 3 × (2/3) = 2, so
            // the first targets found are used in order.
            int index = (int)(currentCountTargets * ((float)i / (float)currentCountTargets));
            
            // Bombs land at each target's hierarchy root, not at the tagged object itself.
            arrPoints[i] = arrayTargets[index].transform.root.position;
        }

        for (int i = 0; i < arrPoints.Length; i++)
        {
            Instantiate(prefabBomb, arrPoints[i], prefabBomb.transform.rotation);
            yield return new WaitForSeconds(timeBeetweenBomb);
        }
        // Runs only after every bomb has been spawned and its delay has passed.
        DefenderObject.ApplyAntibioticDamage(mainTowerDamage);
    }
}
