/*
 * Serializable spell data with public Inspector fields, coefficients, and two indexers, one for
 * numeric stats and one for abilities. synchronizationSettings copies lifeTime, damage, timing,
 * radius, element and abilities from this data onto the TimeDestructor and PropertySkill
 * components of the spell prefab. That prefab is loaded by this instance's position in
 * StaticBaseInformation.instance.spells. The components are looked up once and cached, and
 * ResetComponents clears the cache so the next sync looks them up again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SpellInformation : IBaseInformation
{
    /// <summary>
    /// Not serialized, so these UI foldout flags reset whenever the data is reloaded.
    /// </summary>
    [NonSerialized]
    public bool showFoldout;

    [NonSerialized]
    public bool showFoldoutImpact;

    public Sprite icon;

    public string name = "defaut name";

    public string description = "defaut description tower";

    public int donatPrice;





    public float damage = 10f;

    public int cost;

    public bool DoInStart;

    public TypeScaleUsingSkill typeUse;

    public bool useDoImpactsOnStart;

    public float speedAttack;

    public bool useImpactsForEveryTarget;

    public bool createFxImpactInRoot;



    public bool is_not_standartSpell;

    public TypeElement element;

    public float radiusImpactDo;

    public AbilitiesSetting abilities;

    public float   power;

    public GameObject temporaryPrefab;

    public float lifeTime;

    /// <summary>
    /// Becomes true once the prefab's components are cached. It keeps synchronizationSettings from
    /// repeating the lookup.
    /// </summary>
    private bool identificationOfComponents = false;

    List<PropertySkill> scriptsPropertySkill = new List<PropertySkill>();
    TimeDestructor componentTD;

    public float damageCoefficient {
        get
        {
            return StaticBaseInformation.CalculateCoefficient(this.damage, 50f, 100f, 0.1f);
        }
    }

    public float radiusImpactDoCoefficient {
        get {
            float baseRadius = 5f;
            // Radius relative to 5 units: radius 10 gives 2, and 2.5 gives 0.5.
            return (this.radiusImpactDo / baseRadius);
        }
        set {}
    }

    public float this[SpellParams param, bool convertToKoef = false] {
        get {
            switch (param) {
                case SpellParams.AbilityDistance:
                    return convertToKoef ? SpellConfig.Koef(param, radiusImpactDo) : radiusImpactDo;

                case SpellParams.AttackSpeed:
                    return convertToKoef ? SpellConfig.Koef(param, speedAttack) : speedAttack;

                case SpellParams.Damage:
                    return convertToKoef ? SpellConfig.Koef(param, damage) : damage;

                case SpellParams.LifeTime:
                    return convertToKoef ? SpellConfig.Koef(param, lifeTime) : lifeTime;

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

    public GameObject prefabSpell
    {
        get
        {
            // Each read calls the loader again with the list index. IndexOf is -1 when this
            // instance is not in the list.
            return ResourceLoader.LoadSpellPrefab(StaticBaseInformation.instance.spells.IndexOf(this));
        }
    }

    public void synchronizationSettings()
    {
        // Non-standard spells are skipped entirely, and their prefab components are left as they
        // are.
        if (is_not_standartSpell) return;

        // With no prefab, the cache is dropped so a prefab that appears later is searched from
        // scratch.
        if (prefabSpell == null) {
            ResetComponents();
            return;
        }

        if (!identificationOfComponents)
            IdentificationOfComponents();

        // Writes to the prefab only when the value differs. A prefab without a TimeDestructor is
        // skipped.
        if (componentTD && componentTD.timeDeley != this.lifeTime)
            componentTD.timeDeley = this.lifeTime;


        // Every cached PropertySkill gets the same values. Components added to the prefab after
        // caching are not updated until ResetComponents runs.
        if (scriptsPropertySkill.Count > 0) {
            foreach (PropertySkill script in scriptsPropertySkill) {
                script.damage = this.damage;
                script.doOnStart = this.DoInStart;
                script.speedAttack = this.speedAttack;
                script.applyEveryTarget = this.useImpactsForEveryTarget;
                script.radius = this.radiusImpactDo;
                script.typeElement = element;

                script.SetAbilitySettings(abilities);
            }
        }
    }

    private void IdentificationOfComponents()
    {
        // The flag is set before the lookup, so if the lookup throws it is not retried on the next
        // sync.
        identificationOfComponents = true;
        scriptsPropertySkill.Clear();
        scriptsPropertySkill.AddRange(DigMetods.GetComponentsPropertySkill(prefabSpell.gameObject));
        componentTD = prefabSpell.GetComponent<TimeDestructor>();
    }

    public void ResetComponents()
    {
        identificationOfComponents = false;
        // A new list replaces the old one rather than clearing it, so anything still holding the
        // old list keeps its contents.
        scriptsPropertySkill = new List<PropertySkill>();
        componentTD = null;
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

    public GameObject Prefab { get { return prefabSpell; } }

    public int EnergyCost { get { return cost; } }

    public int DonatCost { get { return donatPrice; } }

    #endregion
}
