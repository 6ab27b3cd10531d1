/*
 * Serializable tower data with public Inspector fields, coefficients, indexers for stats and
 * abilities, and a power score that adds up base damage and ability effects. When
 * isAvtoCalculateCost is set, cost is power divided by 5 and the stored _cost is ignored. The
 * prefab is loaded by this instance's position in StaticBaseInformation.instance.towers.
 */
using System;
using UnityEngine;

[Serializable]
public class TowerInformation : IBaseInformation
{
    public TowerType type;

    public byte UpgradeStage;

    public Sprite icon;

    public string name = "defaut name";

    public string description = "defaut description tower";

    public int donatPrice;

    public float distanceAttack = 1f;

    public float speedAttack = 1f;

    public float damage = 10f;

    public int _cost;
    /// <summary>
    /// The setter always stores to _cost, even while auto-calculation hides it, so the value
    /// reappears once the flag is cleared.
    /// </summary>
    public int cost {
        get {
            if (this.isAvtoCalculateCost) {
                // Power 523 gives 104, because the cast truncates toward zero.
                return (int)(power / 5f);
            } else {
                return _cost;
            }
        }
        set {
            _cost = value;
        }
    }

    public bool isAvtoCalculateCost = true;

    public bool isRotation;

    public float speedRotation;

    public int addEnergyCount;

    public AI_Tower.TypeSearchTarget typeSearchTarget;

    public AI_Tower.TypeAttackTower typeAttackTower;

    public bool isParabolicProjectile;

    public float speedMoveProjectile;

    public TypeElement element;

    public float radiusImpactDo;

    public AbilitiesSetting abilities;

    public bool isDamageInPercent;

    public float distanceAttackCoefficient {
        get
        {
            return StaticBaseInformation.CalculateCoefficient(this.distanceAttack, 5f, 10f, 0.1f);
        }
    }

    public float damageCoefficient {
        get
        {
			// Both branches measure damage × speedAttack, but percent damage is checked against
			// the range 15 to 31 and flat damage against 3.2 to 600.
			if (isDamageInPercent) {
				return StaticBaseInformation.CalculateCoefficient(this.damage * speedAttack, 15f, 31f, 0.1f);
			} else
				return StaticBaseInformation.CalculateCoefficient(this.damage * speedAttack, 3.2f, 600, 0.1f);
        }
    }

    public float radiusImpactDoCoefficient {
        get
        { 
			return StaticBaseInformation.CalculateCoefficient(this.radiusImpactDo, 2.5f, 8f, 0.1f);
        }
        set {}
    }



    public float this[TowerParams param, bool convertToKoef = false] {
        get {
            switch (param) {
                case TowerParams.AbilityDistance:
                    return convertToKoef ? TowersConfig.Koef(param, radiusImpactDo) : radiusImpactDo;

                case TowerParams.AttackDistance:
                    return convertToKoef ? TowersConfig.Koef(param, distanceAttack) : distanceAttack;

                case TowerParams.AttackSpeed:
                    return convertToKoef ? TowersConfig.Koef(param, speedAttack) : speedAttack;

                case TowerParams.Damage:
                    return convertToKoef ? TowersConfig.Koef(param, damage) : damage;

                case TowerParams.ProjectileSpeed:
                    return convertToKoef ? TowersConfig.Koef(param, speedMoveProjectile) : speedMoveProjectile;

                case TowerParams.RotationSpeed:
                    return convertToKoef ? TowersConfig.Koef(param, speedRotation) : speedRotation;

                case TowerParams.AddEnergy:
                    return convertToKoef ? TowersConfig.Koef(param, addEnergyCount) : addEnergyCount;

                default:
                    Debug.LogError("unknow parameter");
                    return 0;
            }
        }
    }

    public Ability this[Abilities param] {
        get {
            // None returns a fresh default Ability instead of indexing abilities.
            if (param == Abilities.None) return new Ability();
            else return abilities[param];
        }
    }

    public float power {
        get {
			float coefBaff = 0.75f;
			float coefRadius = 1f;

			// A splash radius above 1 multiplies every term below. At or below 1 the factor stays
			// 1.
			if (radiusImpactDo > 1)
				coefRadius = radiusImpactDo;


			float powerDamage = 0f;
			// Base term: 2.4 × 2 × damage × speedAttack × coefRadius × max(1, 0.13 ×
			// distanceAttack). For damage 10, speedAttack 1, radius 0 and distance 5, 0.65 clamps
			// to 1, giving 48.
			powerDamage += (2.4f) * damage * 2f * speedAttack * coefRadius * Mathf.Clamp(distanceAttack * 0.13f, 1, Mathf.Infinity);
			// The 8.5 multiplier applies only to the base term, because the ability terms are
			// added afterwards.
			if (isDamageInPercent)
				powerDamage *= 8.5f;

			// Every ability term scales with coefRadius and distanceAttack. Chances, and the Slow
			// and LowDefence powers, are divided by 100 as percentages.
			powerDamage += (this.abilities[Abilities.Baff].power * this.abilities[Abilities.Baff].time * coefRadius) * distanceAttack;
			powerDamage += ((this.abilities[Abilities.Burning].power * this.abilities[Abilities.Burning].time) * coefBaff * coefRadius * distanceAttack) * (this.abilities[Abilities.Burning].chance / 100f);
			// Stun: 35 × chance/100 × time. Chance 20, time 2, radius factor 1 and distance 5 give
			// 35 × 0.2 × 2 × 5 = 70.
			powerDamage += 35f * (this.abilities[Abilities.Stun].chance / 100f) * this.abilities[Abilities.Stun].time * coefRadius * distanceAttack;
			powerDamage += 3f * (this.abilities[Abilities.Slow].time) * coefRadius * distanceAttack * (this.abilities[Abilities.Slow].power / 100f);
			powerDamage += 70f * this.abilities[Abilities.LowDefence].time * coefRadius * distanceAttack * (this.abilities[Abilities.LowDefence].power / 100f) * (this.abilities[Abilities.LowDefence].chance / 100f);

			return powerDamage;
        }
        // Assigned values are discarded, because power is always computed.
        set {
        }
    }

    public GameObject prefabTower
    {
        get
        {
            // IndexOf returns -1 when this instance is not in the list, and that -1 is passed to
            // the loader.
            return ResourceLoader.LoadTowerPrefab(StaticBaseInformation.instance.towers.IndexOf(this));
        }
    }

    public void Translate(string n, string des)
    {
        name = n;
        description = des;
    }



    #region IBaseInformation

    public string Name { get { return name; } }

    public string Description { get { return description; } }

    public Sprite Icon { get { return icon; } }

    public GameObject Prefab { get { return prefabTower; } }

    public int EnergyCost { get { return cost; } }

    public int DonatCost { get { return donatPrice; } }

    #endregion
}
