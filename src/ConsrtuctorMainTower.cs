/*
 * Keeps references to objects the base blueprint instances, chosen by instance number: 0 is the
 * mesh, 1 the HP bar, 2 the shield pivot's transform; other numbers are ignored.
 */
using UnityEngine;

public class ConsrtuctorMainTower : ConstructorPrefabs
{
    public Transform pivotShield;
    public GameObject mesh;
    public GameObject hpBar;

    protected override void ConstructorPrefabs_onInstance(GameObject obj, int number)
    {
        base.ConstructorPrefabs_onInstance(obj, number);

        if (number == 0) mesh = obj;
        else if (number == 1) hpBar = obj;
        else if (number == 2) pivotShield = obj.transform;
    }
}
