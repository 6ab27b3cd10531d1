// The game's common read-only view of a catalogue entry.
using UnityEngine;

/// <summary>
/// Catalogue entry (tower, spell, monster, defence level) as shown in the shop and in purchases.
/// </summary>
public interface IBaseInformation
{
    string Name { get; }
    string Description { get; }
    Sprite Icon { get; }
    int EnergyCost { get; }
    int DonatCost { get; }
}
