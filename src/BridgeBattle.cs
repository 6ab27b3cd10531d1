// The game's bridge between a battle and its interface, added next to BattleManager.
using UnityEngine;

/// <summary>
/// Battle-to-UI bridge added by BattleManager for each battle. No member is used yet.
/// </summary>
public class BridgeBattle : MonoBehaviour
{
}
