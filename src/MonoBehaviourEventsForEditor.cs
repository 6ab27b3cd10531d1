using System;

using UnityEngine;

/// <summary>
/// Runs in edit mode as well as in play mode.
/// </summary>
[ExecuteInEditMode]
public class MonoBehaviourEventsForEditor : MonoBehaviour
{
    public static MonoBehaviourEventsForEditor i;

    public static event Action<int> OnLevelWasLoadedEvent;

    public void Awake()
    {
        // Objects are kept across scene loads only in play mode; edit mode does not allow it.
        if (Application.isPlaying)
            DontDestroyOnLoad(gameObject);
    }

    public void OnLevelWasLoaded(int level)
    {
        if (OnLevelWasLoadedEvent != null)
        {
            OnLevelWasLoadedEvent(level);
        }
    }

    /// <summary>
    /// Create does not check i; each call adds another object and replaces i.
    /// </summary>
    public static void Create()
    {
        var gameObject = new GameObject("MonoBehaviourEventsForEditor");

        var actualScript = gameObject.AddComponent<MonoBehaviourEventsForEditor>();
        i = actualScript;
    }
}
