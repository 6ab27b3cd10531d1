using UnityEngine;

public class VibrationToCamera : MonoBehaviour {


	// Use this for initialization
	void Start () 
    {
        // Needs a main camera that has a CameraShake component.
        Camera.main.GetComponent<CameraShake>().Play(0.2f);
	}
}
