/*
 * Describes the add-HP defence system: Type reports DefenderObject.DefendSystem.addHp, and the
 * generic interface's byte indexer routes to the class's own indexer for that upgrade level.
 */
using System;
using UnityEngine;

[Serializable]
public class AddHpSystemInfo : TowerDefenceSystemInfo<AddHpSystemInformation>, ITowerDefenceSystemInfo, ITowerDefenceSystemInfo<AddHpSystemInformation>
{
    public override DefenderObject.DefendSystem Type
    {
        get
        {
            return DefenderObject.DefendSystem.addHp;
        }
    }

    AddHpSystemInformation ITowerDefenceSystemInfo<AddHpSystemInformation>.this[byte upgradeLvl]
    {
        get
        {
            return this[upgradeLvl];
        }
    }
}
