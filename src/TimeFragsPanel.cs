/*
 * Shows an elapsed time and a frag count in two text labels, rewriting a label only when its
 * property value actually changes. Start disables the component if either label is missing, and
 * otherwise draws both current values once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TimeFragsPanel : MonoBehaviour
{

    [SerializeField]
    private Text _timeText;

    [SerializeField]
    private Text _fragsText;

    private TimeSpan _time;
    public TimeSpan Time
    {
        get { return _time; }
        set
        {
            if (_time.Equals(value))
                return;

            _time = value;
            UpdateTimeText();
        }
    }

    void UpdateTimeText()
    {
        if (_timeText == null)
            return;
        // Minutes are the total minutes truncated to short, and seconds are padded to two digits;
        // for example, 75 seconds displays as 1 : 15.
        _timeText.text = string.Format("{0} : {1}", (short)_time.TotalMinutes, ((short)_time.Seconds).ToString("00"));
    }

    private uint _frags;
    public uint Frags
    {
        get { return _frags; }
        set
        {
            if (_frags.Equals(value))
                return;

            _frags = value;
            UpdateFrags();
        }
    }

    void UpdateFrags()
    {
        if (_fragsText == null)
            return;
        _fragsText.text = _frags.ToString();
    }


    void Start()
    {
        if (_timeText == null)
        {
            Debug.LogError("_timeText пуст");
            enabled = false;
            return;
        }

        if (_fragsText == null)
        {
            Debug.LogError("_fragsText пуст");
            enabled = false;
            return;
        }

        UpdateTimeText();
        UpdateFrags();
    }
}
