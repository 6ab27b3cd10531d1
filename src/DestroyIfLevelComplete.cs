/*
 * Destroys its object when BattleManager reports level completion, listening only while enabled.
 */
using UnityEngine;

public class DestroyIfLevelComplete : MonoBehaviour 
{
	void OnEnable ()
	{
		BattleManager.OnCompleteLevel += DestroyMe;
	}
	void OnDisable()
	{
        BattleManager.OnCompleteLevel -= DestroyMe;
	}
	void DestroyMe(TypeEndLevel type)
    {
		Destroy(gameObject);
	}
}
