// The game's debug console, created only in debug builds from "testObjects/TesterConsole".
using System;
using UnityEngine;

/// <summary>
/// Debug/cheat console: each button runs one of the game's debug helpers.
/// </summary>
public class TestConsole : MonoBehaviour
{
    public void OpenAllLevels()
    {
        LevelSaver.OpenAllLevels();
    }

    public void OpenAllContent()
    {
        Profile.OpenAllContent();
    }

    // OpenLockManeger lives only in the scenes of the maps and battles; the upgrades are kept there.
    public void UnlockedAll()
    {
        if (OpenLockManeger.i != null)
            OpenLockManeger.i.UnlockedAll();
    }

    public void PurchaseAllUpgrades()
    {
        if (OpenLockManeger.i == null)
            return;
        foreach (DefenderObject.DefendSystem system in Enum.GetValues(typeof(DefenderObject.DefendSystem)))
            DefenderObject.PurchaseAllUpgrades(system);
    }

    public void SetNextLanguage()
    {
        UITranslate.SetNextLanguage();
    }

    public void SetSystemLanguage()
    {
        UITranslate.SetSystemLanguage();
    }
}
