/*
 * Drives a mine's pursuit of a target: Reinit sets the target, the speeds and the Attack animator
 * flag, Execute moves the mine each frame and picks the next state, and Exit clears the flag.
 */
using UnityEngine;

public class AttackMineState : BaseMineState
{
	private UnityEngine.Transform target;
	private float flySpeed;
	private float accelerationSpeed;

	public AttackMineState( Mine context ) : base( context )
	{
		/// nothing.
	}

	public void Reinit( UnityEngine.Transform target, float flySpeed, float accelerationSpeed )
	{
		this.target = target;
		this.flySpeed = flySpeed;
		this.accelerationSpeed = accelerationSpeed;

		base.context.CachedAttackAnimator.SetBool( "Attack", true );
	}

	public override void Execute()
	{
		if( this.target == null )
		{
			base.context.SwitchState( Mine.MineStateType.BreakAttack );
			return;
		}

		base.context.CachedTransform.LookAt( this.target );

		this.flySpeed += this.accelerationSpeed * Time.deltaTime;
		base.context.CachedTransform.Translate( Vector3.forward * this.flySpeed * Time.deltaTime );

		// Detonates once closer than one frame's step at the already increased speed; with speed 4
		// and deltaTime 0.5 that means under 2 units away.
		if( Vector3.Distance( this.context.CachedTransform.position, this.target.position ) < this.flySpeed * Time.deltaTime )
		{
			base.context.SwitchState( Mine.MineStateType.Detonate );
		}
	}

	public override void Exit()
	{
		base.Exit();
		base.context.CachedAttackAnimator.SetBool( "Attack", false );
	}
}
