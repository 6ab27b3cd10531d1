/*
 * Serializable settings and runtime for one spawn point within a wave. Setup links the point to
 * the spawn system, its parent WaveForScene and a Transform. Formation then builds the monster ID
 * sequence from the availableMonsters flags. StartWaveProgramm waits the start delay, spawns the
 * sequence at even intervals across timeWave, and waits the end delay. Each spawned monster's HP
 * comes from the product of four complexity factors, and ReCalculateSizeArray keeps the flag list
 * as long as the monster catalogue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class WaveForPoint
{
    [HideInInspector]
    public string name = string.Empty;

    [SerializeField,Tooltip("Задержка после окончания волны")]
    float timeDeleyEnd;

    [HideInInspector]
    public float waveProgress;
    Transform point;

    [SerializeField,Tooltip("доступные монстры для точки(из выбранных монстров будет автоматически сформированна последовательность монстров)")]
    public List<bool> availableMonsters = new List<bool>();

    [Tooltip("Сколько монстров нужно создать за отведенное время")]
    public int countMonsters = 5;
    int[] monstersID;

    [SerializeField, Tooltip("Задержка перед стартом волны")]
    float timeDeleyStart = 5;
    [SerializeField, Tooltip("Длительность волны")]
    float timeWave = 20;
    
    [SerializeField, Tooltip("сложность для текущей точки")]
    float complexityPoint = 1;


    BaseSpawnSystem baseSpawnSystem;
    WaveForScene parentWaveForScene;
    public WaveForPoint()
    {
        // A new point starts with monster 0 available.
        availableMonsters.Add(true);
    }

    public float timeDelaySpawn
    {
        get
        {
            // Example: timeWave 20 and countMonsters 5 give one spawn every 4 seconds.
            return timeWave / countMonsters;
        }
    }

    public float timeWaveFull
    {
        get
        {
            return (timeDeleyStart + timeWave + timeDeleyEnd);
        }
    }

    public void Setup(BaseSpawnSystem parentSpawnSystem,WaveForScene waveForScene,Transform newPoint)
    {
        baseSpawnSystem = parentSpawnSystem;
        parentWaveForScene = waveForScene;
        Formation(newPoint);
    }
    public IEnumerator StartWaveProgramm()
    {
        yield return baseSpawnSystem.StartCoroutine(DigMetods.WaitTimeIfEnable(baseSpawnSystem, timeDeleyStart));
        for (int i = 0; i < monstersID.Length; i++)
        {
            // Set before each spawn, so with 5 monsters it reads 0, 0.2 … 0.8.
            waveProgress = (float)i / monstersID.Length;
            CreateNewMonster(monstersID[i]);
            yield return baseSpawnSystem.StartCoroutine(DigMetods.WaitTimeIfEnable(baseSpawnSystem, timeDelaySpawn));
        }

        yield return baseSpawnSystem.StartCoroutine(DigMetods.WaitTimeIfEnable(baseSpawnSystem, timeDeleyEnd));
    }

    void CreateNewMonster(int id)
    {
        GameObject m = UnityEngine.Object.Instantiate(StaticBaseInformation.instance.monsters[id].prefabMonster, point.position, point.rotation) as GameObject;

        var addComplexity = baseSpawnSystem.CalculatePowerMonster(id, Money.i.AllResourceInScene);

        if (m == null) return;

        // If any factor is zero, HP falls back to a flat 100; otherwise CalculateHpByPower
        // receives the product of all four.
        if (addComplexity == 0 || complexityPoint == 0 || parentWaveForScene.complexityWave == 0 || baseSpawnSystem.complexity == 0)
        {
            m.GetComponentInChildren<DamageReceiver>().HP = 100;
        }
        else
        {
            m.GetComponentInChildren<DamageReceiver>().HP = StaticBaseInformation.instance.monsters[id].CalculateHpByPower(
           addComplexity * complexityPoint * parentWaveForScene.complexityWave* baseSpawnSystem.complexity);
        }

        // The first time a monster ID spawns, it is recorded in the profile and unlocked.
        if (!Profile.TestOpenContentMonster(id))
        {
            Profile.SetNewOpenContentMonster(id);
            OpenLockManeger.UnlockMonster(id);
        }
    }

    void Formation(Transform newPoint)
    {
        point = newPoint;

        // Collects the indices of true flags, e.g. [true, false, true] gives [0, 2].
        var arrayIndexNeedAvailableMonsters = availableMonsters.Select((a, index) => new { a, index }).Where(x => (x.a == true)).Select(x => x.index).ToList();

        if (arrayIndexNeedAvailableMonsters.Count == 0)
        {
            monstersID = new int[0];
            return;
        }
        if (arrayIndexNeedAvailableMonsters.Count == 1)
        {
            monstersID = new int[countMonsters];
            for(int i =0;i< countMonsters;i++)
            {
                monstersID[i] = arrayIndexNeedAvailableMonsters[0];
            }
            return;
        }

        monstersID = new int[countMonsters];

        for (int i = 0; i < countMonsters; i++)
        {
            // With several candidates each slot is picked uniformly at random; the integer
            // Random.Range excludes its upper bound.
            int j = UnityEngine.Random.Range(0, arrayIndexNeedAvailableMonsters.Count);

            monstersID[i] = arrayIndexNeedAvailableMonsters[j];
        }


    }


    public void ReCalculateSizeArray()
    {
        #region для доступных монстров
        // Trims from the end or pads with false until the count matches the monster catalogue.
        while (availableMonsters.Count != StaticBaseInformation.instance.monsters.Count)
        {
            if (availableMonsters.Count > StaticBaseInformation.instance.monsters.Count)
                availableMonsters.RemoveAt(availableMonsters.Count - 1);
            else
                availableMonsters.Add(false);
        }
        #endregion
    }
}
