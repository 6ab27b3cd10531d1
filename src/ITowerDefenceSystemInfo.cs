// The game's views of a defence-system description (DronSystemInfo, MinesSystemInfo, AddHpSystemInfo).
using UnityEngine;

/// <summary>
/// One defence system: its kind, prefab and number of upgrade levels.
/// </summary>
public interface ITowerDefenceSystemInfo
{
    DefenderObject.DefendSystem Type { get; }
    GameObject Prefab { get; }
    byte UpgradeCount { get; }
}

/// <summary>
/// Typed access to one upgrade level; null past the last level.
/// </summary>
public interface ITowerDefenceSystemInfo<out T> : ITowerDefenceSystemInfo where T : DefenderInformation
{
    T this[byte upgradeLvl] { get; }
}
