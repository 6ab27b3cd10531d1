/*
 * Runs the base ConstructorPrefabs Awake only when the toggle for the running platform is set.
 */
using UnityEngine;
using System;
// Extend the ConstructorPrefabs and set your toggles in the editor for the per platform settings
public class SelectedInstance : ConstructorPrefabs
{   
    [SerializeField] RuntimePlatform currentPlatform;
    [HideInInspector]
    public bool[] toggles;


    protected virtual void Reset()
    {
         // One toggle per RuntimePlatform name, in Enum.GetNames order.
         toggles = new bool[Enum.GetNames(typeof(RuntimePlatform)).Length];
        
    }

    protected override void Awake()
    {        
         currentPlatform = Application.platform;
         if (GetValueToogleByString(Enum.GetName(typeof(RuntimePlatform), currentPlatform)))
               base.Awake();
    }

    bool GetValueToogleByString(string  targetName)
    {
        // The matching name's position in this list indexes toggles; a name that matches nothing
        // yields false.
        string[] toggleName = Enum.GetNames(typeof(RuntimePlatform));

        for (int i = 0; i < toggleName.Length; i++)
        {
            if (toggleName[i] == targetName)
                return toggles[i];
        }
        return false;
    }
}
