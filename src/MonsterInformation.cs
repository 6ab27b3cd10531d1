/*
 * Serializable monster stats kept in public fields, plus derived values: coefficients for speed,
 * hp, defence and attack, and a power score that multiplies all the stats together. The indexer
 * returns a stat by MonstersParams, optionally converted through MonstersConfig.Koef. For Power,
 * conversion instead runs the inverse formula. The prefab is loaded by this instance's position in
 * StaticBaseInformation.instance.monsters, so list order ties each entry to its prefab.
 */
using UnityEngine;
using System;

[Serializable]
public class MonsterInformation : IBaseInformation
{
    public Sprite photoSprite;

    public string name = "defaut name";

    public string baseDescription = "base description ";

    public float speedMove = 1f;

    public float defence;

    public float hp = 100f;

    public float damage = 1f;

    public float speedAttack = 1f;

    public bool BossFlag = false;
	
    /// <summary>
    /// Defence as a multiplier: 0 defence gives 1.0, and 50 gives 1.5.
    /// </summary>
    private float coeffDefence { get { return 1f + (this.defence / 100f); } }
	
    public float this[MonstersParams param, bool convertToKoef = false] {
        get {
            switch (param) {
                case MonstersParams.Speed:
                    return convertToKoef ? MonstersConfig.Koef(param, speedMove) : speedMove;
					

                case MonstersParams.Defense:
                    return convertToKoef ? MonstersConfig.Koef(param, defence) : defence;

                case MonstersParams.Damage:
                    return convertToKoef ? MonstersConfig.Koef(param, damage) : damage;

                case MonstersParams.AttackSpeed:
                    return convertToKoef ? MonstersConfig.Koef(param, speedAttack) : speedAttack;

                case MonstersParams.Hp:
                    return convertToKoef ? MonstersConfig.Koef(param, hp) : hp;

                case MonstersParams.Power:
                    // For Power, convertToKoef does not go through MonstersConfig.
                    // CalculateHpByPower(power) inverts the power formula on the current stats, so
                    // it gives back the current hp, up to float rounding.
                    return convertToKoef ? CalculateHpByPower(power) : power;

                default:
                    Debug.LogError("unknow param");
                    return 0;
            }
        }
    }



    public float speedMoveCoefficient {
        get
        {
            return StaticBaseInformation.CalculateCoefficient(this.speedMove, 0.6f, 1.3f, 0.1f);
        }
        // The setter ignores the value. All of these coefficients are always computed from the
        // stats.
        set {}
    }

    public float hpCoefficient {
        get
        {
            return StaticBaseInformation.CalculateCoefficient(this.hp, 70f, 1600f, 0.1f);
        }
        set {}
    }

    public float defenceCoefficient {
        get
        {
            return StaticBaseInformation.CalculateCoefficient(this.defence, 0f, 100f, 0.1f);
        }
        set {}
    }

    public float AttackCoefficient {
        get
        {
            // Attack is measured as damage times attack speed: damage 2 with speedAttack 1.5 gives
            // 3, checked against the range 2 to 30.
            return StaticBaseInformation.CalculateCoefficient(this.damage * this.speedAttack, 2, 30f, 0.1f);
        }
    }

    /// <summary>
    /// Worked example: hp 100, defence 0, damage 1, speedAttack 1 and speedMove 1 give 100 × 1 × 1
    /// × 0.1 × 1 × 3 = 30.
    /// </summary>
    public float power {
        get {
            float her = this.damage * this.speedAttack;
			return this.hp * this.coeffDefence * her * 0.1f * this.speedMove * 3f;
        }

        set {
            float her = this.damage * this.speedAttack;
			// Inverse of the getter: it solves for hp and keeps the other stats. If damage, attack
			// speed or move speed is zero, the division makes hp infinite or NaN.
			double newHp = value / coeffDefence / her / 0.1f / this.speedMove / 3f;
			hp = (float)newHp;
        }
    }

    public float CalculateHpByPower(float _power) {
        float her = this.damage * this.speedAttack;
        double hp = _power / this.coeffDefence / her / 0.1f / this.speedMove / 3f;
        return (float)hp;
    }

    public GameObject prefabMonster
    {
        get
        {
            // IndexOf returns -1 when this instance is not in the list, and that -1 is passed on
            // to the loader.
            return ResourceLoader.LoadMonsterPrefab(StaticBaseInformation.instance.monsters.IndexOf(this));
        }
    }

    public void Translate(string n, string des)
    {
        name = n;
        baseDescription = des;
    }

    #region IBaseInformation

    public string Name { get { return name; } }

    public string Description { get { return baseDescription; } }

    public Sprite Icon { get { return photoSprite; } }

    public int EnergyCost { get { return 0; } }
    
    public int DonatCost { get { return 0; } }

    #endregion
}
