/*
 * Base component for wave spawning that holds the wave list, the spawn points and the timing
 * settings, and lets subclasses override StartWaveProgramm, the WaveProgramm coroutine and
 * coeffProgress. StartWaveProgramm marks spawning as started and raises WaveProgramStarted.
 * Subclasses report each finished wave through CallOnWavePassed. Helper methods estimate the
 * resource at a given time and scale a monster's power by that resource.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
public class BaseSpawnSystem : MonoBehaviour
{
    [Tooltip("Волны врагов - выполняются последовательно")]
    [SerializeField]
    public WaveForScene[] waves;
    [Tooltip("Ключевые точки для создания существ")]
    public Transform[] points;
    [Tooltip("Суммарное время всех волн(Чтение)")]
    [HideInInspector]
    public float timeAllWaves;
    public float complexity = 1f;
    [Tooltip("Стартовая задержка")]
    public float timeStartDelay = 3f;

    public event Action<int> onWavePassed;
    public event Action WaveProgramStarted;

	public virtual float coeffProgress { get; protected set; }
    [HideInInspector]
    public bool IsSpawnStarted { get; protected set; }

	
    public virtual void StartWaveProgramm()
    {
        IsSpawnStarted = true;
        if (WaveProgramStarted != null)
		{
            WaveProgramStarted();
		}
    }

    public float CalculatePowerMonster(int id, int resourceInScene)
    {
        // Power grows linearly with resource: a base power of 10 with 4 resource gives 10 * (1 +
        // 4) = 50, and zero resource leaves the base power unchanged.
        float power = StaticBaseInformation.instance.monsters[id].power * (1+resourceInScene);
        return power;
    }

    protected virtual IEnumerator WaveProgramm()
    {
        yield return 0;
    }

    protected void CallOnWavePassed(int obj)
	{
        if (onWavePassed != null)
            onWavePassed(obj);
	}

    [ContextMenu("GetPointsFromChildren")]
    protected void GetPointsFromChildren()
    {
        // Replaces the array with the direct children in hierarchy order, so grandchildren are not
        // included.
        points = new Transform[transform.childCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = transform.GetChild(i);
        }
    }

    public int GetResourceByTime(float targetTime)
    {
        var res = Money.i.resourcePerSecond * targetTime;

        var startRes = Money.i.startResourceInScene;
        // The start resource is added to rate times time, and the sum is truncated toward zero: a
        // rate of 2.5 over 3 seconds with a start of 10 gives 7.5 + 10 = 17.
        return (int)(res + startRes);
    }

    void OnDrawGizmos()
    {
        for (int i = 0; i < points.Length; i++)
        {
            Gizmos.DrawIcon(points[i].position, "portal_Gizmo.psd", false);
        }
    }
}
