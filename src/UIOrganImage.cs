/*
 * Mirrors an on/off state into the attached Animator's "isActive" parameter, writing it only when
 * the state changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOrganImage : MonoBehaviour
{
	bool isActive;
	Animator animator;

	void Start()
	{
		animator = GetComponent<Animator>();
	}
		
	public void SetActive(bool active){
		// isActive starts false, so a first SetActive(false) leaves the Animator untouched.
		if (active != isActive) {
			isActive = active;
			animator.SetBool ("isActive", isActive);
		}

	}

}
