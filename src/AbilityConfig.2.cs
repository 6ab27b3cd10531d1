/*
 * Defines a serializable effect value made of a time, a power and a chance, and a bundle of five
 * such values looked up by the Abilities enum. The operators scale one value by a factor while
 * keeping chance within 0 to 100. The AbilitiesSetting indexer maps each enum member to its own
 * backing field for both reads and writes.
 */
using System;
using UnityEngine;

[Serializable]
public struct Ability
{
    public float time;
    public float power;
    public float chance;

    public Ability(float _time, float _power, float _chance = 100)
    {
        time = _time;
        power = _power;
        chance = _chance;
    }

    /// <summary>
    /// Time is scaled without limit, but power and chance are clamped to 0..100, so power 80 times
    /// 1.5 gives 100 rather than 120.
    /// </summary>
    public static Ability operator *(Ability a, float val)
    {
        return new Ability
        (
            a.time * val,
            Mathf.Clamp(a.power * val, 0, 100),
            Mathf.Clamp(a.chance * val, 0, 100)
        );
    }

    /// <summary>
    /// Unlike multiplication, only chance is clamped here, so power can leave 0..100; with val 0, a
    /// positive time or power becomes infinity under float division.
    /// </summary>
    public static Ability operator /(Ability a, float val)
    {
        return new Ability
        (
            a.time / val,
            a.power / val,
            Mathf.Clamp(a.chance / val, 0, 100)
        );
    }
}

[Serializable]
public struct AbilitiesSetting
{
    [SerializeField]
    private Ability slow;
    [SerializeField]
    private Ability baff;
    [SerializeField]
    private Ability stun;
    [SerializeField]
    private Ability lowDefence;
    [SerializeField]
    private Ability burning;

    /// <summary>
    /// None reads as an all-zero Ability and ignores writes, and any other unlisted value logs an
    /// error instead of throwing. Because AbilitiesSetting is a struct, the setter changes only the
    /// instance it is called on and never an earlier copy.
    /// </summary>
    public Ability this[Abilities a]
    {
        get
        {
            switch (a)
            {
                case Abilities.Slow:
                    return slow;
                case Abilities.Baff:
                    return baff;
                case Abilities.Stun:
                    return stun;
                case Abilities.LowDefence:
                    return lowDefence;
                case Abilities.Burning:
                    return burning;
                case Abilities.None:
                    return new Ability();
                default:
                    Debug.LogError("unknow ability " + a);
                    return new Ability();
            }
        }
        set
        {
            switch (a)
            {
                case Abilities.Slow:
                    slow = value;
                    break;
                case Abilities.Baff:
                    baff = value;
                    break;
                case Abilities.Stun:
                    stun = value;
                    break;
                case Abilities.LowDefence:
                    lowDefence = value;
                    break;
                case Abilities.Burning:
                    burning = value;
                    break;
                case Abilities.None:
                    break;
                default:
                    Debug.LogError("unknow ability " + a);
                    break;
            }
        }
    }
}
