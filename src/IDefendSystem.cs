// The game's interface of a live defence-system instance tracked by DefenderObject.
using System;
using UnityEngine;

public interface IDefendSystem
{
    /// <summary>
    /// Raised when the instance dies, so DefenderObject frees its slot.
    /// </summary>
    event Action<IDefendSystem> Destroyed;

    GameObject GameObject { get; }
}
