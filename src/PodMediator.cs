/*
 * Declares empty Start and Update callbacks, so the component runs no logic.
 */
using UnityEngine;


public class PodMediator : MonoBehaviour
{
    void Start () {
	
	}
	
	void Update () {
	
	}
    
}
