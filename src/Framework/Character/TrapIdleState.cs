/*
 * The idle state of a trap actor. It plays the starting animation looped. When an enemy-layer
 * actor within _diffY vertically touches the trigger, it stores that actor as the target and
 * switches to TrapTriggerState.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.Extensions;

namespace Framework.Character
{   
    public class TrapIdleState : State<LifeTimeActor>
    {
        #region Parameters
    
        [SerializeField]
        private string _startingAnimation = "start";
    
        [SerializeField, Range(0.0f, 1.0f)]
        private float _diffY = 0.1f;
		   
	#endregion
		
	#region Methods

		public override void Enter()
		{
			base.Enter();

		    machine.AnimationEngine.ChangeAnimation(_startingAnimation, true);
		}

        private void OnTriggerStay2D(Collider2D collider)
        { 
        	if (machine.EnemyLayerMask.Contains(collider.gameObject) == false)
	        {
		        return;
	        }

		    Actor target = collider.GetComponent<Actor>();
		    if (target != null)
		    {
			    // Example: with _diffY 0.1, a target 0.08 above or below triggers the trap, while
			    // one 0.12 away does not.
			    if (Mathf.Abs(target.CachedTransform.position.y - transform.position.y) <= _diffY)
			    {
				    machine.TargetFinder.CurrentTargetEnemy = target;
	                machine.ChangeState<TrapTriggerState>();
			    }
		    }
        }      
	#endregion
	}
}
