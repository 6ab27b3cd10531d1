/*
 * Moves a projectile toward a target enemy and, on reaching it, applies the PropertySkill effects
 * found on the same object. It then jumps to the nearest other enemy within minDistanceToTarget
 * until countTargets hits are spent, and destroys itself. With no target it searches for one each
 * frame and schedules its own destruction after three seconds if none is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChainLightning : MonoBehaviour {
	
	public GameObject target;
	public float minDistanceToTarget = 5;

	float distanceForUse = 0.1f;
	public float speedMove = 30;
	public int countTargets = 5;

	bool isBaffMode = false;
	int percentUpParametrs = 0;

	void Start () {
		// The hit radius scales with speed: at a speed of 30 a target counts as reached within 0.6
		// units.
		distanceForUse = speedMove / 50;
	}
	
	void Update () {

		if (target != null) {
			Vector3 moveTower = (target.transform.position - transform.position);
			moveTower = moveTower.normalized * (speedMove * Time.deltaTime);
			transform.position += moveTower;
			
			if (Vector3.Distance(transform.position, target.transform.position) < distanceForUse) {
				if (countTargets > 0) {
                    PropertySkill skill = GetComponent<PropertySkill>();
					if (skill) {
						skill.ApplyImpacts (target, percentUpParametrs);
					} else {
						Debug.Log ("need add component PropertySkill to explosion prefab");
					}
					countTargets--;
					// The next target is searched from the current position, which is where the
					// enemy just hit stands.
					target = FindNearestTarget(target);
					if (countTargets == 0) Destroy (gameObject);
				} else {
					Destroy (gameObject);
				}
			}
		} else {
			target = FindNearestTarget(target);
			if (target == null) {
				InvokeRepeating ("DestroyThis", 3, 3);
			} else {
				CancelInvoke ();
			}
		}
	}
	void DestroyThis(){
		Destroy (gameObject);
	}

	public void SetTarget(GameObject Ltarget){
		target = Ltarget;
	}

	public void ChangeParametrsUp(int LpercentUpParametrs){
		// Speed rises by the given percentage: a speed of 30 with 20 percent becomes 30 + 30 * 20
		// / 100 = 36. The percentage is also stored and passed to every later impact.
		speedMove += speedMove * LpercentUpParametrs / 100;

		percentUpParametrs = LpercentUpParametrs;
	}

	GameObject FindNearestTarget(GameObject oldTarget){
		GameObject[] enemies = GameObject.FindGameObjectsWithTag(EnumTargetsTag.A_Enemy.ToString());
		if (enemies.Length == 0)
			return null;
		
		List<float> listDistancesToTarger = new List<float>();
		foreach (GameObject tmp in enemies) {
			// The enemy just hit is skipped here, so it does not count toward the minimum
			// distance.
			if (oldTarget == tmp)
				continue;
			float distancesToTarger = Vector3.Distance(tmp.transform.position, transform.position);
			if (minDistanceToTarget > distancesToTarger) {
				listDistancesToTarger.Add(distancesToTarger);
			}
		}

		float test = Mathf.Min(listDistancesToTarger.ToArray());
		
		// The second pass returns the first enemy whose distance exactly equals the minimum found
		// in the first pass.
		foreach (GameObject tmp in enemies) {
			float distancesToTarger = Vector3.Distance(tmp.transform.position, transform.position);
			if (distancesToTarger == test) {
				return tmp;
			}
		}
		return null;
	}
}
