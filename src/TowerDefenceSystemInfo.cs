/*
 * Generic serializable container for a defender system's prefab and its settings array, one entry
 * per upgrade level, enumerable in level order. Subclasses fix the element type and report their
 * system kind. DronSystemInfo does this for drones and also exposes the level indexer through the
 * generic interface.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using __DefendSystem = DefenderObject.DefendSystem;

[Serializable]
public abstract class TowerDefenceSystemInfo<T> : IEnumerable<T>, ITowerDefenceSystemInfo
    where T : DefenderInformation
{
    protected TowerDefenceSystemInfo() { }

    /// <summary>
    /// Non-generic enumeration forwards to the generic iterator.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    [SerializeField]
    private GameObject _prefab;
    [SerializeField]
    private T[] _infos;

    public abstract __DefendSystem Type { get; }

    public GameObject Prefab { get { return _prefab; } }

    public byte UpgradeCount { get { return (byte)_infos.Length; } }

    public T this[byte upgradeLvl]
    {
        // A level past the last entry returns null instead of throwing: with 3 entries, levels 0
        // to 2 return data and level 3 returns null.
        get { return upgradeLvl >= UpgradeCount
            ? (T)null 
            : _infos[upgradeLvl]; }
    }

    public IEnumerator<T> GetEnumerator()
    {
        foreach (var info in _infos)
            yield return info;
    }
}

[Serializable]
public class DronSystemInfo : TowerDefenceSystemInfo<DronInformation>, ITowerDefenceSystemInfo, ITowerDefenceSystemInfo<DronInformation>
{
    public override __DefendSystem Type { get { return __DefendSystem.drone; } }

    DronInformation ITowerDefenceSystemInfo<DronInformation>.this[byte upgradeLvl] { get { return this[upgradeLvl]; } }
}
