/*
 * Loads scenes by build index while a loading screen shows progress. TryLoad goes through the one
 * persistent instance. Load shows the UI screen and raises OnStartLoad, then either loads at once
 * or enables the component and starts LoadAsync. While enabled, Update polls progress each frame,
 * passes changes to OnChangeProgress and the screen, and raises OnCompleteLoad at 1.
 * OnLevelWasLoaded and OnDisable turn polling off again.
 */
using System.Collections;
using UnityEngine;
using System;

public class LevelLoader : MonoBehaviour
{
    /// <summary>
    /// Экземпляр компонента LevelLoader.
    /// </summary>
    public static LevelLoader i { get; private set; }
    /// <summary>
    /// Загружается ли в данный момент уровень?
    /// </summary>
    public static bool InLoading { get; private set; }

    private LoadingState loadingState;
    private float timeStartLoad;

    public event Action OnStartLoad;
    /// <summary>
    /// Входной парамерт это состояние прогресса загрузки.
    /// </summary>
    public event Action<float> OnChangeProgress;
    public event Action OnCompleteLoad;

    public bool useAsyncLoad = true;
    [SerializeField]
    private ThreadPriority loadingPriority = ThreadPriority.High;
    [SerializeField]
    private bool allowSceneActivation = true;
    [SerializeField]
    private float minTimeLoading = 2;

    private AsyncOperation loadingProgress;
    private IUIProgrress loadingScreen;
    private float previeValueProgress;
    private float currentProgress
    {
        get
        {
            // Progress is scene progress over 0.9, because async progress holds at 0.9 until
            // activation. With a positive minTimeLoading, it is also held to elapsed time over that
            // duration: 1 s of 2 gives at most 0.5.
            float progress = minTimeLoading > 0
                ? Mathf.Min((Time.time - timeStartLoad)/minTimeLoading, loadingProgress.progress/0.9f)
                : loadingProgress.progress/0.9f;
            return progress;
        }
    }

    private void Awake()
    {
        // Starts disabled, so Update, which reads loadingProgress, runs only after Load has
        // started an async load.
        enabled = false;
        // Any later copy destroys its own object, so the first instance stays the only one.
        if (i == null)
        {
            i = this;
            DontDestroyOnLoad(this);
        }
        else
            if (i != this)
                Destroy(gameObject);
    }

    private void Update()
    {
        // Reports only when the value moves. Time.time is fixed within a frame, so the repeated
        // reads of currentProgress here agree.
        if (currentProgress != previeValueProgress)
        {
            previeValueProgress = currentProgress;
            if (OnChangeProgress != null)
                OnChangeProgress(currentProgress);
            loadingScreen.progress = currentProgress;

            if (currentProgress >= 1 && OnCompleteLoad != null)
            {
                OnCompleteLoad();
                InLoading = false;
            }
        }
    }

    private void OnLevelWasLoaded()
    {
        enabled = false;
        InLoading = false;
    }

    private void OnDisable()
    {
        // Activation is released before the coroutines stop, so a held load can finish instead of
        // staying at 0.9.
        if (loadingProgress != null)
            loadingProgress.allowSceneActivation = true;

        StopAllCoroutines();
    }

    public static void TryLoad(int number)
    {
        // Without an instance nothing loads and InLoading keeps its value.
        if (i != null)
        {
            // An index past the build's scene count falls back to scene 1: with five scenes, 7
            // loads scene 1.
            if (number < Application.levelCount) {
                i.Load(number);
            } else {
                i.Load(1);
            }
            InLoading = true;
        }
    }

    private void Load(int number)
    {
        timeStartLoad = Time.time;
        // Reset so that the first Update after the start sees any progress above 0 as a change.
        previeValueProgress = 0;
        // Fetched for every load before the component is enabled, because Update writes progress
        // to it.
        loadingScreen = ApplicationManager.Instance.UIManager.ShowScreen<UILevelLoader>();

        if (OnStartLoad != null)
            OnStartLoad();

        if (useAsyncLoad)
        {
            enabled = true;
            StartCoroutine(LoadAsync(number));
        }
        else
            Application.LoadLevel(number);
    }

    private IEnumerator LoadAsync(int number)
    {
        loadingProgress = Application.LoadLevelAsync(number);
        loadingProgress.allowSceneActivation = allowSceneActivation;
        Application.backgroundLoadingPriority = loadingPriority;
        // When activation is held back, ActiveLoadedScene releases the scene after minTimeLoading
        // seconds, and only if progress has reached 0.9 by then.
        if (!allowSceneActivation)
            Invoke("ActiveLoadedScene", minTimeLoading);
        yield return loadingProgress;
    }

    [ContextMenu("ActiveLoadedScene")] private void ActiveLoadedScene()
    {
        // currentProgress divides by 0.9, so 0.9 here needs about 81% of the async load and 90% of
        // minTimeLoading elapsed.
        if (loadingProgress != null)
            if (currentProgress >= 0.9f)
                loadingProgress.allowSceneActivation = true;
    }

    private enum LoadingState
    {
        Complete,
        Activation,
        Loading,
        Ending
    }
}
