/*
 * Carries out a mine's explosion. Reinit spawns the effect from Resources under the mine, hides
 * the mesh and hits every enemy the detector finds within damageRadius; Execute then destroys the
 * mine once the effect has stopped.
 */
using UnityEngine;
using System.Collections.Generic;

public class DetonateMineState : BaseMineState
{
	private ParticleSystem explosionEffect;

	// Ctors
	public DetonateMineState( Mine context ) : base( context )
	{
		/// nothing.
	}

	// Methods
	public void Reinit( string pathToExplosionEffect, SkinnedMeshRenderer skinnedMesh, float damageRadius )
	{
		this.explosionEffect = ( Object.Instantiate( Resources.Load( pathToExplosionEffect ), context.CachedTransform.position, Quaternion.identity ) as GameObject ).GetComponent<ParticleSystem>();
		this.explosionEffect.transform.parent = context.transform;

		MinesEnemyDetector detector = new MinesEnemyDetector( context.CachedTransform, damageRadius );

		skinnedMesh.enabled = false;

		if( detector.DetectEnemiesInArea() > 0 )
		{
			List<AI_Enemy> detectedEnemies = detector.GetDetectedEnemy();
			for( int i = 0; i < detector.GetDetectedEnemy().Count; i++ )
			{
				// Passes the enemy's current HP as the damage amount, with no element.
				detectedEnemies[i].damageReceiver.ApplyDamage( detectedEnemies[i].damageReceiver.HP, TypeElement.none );
			}
		}	
	}

	public override void Execute()
	{
		if( this.explosionEffect.isStopped == true )
		{
			Object.Destroy( this.context.gameObject ); 
		}
	}
}
