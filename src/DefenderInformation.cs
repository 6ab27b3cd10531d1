/*
 * Holds the Inspector-serialized fields shared by every defender: name, description, icon and two
 * integer costs, all exposed through read-only properties for IBaseInformation. Translate is the
 * only member that changes them, replacing name and description in place.
 */
using UnityEngine;
using System;

[Serializable]
public class DefenderInformation : IBaseInformation
{
    [SerializeField]
    [Header("base")]
    private string name;

    [SerializeField]
    private string description;

    [SerializeField]
    private Sprite icon;

    [SerializeField]
    private int energyCost;

    [SerializeField]
    private int donatCost;

    public string Name { get { return this.name; } }

    public string Description { get { return this.description; } }

    public Sprite Icon { get { return this.icon; } }

    public int EnergyCost { get { return this.energyCost; } }

    public int DonatCost { get { return this.donatCost; } }


    public void Translate(string _name, string _description)
    {
        this.name = _name;
        this.description = _description;
    }
}
