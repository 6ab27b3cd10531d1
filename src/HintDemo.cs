/*
 * Keeps one scene instance, stored statically in Awake, that spawns a demo prefab at a spawn point
 * and switches between two audio listeners. Show and ShowRedButton turn the view on, destroy any
 * previous spawn and instantiate a new one. Hide, OnEnable and OnDisable turn it off. The static
 * members depend on Awake having run first.
 */
using UnityEngine;

public class HintDemo : MonoBehaviour
{
    static HintDemo i;

    GameObject instanceDemoContent;

    public Texture outputImage;
    public Transform pointInstantiate;

    [SerializeField] AudioListener camDemoSceneAudioListener;
    AudioListener camGameSceneAudioListener;

    bool _isActive = true;

    public static Texture OutputImage { get { return i.outputImage; } }

    public static bool IsActive
    {
        get { return i._isActive; }
        private set
        {
            // Because the field starts true, the first OnEnable passes this check, hides the
            // children and enables the main camera's listener.
            if (i._isActive == value) return;

            i._isActive = value;
            foreach (Transform child in i.gameObject.transform)
                child.gameObject.SetActive(i._isActive);

            i.camGameSceneAudioListener.enabled = !value;
            i.camDemoSceneAudioListener.enabled = value;
        }
    }

    void Awake()
    {
        i = this;
        camGameSceneAudioListener = Camera.main.GetComponent<AudioListener>();
    }

    void OnEnable() { IsActive = false; }
    void OnDisable() { IsActive = false; }
    public static void Hide() { IsActive = false; }

    public static void ShowRedButton()
    {
        IsActive = true;
        if (i.instanceDemoContent != null) Destroy(i.instanceDemoContent);

        CreateInstanceDemoContent(ResourceLoader.LoadDemoRedButtonPrefab());
    }
    public static void Show(ContentType type, int index)
    {
        IsActive = true;
        if (i.instanceDemoContent != null) Destroy(i.instanceDemoContent);

        CreateInstanceDemoContent(ResourceLoader.LoadDemoPrefab(type, index));
    }

    static void CreateInstanceDemoContent(GameObject prefab)
    {
        if (prefab == null)
        {
            Debug.LogError("demo object not found");
            return;
        }
        
        i.instanceDemoContent = (GameObject)Instantiate(prefab, i.pointInstantiate.position, i.pointInstantiate.rotation);
        // SetParent keeps the world position and rotation from the spawn point; localScale is then
        // forced to one under the new parent.
        i.instanceDemoContent.transform.SetParent(i.gameObject.transform.root);
        i.instanceDemoContent.transform.localScale = Vector3.one;
    }
}
