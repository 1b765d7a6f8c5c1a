/*
 * The triggered state of a trap actor. It holds duration, damage, status and animation settings,
 * while its Enter only calls the base Enter.
 */
using UnityEngine;
using Spine.Unity;
using TelraNor.StateMachine;
using TelraNor.Extensions;
using Framework.Damage;

namespace Framework.Character
{   
    public class TrapTriggerState : State<LifeTimeActor>
    {
		#region Parameters
		
		[SerializeField]
		private float _duration;
		
		[SerializeField]
		private DamageDealer _damageDealer;
		[SerializeField]
		private GameObject _status;
		[SerializeField]
		private string _triggerAnimation = "attack";
		[SerializeField]
		private string _idleAnimation = "idle";
		
		#endregion
		
		#region Methods

		public override void Enter()
		{
			base.Enter();
		}
	#endregion
	}
}
