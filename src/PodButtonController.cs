/*
 * Tags a pod button with the tower type that it builds, upgrades or sells.
 */
using UnityEngine;

public class PodButtonController : BasePodButtonController
{
    public TowerType TowerType { get; private set; }

    public void Init(TowerType type)
    {
        TowerType = type;
    }
}
