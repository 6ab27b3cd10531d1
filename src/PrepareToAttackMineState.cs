/*
 * Wind-up state for a mine. Reinit stores the target and start time and raises the Attack animator
 * bool. Execute waits prepareTime of game time, then switches to Attack, or to Sleep and raises
 * the lost-target event if the target is gone. Exit clears the animator bool.
 */
using UnityEngine;

public class PrepareToAttackMineState : BaseMineState
{
    public PrepareToAttackMineState(Mine context, float prepareTime) : base(context)
    {
        this.prepareTime = prepareTime;
    }

    private readonly float prepareTime;

    private float startTime;

    private Transform attackTarget = null;

    public void Reinit(Transform attackTarget)
    {
        this.attackTarget = attackTarget;

        startTime = PauseManager.time;
        context.CachedAttackAnimator.SetBool(Mine.AttackAnimationKey, true);
    }

    public override void Execute()
    {
        // For example, starting at 10 with prepareTime 1.5 holds the state until game time passes
        // 11.5.
        if (startTime + prepareTime > PauseManager.time)
        {
            return;
        }

        // A destroyed target Transform compares equal to null in Unity, so a dead target sends the
        // mine back to Sleep.
        if (attackTarget != null)
        {
            context.SwitchState(Mine.MineStateType.Attack, attackTarget);
        }
        else
        {
            // Switches to Sleep before raising the event, and MineSystem clears its busy slot when
            // the event arrives.
            context.SwitchState(Mine.MineStateType.Sleep);
            context.SendBreakAttackEvent();
        }
    }

    public override void Exit()
    {
        context.CachedAttackAnimator.SetBool(Mine.AttackAnimationKey, false);
    }
}
