using UnityEngine;
using System.Collections.Generic;
 
// Creates an extruded trail exactly like the one in the movie Tron
 
[AddComponentMenu("Others/Trail")]
[RequireComponent(typeof(MeshFilter))]
public class Trail : MonoBehaviour
{
    public bool alwaysUp;
     
    public float height = 2.0f; // Height of the trail in units
    public float time = 2.0f; // The trails decay time (i.e. is a point is seconds the object was created)
    public float minDistance = 0.1f; // distance of movement to activate the trail
 
    public Color startColor = Color.white; // trails head is of this color
    public Color endColor = new Color(1, 1, 1, 0); // and fades to this color
 
    /// <summary>
    /// Newest section is at index 0 and the oldest at the end, so old sections are trimmed from the
    /// end.
    /// </summary>
    private List<TronTrailSection> sections = new List<TronTrailSection>();
    
    // Use this for initialization
    void Start() { }
     
    // Update is called once per frame
    void Update() { }
 
    // makes sure the mesh is redrawn continuously so that our trail stays in world space
    void LateUpdate()
    {
        var position = transform.position; // cache position
        var timeNow = Time.time; // and current time
         
        // remove any sections which are too old
        while (sections.Count > 0 && timeNow > sections[sections.Count-1].time + time )
            sections.RemoveAt(sections.Count-1);
         
        // add a new section if need be
        if (sections.Count == 0 || (sections[0].point - position).sqrMagnitude > minDistance*minDistance)
        {
            var section = new TronTrailSection();
            section.point = position;
            if (alwaysUp) {
                section.upDir = Vector3.up;
            } else {
                // Without alwaysUp the trail ribbon follows the object's own tilt.
                section.upDir = transform.TransformDirection(Vector3.up);
            }
             
            section.time = timeNow;
            sections.Insert(0, section);
        }
 
        var mesh = GetComponent<MeshFilter>().mesh;
        // The mesh is rebuilt from scratch every frame, so the trail stays in world space while
        // the object moves.
        mesh.Clear();
 
        if (sections.Count < 2)
            return; // the minimum number of sections is 2
 
         
        // Each section gives two vertices, the base point and the point height units above it.
        var vertices = new Vector3[sections.Count*2];
        var colors = new Color[sections.Count*2];
        var uvs = new Vector2[sections.Count*2];
         
        // Sections are stored in world space and converted into this object's local space, because
        // the mesh is drawn relative to the transform.
        var worldToLocal = transform.worldToLocalMatrix;
        for (int i=0; i < sections.Count; ++i)
        {
            var section = sections[i];
            float u = 0; // u is float from 0 to 1 from start to end of the trail
            // The head is pinned at u = 0 so it always shows startColor; for the others, age 1 s
            // with time 2 gives u 0.5.
            if (i != 0)
                u = Mathf.Clamp01((Time.time - section.time)/time);
            var sectionUp = section.upDir;
            vertices[i*2] = worldToLocal.MultiplyPoint( section.point);
            vertices[i*2+1] = worldToLocal.MultiplyPoint( section.point + sectionUp * height);
            uvs[i*2] = new Vector2(u, 0.0f);
            uvs[i*2+1] = new Vector2(u, 1.0f);
            var color = Color.Lerp(startColor, endColor, u);
            colors[i*2] = color;
            colors[i*2+1] = color;
        }
        // Each pair of neighbouring sections makes one quad of two triangles; for example, 4
        // sections give 3 quads and 18 indices.
        var triangles = new int[(sections.Count-1)*2*3];
 
        for (int i = 0; i < triangles.Length/6; ++i)
        {
            triangles[i*6] = i*2;
            triangles[i*6+1] = i*2 + 1;
            triangles[i*6+2] = i*2 + 2;
             
            triangles[i*6+3] = i*2 + 2;
            triangles[i*6+4] = i*2 + 1;
            triangles[i*6+5] = i*2 + 3;
        }
 
        // Vertices are assigned before triangles so the indices point at vertices that exist.
        mesh.vertices = vertices;
        mesh.colors = colors;
        mesh.uv = uvs;
        mesh.triangles = triangles;
    }
}
 
///<summary>
// The data for each visual section of the trail
///</summary> 
public class TronTrailSection
{
    public Vector3 point;
    public Vector3 upDir;
    public float time;
}
