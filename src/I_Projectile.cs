using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tower Defence/Other/Снаряд")]
public class I_Projectile : MonoBehaviour {
	public event DELEGATE_void AppyImpacts;//Вызываеться тогда когда атака настигает своею цель. 
	public float speedMove = 5;
	public float minDistanceToTarget = 10;
	public int countTargets = 5;
	public List<AI_Enemy> listAffectedTargets = new List<AI_Enemy>();
	AnimationCurve parobolicCurve;
	public bool isParabolicMovement = false;
	float timeMoveProjectile;
	float startDistance;
	float startHeight;
	float speedMoveUp = 1.5f;
	bool isBaffMode;

	int percentUpParametrs;

	float distanceForUse = 0.1f;
	AI_Enemy target;
	int maxCountTargets;//максимиально доступное атакующих целей.

	void Start(){
		if(target == null){
			target = FindNearestTarget(target);
		}

		if(target == null){
			return;
		}

		maxCountTargets = countTargets;
		// Flight time is horizontal distance / speed. Example: 10 units at speed 5 gives 2 s,
		// which later sets the arc height.
		startDistance = Vector2.Distance(MathExtensions.ToXZVector2(transform.position),MathExtensions.ToXZVector2(target.transform.position));
		timeMoveProjectile = startDistance/speedMove;
		startHeight = transform.position.y;
		// The vertical speed is 1.5 times the horizontal speed.
		speedMoveUp  = speedMove*1.5f;

		parobolicCurve = new AnimationCurve();
		// Curve from +1 to -1: the projectile rises during the first half of the path and falls
		// during the second.
		parobolicCurve.AddKey(new Keyframe(0,1));
		parobolicCurve.AddKey(new Keyframe(1,-1));
	}

	// Update is called once per frame
	void Update () {
		if(target !=null){
			distanceForUse = speedMove * Time.deltaTime;
			Vector3 dirPos = target.transform.position - transform.position;
			if(!isParabolicMovement){
				dirPos = dirPos.normalized*(speedMove*Time.deltaTime);
				transform.LookAt(target.transform);//разворот снаряда на цель.
			}else{
				dirPos = dirPos.normalized*(speedMove*Time.deltaTime);
				float currentDistance = Vector2.Distance(MathExtensions.ToXZVector2(transform.position),MathExtensions.ToXZVector2(target.transform.position));
				//вычесления значения y
				float heightMaxPosition = timeMoveProjectile/2*speedMoveUp;
				float heightTarget = Mathf.Max(target.transform.position.y, startHeight) +heightMaxPosition;
				float tempCheck = (heightTarget-startHeight)/heightMaxPosition;
				float thisDistance = (startDistance-currentDistance)/startDistance;
				float tempY = parobolicCurve.Evaluate(thisDistance/tempCheck);
				dirPos.y = tempY * (speedMoveUp*Time.deltaTime);
				// An arcing shot hits once 95% of the horizontal distance is covered, so it does
				// not rely only on the exact-distance check below.
				if(thisDistance >=0.95f){
					ApplyDo();
				}
			}
			transform.position+=dirPos;
			// The hit radius is one frame's travel distance, so a fast projectile cannot overshoot
			// its target without hitting. An arcing hit above may have left no next target.
			if(target != null && Vector3.Distance(transform.position,target.transform.position) < distanceForUse){
				ApplyDo();
			}
		}else{
			Destroy(gameObject);
		}
	}

	void OnDestroy(){
		if(AppyImpacts!=null){
			AppyImpacts();
		}
	}

	void ApplyDo(){//применяем PropertySkill к цели. 
		if(countTargets > 1){
			// The arc is restarted from the current point for the next jump.
			startDistance = Vector2.Distance(MathExtensions.ToXZVector2(transform.position),MathExtensions.ToXZVector2(target.transform.position));
			timeMoveProjectile = startDistance/speedMove;
			startHeight = transform.position.y;

			PropertySkill[] arrPropertys = GetComponentsInChildren<PropertySkill>();
			foreach(PropertySkill curPr in arrPropertys){
				// Earlier hits are worth more: with 5 of 5 jumps left the multiplier is 2, and on
				// the last hit (1 of 5) it is 1.2.
				float bonusValue = 1 + (float)countTargets/(float)maxCountTargets;
				curPr.ApplyDamageImpacts(target,percentUpParametrs*bonusValue);
			}


			countTargets --;



			target = FindNearestTarget(target);// новая цель поиск

		}else{
			PropertySkill[] arrPropertys = GetComponentsInChildren<PropertySkill>();
			foreach(PropertySkill curPr in arrPropertys){
				float bonusValue = 1 + (float)countTargets/(float)maxCountTargets;
				curPr.ApplyDamageImpacts(target, percentUpParametrs*bonusValue); // наносим урон PropertySkill
			}
			Destroy(gameObject);
		}
	}

	//эта функция нужна для поиска цели. Изначально снаряд прилетит в цель. 
	AI_Enemy FindNearestTarget(AI_Enemy oldTarget){

		List<AI_Enemy> allEnemys = new List<AI_Enemy>(AI_Enemy.listEnemyInScene.Values);//список всех пришельцев AI_Enemy 
		if(allEnemys.Count == 0){
			return null;//если нет ни одного вернем null. 
		}

		// Only enemies within both minDistanceToTarget and 1000 units are considered.
		float minDistance = 1000;
		AI_Enemy newTarget = null;
		//проверяем  все AI_Enemy на дистанцию и дистанцию полета. 
		foreach(AI_Enemy curEnemy in allEnemys){
			if(listAffectedTargets.Contains(curEnemy)){//проверяем, чтобы не вернули на прошлую цель!
				continue;
			}

			if(curEnemy == oldTarget){
				continue;
			}

			float curDistance = Vector3.Distance(curEnemy.transform.position,transform.position);
			
			if(minDistanceToTarget >= curDistance && minDistance > curDistance){
				minDistance = curDistance;
				newTarget = curEnemy;
			}
		}

		if(newTarget!=null){
			listAffectedTargets.Add(oldTarget);
		}
		return newTarget; //возвращаем найденую AI_Enemy 

	}

	public void SetTarget(AI_Enemy Ltarget){//изначальная точка отлета
		target = Ltarget;
	}

	public void ChangeParametrsUp(int LpercentUpParametrs = 1){
		// Speed grows by the percentage; for example, 5 at 20% becomes 6. percentUpParametrs also
		// scales damage, so it is 0 unless this is called.
		speedMove = speedMove + speedMove*LpercentUpParametrs/100;

		percentUpParametrs = LpercentUpParametrs;
	}
}
