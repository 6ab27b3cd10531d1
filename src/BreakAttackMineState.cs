/*
 * Flies a mine back at constant speed to the position given at construction, then switches it to
 * Sleep; Reinit sets the speed and sends the break-attack event before Execute runs each frame.
 */
using UnityEngine;

public class BreakAttackMineState : BaseMineState
{
	private readonly Vector3 startPosition;
	private float flySpeed;
	private float cachedSpeed;

	// Ctors
	public BreakAttackMineState( Mine context, Vector3 startPosition ) : base( context )
	{
		this.startPosition = startPosition;
	}

	// Methods
	public virtual void Reinit( float flySpeed )
	{
		this.flySpeed = flySpeed;
		base.context.SendBreakAttackEvent();
	}

	public override void Execute()
	{
		this.cachedSpeed = this.flySpeed * Time.deltaTime;

		base.context.CachedTransform.LookAt( this.startPosition );
		base.context.CachedTransform.Translate( Vector3.forward * cachedSpeed );

		if( Vector3.Distance( base.context.CachedTransform.position, this.startPosition ) < this.cachedSpeed )
		{
			// Snapping closes the remaining gap of under one frame's step.
			base.context.CachedTransform.position = this.startPosition;
			base.context.SwitchState( Mine.MineStateType.Sleep );
		}
	}
}
