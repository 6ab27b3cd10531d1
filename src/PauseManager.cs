/*
 * Pauses gameplay by disabling every MonoBehaviour on and under objects tagged GamePlayObject, and
 * provides a clock that excludes paused time. Setting IsPaused to true records the disabled
 * components and the pause start time. Setting it to false re-enables those components, adds the
 * pause length to timeInPaused and raises onChangePause. All state is static, so it is shared
 * across instances and scenes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public const string targetTag = "GamePlayObject";
    public static float timeOnPlay;
    public static float timeInPaused;
    public static float timeOnPause = 0;
    public static event Action<bool> onChangePause;
    private static bool isPaused;
    private static readonly List<MonoBehaviour> pausedTargets = new List<MonoBehaviour>();
    public static float time
    {
        get
        {
            if (IsPaused)
            {
                // The clock is frozen while paused. Example: pausing at Time.time 10 with 2 s
                // already paused gives 8 until resume. Resuming at 13 raises timeInPaused to 5, so
                // at 14 time reads 9.
                return timeOnPause - timeInPaused;
            }
            else return Time.time - timeInPaused;
        }
    }

    public static bool IsPaused
    {
        get { return isPaused; }
        set
        {
            // Setting the same value does nothing, so onChangePause fires only on real changes.
            if (value == isPaused) return;

            isPaused = value;
            // An exception from enabling or disabling a component is logged, so the timing and
            // event below still run. Resuming enables only what the pause disabled.
            try
            {
                foreach (var component in value ? FindAllTargets() : pausedTargets.ToArray())
                {
                    if (component != null && component.enabled == value)
                    {
                        component.enabled = !value;
                        if (value) pausedTargets.Add(component);
                    }
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            if (value)
            {
                timeOnPause = Time.time;
            }
            else
            {
                pausedTargets.Clear();
                timeOnPlay = Time.time;
                timeInPaused += timeOnPlay - timeOnPause;
                timeOnPause = 0;
            }
            if (onChangePause != null)
            {
                onChangePause(value);
            }
        }
    }

    private void Awake()
    {
      // Static state outlives scenes, so this resumes a pause carried over from a previous scene.
      IsPaused = false;   
    }

    private void Start()
    {
        // Clears the accumulated pause time, so time equals Time.time again from this point.
        timeOnPause = 0;
        timeInPaused = 0;
    }

    [ContextMenu("metod1")]
    private void metod1()
    {
        StartCoroutine(Programm1());
    }

    private IEnumerator Programm1()
    {
        yield return StartCoroutine(DigMetods.WaitTimeIfEnable(this, 10));
    }
    
    private static MonoBehaviour[] FindAllTargets()
    {
        // FindGameObjectsWithTag returns only active objects, and GetComponentsInChildren skips
        // inactive children by default.
        var gs = GameObject.FindGameObjectsWithTag(targetTag);
        List<MonoBehaviour> components = new List<MonoBehaviour>();
        foreach (var g in gs)
        {
            components.AddRange(g.GetComponentsInChildren<MonoBehaviour>());
        }
        return components.ToArray();
    }
    
    [ContextMenu("Pause")]
    private void Pause()
    {
        IsPaused = true;
    }
    
    [ContextMenu("Play")]
    private void Play()
    {
        IsPaused = false;
    }
}
