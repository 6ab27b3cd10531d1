/*
 * Builds a flat one-unit quad in the XZ plane on this object, adding a MeshFilter and MeshRenderer
 * if they are missing. It then rescales the object every frame so the quad's full width is twice
 * radius. ExecuteInEditMode makes the size follow the field in the Editor as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RadiusDoTower : MonoBehaviour {
    public Material mat;
    public float radius = 1;

    private Vector3[] arrVerticles = new[] {
        new Vector3(0.5f, 0, 0.5f),
        new Vector3(-0.5f, 0, 0.5f),
        new Vector3(0.5f, 0, -0.5f),
        new Vector3(-0.5f, 0, -0.5f),
    };
    /// <summary>
    /// Two triangles over the four corners. The uv array maps each corner to one corner of the
    /// texture.
    /// </summary>
    private int[] arrTriangle = new[] { 0, 3, 1, 0, 2, 3 };
    private Vector2[] arrUv = new[] {
        new Vector2(0, 0),
        new Vector2(1, 0),
        new Vector2(0, 1),
        new Vector2(1, 1)
    };
     
    void Start () {
        InstanceNewMesh();
        if (!GetComponent<MeshRenderer>())
            gameObject.AddComponent<MeshRenderer>();

        // mat is assigned on every Start and replaces any material already on the renderer.
        GetComponent<MeshRenderer>().material = mat;
	}

    [ContextMenu("InstanceNewMesh")]
    void InstanceNewMesh()
    {
        Mesh newMesh = new Mesh();
        //Заполняем
        newMesh.vertices = arrVerticles;
        newMesh.triangles = arrTriangle;
        newMesh.uv = arrUv;
        newMesh.RecalculateBounds();
        newMesh.RecalculateNormals();

        if (!GetComponent<MeshFilter>())
            gameObject.AddComponent<MeshFilter>();
        // Running InstanceNewMesh again from the context menu assigns a fresh quad mesh.
        GetComponent<MeshFilter>().mesh = newMesh;
    }

    void Update () 
    {
        ApplySizeToMesh();
	}

    void ApplySizeToMesh()
    {
        // The quad is 1 unit wide, so scaling by 2 × radius makes its half-width equal radius:
        // radius 3 gives scale 6. Y scale stays at 1.
        float targetRadius = radius * 2;
        transform.localScale = new Vector3(targetRadius, 1, targetRadius);
    }
}
