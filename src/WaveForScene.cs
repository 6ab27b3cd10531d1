/*
 * Serializable description of one wave across several spawn points. ReCalculateSizeArray syncs the
 * point flags, the per-point WaveForPoint entries and the active lists with the spawn system's
 * points. Setup then binds each active spawn to its point. StartWaveProgramm runs all active
 * spawns as parallel coroutines, and WaitEndWave waits for the longest of them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class WaveForScene {

    [HideInInspector]
    public string name = "wave";
    float _timeWaves;

    public float complexityWave = 1;

    float timeStartWave;
    [HideInInspector]
    public BaseSpawnSystem baseSpawnSystem;


    public float timeWaves
    {
        // DefaultIfEmpty makes this 0 when no spawn is active.
        get
        {
            // The wave lasts as long as its longest point, start delay and end delay included.
            _timeWaves = activeSpawns.Select(a => a.timeWaveFull).DefaultIfEmpty().Max();
            return _timeWaves;
        }
    }

    public float waveProgress
    {
        get
        {
            // Example: started at 10, now 25, timeWaves 30 gives 0.5.
            float progressTime = PauseManager.time - timeStartWave;
            return progressTime / timeWaves;
        }
    }

    public List<bool> availabelPoints = new List<bool>();

    [HideInInspector]
    public List<WaveForPoint> spawns = new List<WaveForPoint>();
    public List<WaveForPoint> activeSpawns = new List<WaveForPoint>();
    [HideInInspector]
    public List<Transform> activPoints = new List<Transform>();

    public WaveForScene()
    {
        complexityWave = 1;
    }

    public void Setup(BaseSpawnSystem parentSpawnSystem)
    {
        baseSpawnSystem = parentSpawnSystem;
        SetupPoints();
    }


    /// <summary>
    /// Restricts one active point to a single monster; a point index beyond activeSpawns is
    /// ignored.
    /// </summary>
    public void SetAvalibleMonster(int point , int monsterNum)
    {
        if(activeSpawns.Count > point)
        {
            for (byte i = 0; i < activeSpawns[point].availableMonsters.Count; i++)
            {
                    activeSpawns[point].availableMonsters[i] = (i == monsterNum);
            }

        }
    }

    /// <summary>
    /// Needs Setup first, because each point's coroutine uses the spawn system and monster sequence
    /// set there.
    /// </summary>
    public void StartWaveProgramm()
    {
        timeStartWave = PauseManager.time;
        for (int i = 0; i < activeSpawns.Count; i++)
        {
            baseSpawnSystem.StartCoroutine(activeSpawns[i].StartWaveProgramm());
        }
    }


    public IEnumerator WaitEndWave()
    {
        yield return baseSpawnSystem.StartCoroutine(DigMetods.WaitTimeIfEnable(baseSpawnSystem, timeWaves));
    }

    /// <summary>
    /// Pairs activeSpawns and activPoints by index, relying on ReCalculateSizeArray having built
    /// both from the same flags.
    /// </summary>
    private void SetupPoints()
    {
        for (int i = 0; i < activPoints.Count; i++)
        {
            activeSpawns[i].Setup(baseSpawnSystem,this, activPoints[i]);
        }
    }
    public void ReCalculateSizeArray()
    {
        #region доступные точки
        while (availabelPoints.Count != baseSpawnSystem.points.Length)
        {
            if (availabelPoints.Count > baseSpawnSystem.points.Length)
                availabelPoints.RemoveAt(availabelPoints.Count - 1);
            else
                availabelPoints.Add(false);
        }
            // Rebuilt on every call from the flags, in point order.
            activPoints.Clear();
            for (int i = 0; i < availabelPoints.Count; i++)
            {
                if (availabelPoints[i])
                    activPoints.Add(baseSpawnSystem.points[i]);
            }
        #endregion


        // spawns holds one entry per point, active or not, so an unchecked point keeps its
        // settings.
        while (spawns.Count != availabelPoints.Count)
        {
            if (spawns.Count > availabelPoints.Count)
                spawns.RemoveAt(spawns.Count - 1);
            else
                spawns.Add(new WaveForPoint());
        }
        // Rebuilt when the selection changes; each active spawn carries its point's name.
        if (!activeSpawns.Select(a => a.name).SequenceEqual(activPoints.Select(p => p.name)))
        {
            activeSpawns.Clear();
            for (int i = 0; i < availabelPoints.Count; i++)
            {
                if (availabelPoints[i])
                    activeSpawns.Add(spawns[i]);
            }
        }
            
        // Names are assigned after any rebuild, so the next comparison sees matching lists.
        for (int i = 0; i < activPoints.Count; i++)
        {
            activeSpawns[i].name = activPoints[i].name;
        }

        for(int i = 0; i<spawns.Count; i++)
        {
            spawns[i].ReCalculateSizeArray();
        }
    }
}
