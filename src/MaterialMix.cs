using UnityEngine;

public class MaterialMix : MonoBehaviour {
    public Material mat1;
    public Material mat2;
    [Range(0f, 1f)]
    public float mix;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Renderer.material is this renderer's own instance, so shared materials stay untouched.
        GetComponent<Renderer>().material.Lerp(mat1, mat2, mix);
    }
}
