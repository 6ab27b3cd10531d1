/*
 * Shows an ability icon that keeps facing the camera. SwitchAbilities sets the state, loads the
 * material for it from the path table and restarts the timer. Update counts the timer down while
 * the game is not paused and the state is not None. When the timer runs out, the state switches
 * back to None, which hides the renderer.
 */
using UnityEngine;

public class IconHeader : MonoBehaviour
{
    #region inspector

    [SerializeField]
    MeshRenderer iconRenderer;

    #endregion

    Abilities currentState = Abilities.None;
    Transform CachedTransform;
    Transform cameraTransform;

    TimeCounter stateTimer;

    protected virtual void Awake()
    {
        iconRenderer.enabled = false;
        stateTimer = new TimeCounter();
        CachedTransform = transform;
        cameraTransform = Camera.main.transform;
    }

    protected virtual void Update()
    {
        // The icon copies the camera's rotation instead of pointing at the camera's position, so
        // it stays parallel to the screen.
        CachedTransform.LookAt(CachedTransform.position + cameraTransform.rotation * Vector3.back,
            cameraTransform.rotation * Vector3.up);

        if (currentState != Abilities.None && !PauseManager.IsPaused)
        {
            stateTimer.Elapse(Time.deltaTime);
            if (stateTimer.IsElapsed)
                SwitchAbilities(Abilities.None);
        }
    }

    public virtual void SwitchAbilities(Abilities newState, float time = 0)
    {
        currentState = newState;

        if (newState == Abilities.None)
        {
            iconRenderer.enabled = false;
            return;
        }
        iconRenderer.enabled = true;

        // For a state with no path, the state is still stored and the renderer stays on with its
        // old material, and the timer is not restarted.
        if (!ResourceLoader.AbilitiesMaterialPaths.ContainsKey(newState))
        {
            Debug.LogError("Cant find sprite");
            return;
        }

        stateTimer.Reset(time);
        iconRenderer.material = Resources.Load<Material>(ResourceLoader.AbilitiesMaterialPaths[newState]);
    }
}
