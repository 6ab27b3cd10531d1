/*
 * Sets up a single root object that survives scene loads and holds the shared data services. The
 * first instance moves to the origin and becomes persistent, and any later copy destroys its own
 * GameObject. It then makes sure StaticBaseInformation, LevelLoader, UITranslate, LevelSaver and
 * AudioData exist, first by searching the scene and then by instantiating data prefabs. Finally it
 * parents them, and ApplicationManager, under itself, and forwards each scene-load index through
 * OnLevelWasLoadedEvent.
 */
using UnityEngine;
using System;

public class DontDestroyController : MonoBehaviour
{
    static public DontDestroyController i { get; private set; }

    public void OnLevelWasLoaded(int level)
    {
        if (OnLevelWasLoadedEvent != null)
        {
            OnLevelWasLoadedEvent(level);
        }
    }

    void Awake()
    {
        if (i == null)
        {
            i = this;
            // The chained assignment sets both rotation and position to zero, so parented children
            // keep their own offsets.
            transform.eulerAngles = transform.position = Vector3.zero;

            //DontDestroy
            DontDestroyOnLoad(this);
        }
        else if (i != this)
        {
            // A copy that arrives with a newly loaded scene removes itself and skips the setup
            // below.
            Destroy(gameObject);
            return;
        }

        //Set DontDestroy on scene objects
        if (StaticBaseInformation.instance == null)
        {
            // The found or created object is not kept; the parenting step below reads each type's
            // static reference instead.
            var staticBaseInfomation = FindObjectOfType<StaticBaseInformation>();
            if (staticBaseInfomation == null)
            {
                staticBaseInfomation = ResourceLoader.InstantiateDataPrefab<StaticBaseInformation>();
            }
        }

        if (LevelLoader.i == null)
        {
            var levelLoader = FindObjectOfType<LevelLoader>();
            if (levelLoader == null)
            {
                levelLoader = ResourceLoader.InstantiateDataPrefab<LevelLoader>();
            }
        }

        if (UITranslate.i == null)
        {
            var uiTranslate = FindObjectOfType<UITranslate>();
            if (uiTranslate == null)
            {
                uiTranslate = ResourceLoader.InstantiateDataPrefab<UITranslate>();
            }
        }

        if (LevelSaver.i == null)
        {
            var levelSaver = FindObjectOfType<LevelSaver>();
            if (levelSaver == null)
            {
                levelSaver = ResourceLoader.InstantiateDataPrefab<LevelSaver>();
            }
        }

        if (AudioData.i == null)
        {
            var levelData = FindObjectOfType<AudioData>();
            if (levelData == null)
            {
                levelData = ResourceLoader.InstantiateDataPrefab<AudioData>();
            }
        }

        UnityAnaliticSender.Init();

        //Set DontDestroyParent
        if (LevelLoader.i != null) LevelLoader.i.transform.SetParent(this.transform);
        if (UITranslate.i != null) UITranslate.i.transform.SetParent(this.transform);
        if (LevelSaver.i != null) LevelSaver.i.transform.SetParent(this.transform);
        // Reading Instance here can create the ApplicationManager if none exists yet.
        if (ApplicationManager.Instance != null) ApplicationManager.Instance.transform.SetParent(this.transform);
        if (StaticBaseInformation.instance != null) StaticBaseInformation.instance.transform.SetParent(this.transform);
        // As children of this persistent root, these objects survive scene loads with it.
        if (AudioData.i != null) AudioData.i.transform.SetParent(this.transform);

        //Test Objects
        if (Debug.isDebugBuild)
        {
            // Test tools are added only in debug builds, and only when the scene lacks them.
            TestConsole testConsole = FindObjectOfType<TestConsole>();
            if (testConsole == null)
            {
                testConsole = ResourceLoader.InstantiateTestObjects<TestConsole>();
                testConsole.transform.SetParent(this.transform);
            }

            Reporter reporter = FindObjectOfType<Reporter>();
            if (reporter == null)
            {
                reporter = ResourceLoader.InstantiateTestObjects<Reporter>();
                reporter.transform.SetParent(this.transform);
            }
        }
    }

    /// <summary>
    /// event dispatched from method OnLevelWasLoaded
    /// </summary>
    public event Action<int> OnLevelWasLoadedEvent;
}
