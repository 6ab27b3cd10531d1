using UnityEngine;

public class TranslateThis : MonoBehaviour {

public Vector3 speed;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // Moves in local space, at speed units per second.
        this.transform.Translate(speed * Time.deltaTime);
	}
}
