/*
 * Idle mine state that only passes the mine context to BaseMineState.
 */
using UnityEngine;

public class SleepMineState : BaseMineState
{
    public SleepMineState(Mine context) : base(context)
    {
    }
}
