/*
 * Runs waves one after another. After the start delay each wave is started and awaited,
 * CallOnWavePassed reports its index, and isCompleteSpawns is set once the last wave ends. In
 * infinite mode the loop wraps back to the first wave, multiplies complexity by coeffInfinity on
 * each lap, and rerolls the monsters of every wave after the first before it starts. coeffProgress
 * reports the elapsed time over the summed wave time. Start sets up each wave and computes
 * timeAllWaves, while Reset fills the points and a default wave in the editor.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DefaultModeSpawnSystem : BaseSpawnSystem
{
    [HideInInspector]
    public bool isCompleteSpawns = false;

    float timeStartSpawn;
    bool isSpawning;

    [SerializeField]
    private float coeffInfinity = 1f;

    public override float coeffProgress
	{
        get 
        { 
            if (isSpawning) 
            {
                var doneTime = PauseManager.time - timeStartSpawn;
                // Example: 30 s after spawning began, with 120 s of total wave time, gives 0.25.
                // In infinite mode the start time is not reset on wrap, so the value keeps rising
                // past 1.
                return doneTime / timeAllWaves;
            }
            return 0f; 
        }
    }

    void Reset()
    {
        GetPointsFromChildren();
        if (points.Length>0)
        {
            waves = new WaveForScene[1] { new WaveForScene() };
            // The list gets the point count as capacity but starts with a single true entry.
            waves[0].availabelPoints = new List<bool>(points.Length);
            waves[0].availabelPoints.Add(true);

            ReCalculateSizeArray();
        }
    }

    void Start()
    {
        for (int i = 0; i < waves.Length; i++)
        {
            waves[i].Setup(this);
        }

        CalculateFullTimeWaves();
    }

    public override void StartWaveProgramm()
    {
        // Set here and set again once the start delay ends; the coroutine starts before the base
        // raises WaveProgramStarted.
        timeStartSpawn = PauseManager.time;
        StartCoroutine(WaveProgramm());
        base.StartWaveProgramm();
    }

    protected override IEnumerator WaveProgramm()
    {
        // The base coroutine only waits one frame before the delay begins.
        yield return StartCoroutine(base.WaveProgramm());

        yield return new WaitForSeconds(timeStartDelay);
        // Progress counts from the first wave: it stands still until then and reaches 1 only once
        // the last wave has spawned.
        timeStartSpawn = PauseManager.time;
        isSpawning = true;

        int i = 0;
        while (i < waves.Length)
        {
            //Если это бесконечный режим то нужна реорганизация волны
            if (ApplicationManager.SelectedGameMode == LvlState.infinite)
            {
                if (i > 0)
                {
                    // The reroll coroutine is not awaited, but its loop runs synchronously up to
                    // its final yield, so the wave is rebuilt before it starts on the next line.
                    StartCoroutine(GenerateWavesInfinity(i));
                }
            }

            waves[i].StartWaveProgramm();
            yield return StartCoroutine(waves[i].WaitEndWave());

            CallOnWavePassed(i);

            //Если это бесконечный режим то нужна реорганизация волны
            if (ApplicationManager.SelectedGameMode == LvlState.infinite)
            {
                if (i == waves.Length - 1)
                {
                    complexity *= coeffInfinity;
                    // Setting -1 makes the following increment restart at wave 0, so in infinite
                    // mode the loop never ends and isCompleteSpawns stays false.
                    i = -1;
                }
            }
            i++;
        }
        isCompleteSpawns = true;
    }

    public IEnumerator GenerateWavesInfinity(int j)
    {
        List<MonsterInformation> _listBoss = StaticBaseInformation.instance.monsters.Where(q => q.BossFlag).ToList();
        List<MonsterInformation> _listNonBoss = StaticBaseInformation.instance.monsters.Where(q => !q.BossFlag).ToList();
        int val = 0;
        //Для каждой точки
        for (int i = 0; i < waves[j].spawns.Count; i++)
        {
            // The inner loop stops at the first monster that is not enabled, so only the leading
            // run of enabled entries is replaced. Each one is switched off and swapped for a
            // random monster of the same boss category.
            for (int k = 0; k < waves[j].spawns[i].availableMonsters.Count && waves[j].spawns[i].availableMonsters[k]; k++)
            {
                waves[j].spawns[i].availableMonsters[k] = false;

                //Если монстр найден то рандом должен активировать любого монстра, не null
                if (StaticBaseInformation.instance.monsters[k].BossFlag)
                {
                    // Candidates are drawn without repetition from a pool that refills when empty,
                    // so no monster repeats until its category's pool has been used up.
                    if (_listBoss.Count == 0)
                    {
                        _listBoss = StaticBaseInformation.instance.monsters.Where(q => q.BossFlag).ToList();
                    }
                    val = UnityEngine.Random.Range(0, _listBoss.Count);
                    MonsterInformation obj = _listBoss[val];
                    _listBoss.RemoveAt(val);
                    val = StaticBaseInformation.instance.monsters.IndexOf(obj);
                    if (val == -1)
                    {
                        break;
                    }
                    waves[j].spawns[i].availableMonsters[val] = true;

                }
                else
                {
                    if (_listNonBoss.Count == 0)
                    {
                        _listNonBoss = StaticBaseInformation.instance.monsters.Where(q => !q.BossFlag).ToList();
                    }
                    val = UnityEngine.Random.Range(0, _listNonBoss.Count);
                    MonsterInformation obj = _listNonBoss[val];
                    _listNonBoss.RemoveAt(val);
                    val = StaticBaseInformation.instance.monsters.IndexOf(obj);
                    if (val == -1)
                    {
                        break;
                    }
                    waves[j].spawns[i].availableMonsters[val] = true;

                }

                waves[j].SetAvalibleMonster(i, val);

            }
        }
        // Setup runs again so the wave takes up the changed availability.
        waves[j].Setup(this);
        yield return new WaitForEndOfFrame();
    }

    private void CalculateFullTimeWaves()
    {
        timeAllWaves = 0;

        foreach (var wave in waves)
        {
            timeAllWaves += wave.timeWaves;
        }
    }

    public void ReCalculateSizeArray()
    {
        CalculateFullTimeWaves();
        for (int i = 0; i < waves.Length; i++)
        {
            // Names each wave by its index and links it back to this system before the wave
            // resizes its own lists.
            waves[i].name = "wave " + i;
            waves[i].baseSpawnSystem = this;
            waves[i].ReCalculateSizeArray();
        }
    }
}
