/*
 * Base UI screen with an overridable visibility flag and change event; Start reports the object
 * name to two analytics services, logging any exception instead of rethrowing it.
 */
using UnityEngine;

public class UIBaseScreen : MonoBehaviour
{


    public virtual event System.Action<bool> ShowChanged;

    public virtual bool IsShow { get; set; }

    protected virtual void Start()
    {
        try
        {
            StartCoroutine(GoogleAnalytics.LogScreen(gameObject.name));
            FlurryManager.ScreenOpened(Application.loadedLevelName, gameObject.name);
        }
        catch (System.Exception execp)
        {
            Debug.Log(execp);
        }
    }
}
