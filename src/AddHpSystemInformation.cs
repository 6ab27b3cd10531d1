/*
 * Serializable defender settings that add a single integer hit-point amount, exposed read-only.
 */
using System;
using UnityEngine;

[Serializable]
public class AddHpSystemInformation : DefenderInformation
{
    [SerializeField]
    private int addHp;

    public int AddHp { get { return this.addHp; } }
}
