/*
 * Declares the StateChoosed event, carrying the button and a chosen difficulty; its Unity
 * callbacks are empty.
 */
using System;
using UnityEngine;

public class StandartModeButtonController : MonoBehaviour
{
    public event Action<StandartModeButtonController, StandartModeMenuController.Difficult> StateChoosed;

    #region Unity events

    private void Start()
    {

    }

    private void Update()
    {

    }
    #endregion Unity events
}
