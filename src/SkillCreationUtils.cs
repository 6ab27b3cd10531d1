/*
 * Buys a spell by index. When OpenLockManeger.TestLockSpell passes, it instantiates the spell's
 * prefab and deducts its cost from Money, or skips payment with ignoreEnergy. When the spell
 * cannot be paid for or fails the lock test, it opens InBattlePurchase.SpellPurchase.
 */
using UnityEngine;

public static class SkillCreationUtils
{
    public static void BuySkill(int indexSkill, bool ignoreEnergy = false)
    {
        if (OpenLockManeger.TestLockSpell(indexSkill))
        {
            if (ignoreEnergy)
                CreateSkill(indexSkill);
            else
            {
                if (StaticBaseInformation.instance.spells[indexSkill].cost <= Money.i.Value)
                {
                    CreateSkill(indexSkill);
                    // The cost is deducted only after the spell has been created.
                    Money.i.Value -= StaticBaseInformation.instance.spells[indexSkill].cost;
                }
                else
                {
                    InBattlePurchase.SpellPurchase(indexSkill);
                }
            }
        }
        else
        {
            // With ignoreEnergy set, a failed lock test does nothing.
            if (ignoreEnergy == false)
                InBattlePurchase.SpellPurchase(indexSkill);
        }
    }

    public static void CreateSkill(int indexSkill)
    {
        GameObject effect = Object.Instantiate(StaticBaseInformation.instance.spells[indexSkill].prefabSpell, Vector3.zero, Quaternion.identity) as GameObject;
        effect.name = "skill " + StaticBaseInformation.instance.spells[indexSkill].prefabSpell.name;

    }
}
