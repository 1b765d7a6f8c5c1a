/*
 * Status that places its child particle system at the bearing actor's center when started.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Status {
public class Bleeding : BaseStatus 
{
	private ParticleSystem _particleSystem;
	private Actor _actor;


	protected override void Awake( )
	{
		base.Awake( );
		_particleSystem = GetComponentInChildren<ParticleSystem> ();
	}
	
	public override void StartStatus()
	{
		base.StartStatus ();;
		_actor = GetComponentInParent<Actor>();
		if( _actor != null && _particleSystem != null ) {
			_particleSystem.transform.position = _actor.CenterPosition;
			var shape = _particleSystem.shape;
			// The emission radius is half the actor's width, so a width of 2 gives 1.
			shape.radius = _actor.Width / 2;
		}

	}
}
}
