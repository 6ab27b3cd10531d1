/*
 * Test helper that places a tower prefab on every building area and multiplies each tower's attack
 * speed by ten.
 */
using UnityEngine;

/*
 * Тестирует разные вариации состояния игры
 */

public class SuperBot : MonoBehaviour
{

    BuildingArea[] allPod;
    public GameObject oculusPrefab;

    public bool doOnStart;

	// Use this for initialization
	void Start () {

       // Filled in Start, so the context-menu command works only after Start has run.
       allPod = FindObjectsOfType<BuildingArea>();

       if (doOnStart)
       {
           CreateTowers();
       }
	}

    [ContextMenu("CreateTowers")]
    void CreateTowers()
    {

        for (int i = 0; i < allPod.Length; i++)
        {
            GameObject oculus = Instantiate(oculusPrefab, allPod[i].pointBuildTower.position, allPod[i].pointBuildTower.rotation) as GameObject;
            AI_Tower oculus2 = oculus.GetComponentInChildren<AI_Tower>();

            oculus2.speedAttack *= 10;
        }
    }
}
