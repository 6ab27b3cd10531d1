/*
 * Scrolls the offsets of up to five named texture slots on this object's material in step. Each
 * offset grows linearly with time at scrollSpeed, and each slot has its own on/off flag.
 */
using UnityEngine;
 
// make a scrolling UV animation.
// works with standard unity particles) 
 
[AddComponentMenu("Others/UVScroller")]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class UVScroller : MonoBehaviour
{
    public Vector2 scrollSpeed = new Vector2(0.5f, 0.5f);
    public bool ScrollMainTexture = true;
    public bool ScrollHeightTexture = true;
    public bool ScrollFoamTexture = true;
    public bool ScrollBumpedTexture = true;
    public bool ScrollIlluminTexture = true;
     
    // Use this for initialization
    void Start() { }
    
    // Update is called once per frame
    void Update()
    {
        // The offset is total time times speed, not a sum of per-frame steps. Speed (0.5, 0.5) at
        // 4 s gives (2, 2), which on repeat-wrapped textures looks the same as (0, 0).
        var yOffset = Time.time * scrollSpeed;
        // Renderer.material gives this renderer its own material instance instead of the shared
        // asset, so other objects using the asset do not scroll.
        Material material = GetComponent<Renderer>().material;
        if (ScrollMainTexture)
            material.SetTextureOffset("_MainTex", new Vector2(yOffset.x,yOffset.y));

        if (ScrollHeightTexture)
            material.SetTextureOffset("_HeightTex", new Vector2(yOffset.x,yOffset.y));
        if (ScrollFoamTexture)
            material.SetTextureOffset("_FoamTex", new Vector2(yOffset.x, yOffset.y));

        if (ScrollBumpedTexture)
            material.SetTextureOffset("_BumpMap", new Vector2(yOffset.x, yOffset.y));

        if (ScrollIlluminTexture)
            material.SetTextureOffset("_Illum", new Vector2(yOffset.x, yOffset.y));
        
    }
}
