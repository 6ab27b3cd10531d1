/*
 * Forwards difficulty choices from a set of level buttons as a level index plus a difficulty.
 * Start keeps the non-null buttons and subscribes to each; OnEnable and OnDisable re-subscribe and
 * unsubscribe. ButtonState describes which difficulties a button offers, or that it is hidden.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StandartModeMenuController : MonoBehaviour
{
    public enum Difficult : byte { easy = 0, medium = 1, hard = 2 }

    [SerializeField] private StandartModeButtonController[] _buttons;
    private List<StandartModeButtonController> _buttonList;

    public event Action<StandartModeMenuController, byte, Difficult> LvlChoosed;

    #region UnityEvents

    private void OnEnable()
    {
        // The first enable comes before Start, which subscribes; later ones undo OnDisable.
        if (_buttonList != null)
        {
            foreach (var button in _buttonList)
            {
                button.StateChoosed += OnButtonPressed;
            }
        }
    }

    private void OnDisable()
    {
        if (_buttonList != null)
        {
            foreach (var button in _buttonList)
            {
                button.StateChoosed -= OnButtonPressed;
            }
        }
    }

    private void Start()
    {
        if (_buttons == null)
        {
            Debug.LogError("_buttons пуст");
            return;
        }

        // Indices come from this filtered list, so [A, null, B] gives B index 1.
        _buttonList = _buttons.Where(b => b != null).ToList();

        foreach (var button in _buttonList)
        {
            button.StateChoosed += OnButtonPressed;
        }
    }
    #endregion UnityEvents

    private void OnButtonPressed(StandartModeButtonController source, Difficult diff)
    {
        // With no listener, or a source not in the list, nothing is raised.
        if (LvlChoosed == null)
            return;

        int no = _buttonList.IndexOf(source);
        if (no != -1)
        {
            LvlChoosed(this, (byte)no, diff);
        }
    }

    #region  struct ButtonState

    public struct ButtonState
    {
        public readonly bool hiden;

        readonly private bool[] _availableDifficults;

        public ButtonState(bool easy, bool medium, bool hard)
        {
            this.hiden = false;
            this._availableDifficults = new bool[] { easy, medium, hard };
        }

        /// <summary>
        /// Whatever the argument, this makes a hidden state with no difficulty flags.
        /// </summary>
        public ButtonState(bool hiden)
        {
            this.hiden = true;
            this._availableDifficults = new bool[0];
        }

        public bool this[Difficult difficult]
        {
            get
            {
                // A hidden state reports every difficulty as unavailable; otherwise the flag is
                // read at the enum's byte value, easy 0 to hard 2.
                return hiden ? false : _availableDifficults[(byte) difficult];
            }
        }

        public bool Equals(ButtonState obj)
        {
            if (this.hiden != obj.hiden)
                return false;

            // Compares only up to the shorter array, so two hidden states, both empty, are equal.
            for (int i = 0; i < _availableDifficults.Length && i < obj._availableDifficults.Length; i++)
            {
                if (this._availableDifficults[i] != obj._availableDifficults[i])
                    return false;
            }
            return true;
        }
    }
    #endregion struct ButtonState
}
