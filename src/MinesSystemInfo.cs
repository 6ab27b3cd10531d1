/*
 * Describes the mines defence system: Type reports DefenderObject.DefendSystem.mines, and the
 * generic interface's byte indexer routes to the class's own indexer for that upgrade level.
 */
using System;
using UnityEngine;

[Serializable]
public class MinesSystemInfo : TowerDefenceSystemInfo<MineSystemInformation>, ITowerDefenceSystemInfo, ITowerDefenceSystemInfo<MineSystemInformation>
{
    public override DefenderObject.DefendSystem Type
    {
        get
        {
            return DefenderObject.DefendSystem.mines;
        }
    }

    MineSystemInformation ITowerDefenceSystemInfo<MineSystemInformation>.this[byte upgradeLvl]
    {
        get
        {
            return this[upgradeLvl];
        }
    }
}
