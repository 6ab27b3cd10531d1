/*
 * Subscribes to the Blueprint onInstance event in Awake, so subclasses override
 * ConstructorPrefabs_onInstance to receive each instanced object.
 */
using UnityEngine;

public abstract class ConstructorPrefabs : Blueprint
{
    protected override void Awake()
    {
        onInstance += ConstructorPrefabs_onInstance;
        base.Awake();
    }

    protected virtual void ConstructorPrefabs_onInstance(GameObject obj, int number)
    {
    }
}
