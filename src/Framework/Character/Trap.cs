/*
 * A pooled trap that catches an enemy stepping on it, pins it with a status and optional damage,
 * and then despawns. OnEnable resets it for reuse. If nothing triggers it, it despawns after
 * _duration seconds once its end animation completes. If triggered, it plays the attack animation
 * and switches to idle. It then despawns after the status it applied is gone, looked up by this
 * component's instance id, and the end animation completes.
 */
using UnityEngine;
using Spine.Unity;
using TelraNor.Extensions;
using TelraNor.EventSystem;
using Framework.Status;
using Framework.Damage;
using Framework.Tasks;

namespace Framework.Character
{   
    public class Trap : MonoBehaviour
    {
    #region Parameters 

	    [SerializeField]
	    private LayerMask _enemyMask;
	    
	    [SerializeField]
	    private float _duration;
	    
	    [SerializeField]
	    private DamageDealer _damageDealer;
	    [SerializeField]
	    private GameObject _status;
	     
	    private Transform _trans;
	    private SkeletonAnimation _skeleton;
	      
	    [SerializeField]
	    private string _startingAnimation = "start";
	    [SerializeField]
	    private string _triggerAnimation = "attack";
	    [SerializeField]
	    private string _idleAnimation = "idle";
	    [SerializeField]
	    private string _endAnimation = "die";
	      
	    private bool _trigger;
	    private float _timer;
	    private Actor _target;

	    private bool _doneAnimationTrigger;
	    
	    [SerializeField]
	    private float _diffY = 0.2f;

	#endregion
	
	#region Properties
	
        public LayerMask EnemyMask
        {
	        get
	        {
		        return _enemyMask;
	        }
	        set
	        {
		        _enemyMask = value;
	        }
        }
        
        public GameObject StatusPrefab
        {
	        get
	        {
		        return _status;
	        }
        }

    #endregion

    #region UnityMethods      

	    private void Awake()
	    {
		    _trans = transform;
		    _skeleton = GetComponentInChildren<SkeletonAnimation>();

		    if (_status != null)
		    {
			    // Sets the BaseStatus on _status to last _duration seconds, the same span as the
			    // untriggered lifetime.
			    _status.GetComponent<BaseStatus>().Duration = _duration;
		    }
	    }

	    /// <summary>
	    /// Runs on every spawn from the pool, clearing the trigger, target, timer and animation
	    /// flag left from the previous use.
	    /// </summary>
	    private void OnEnable()
	    {
		    _target = null;
		    _timer = 0;
		    _trigger = false;
		    _doneAnimationTrigger = false;

		    if (_startingAnimation.IsNotEmpty())
		    {
			    _skeleton.ChangeAnimation(_startingAnimation, true);
		    }
	    }

	    private void OnTriggerStay2D(Collider2D collider)
	    {
		    if (_trigger 
		     || _enemyMask.Contains(collider.gameObject) == false)
		    {
			    return;
		    }

		    Actor target = collider.GetComponent<Actor>();
		    if (target != null 
		     && _status != null
		     && target.StatusEngine != null)
		    {
			    // Only targets whose y is within _diffY of the trap are caught; with 0.2, a target
			    // 0.15 above is caught but one 0.25 above is not.
			    if (Mathf.Abs(target.CachedTransform.position.y - transform.position.y) <= _diffY)
			    {
				    _target = target;
				    _trigger = true;

				    // The target is snapped onto the trap, 0.1 units above it, before the status
				    // and damage are applied.
				    Vector3 pos = _trans.position;
				    pos.y += 0.1f;
				    _target.MovementEngine.Teleport(pos);
				    // The status is sourced by this component's GetInstanceID, the same id the
				    // Update check later looks up.
				    _target.StatusEngine.AddStatus(gameObject, GetInstanceID(), _status, false);
				    if (_damageDealer != null)
                    {
                        _damageDealer.DealDamage(null, _target, GetInstanceID());
                    }
			    }
		    }
	    }
	    
	    private void Update()
	    {
		    if (_trigger == false)
		    {
				_timer += Time.deltaTime;

				// The timer test comes first in the chain, so the end animation is not requested
				// before _duration has elapsed.
				if (_timer >= _duration
				 && _skeleton.EnsureSetAnimation(_endAnimation, false)
				 && _skeleton.IsCurrentAnimationComplete())
				{
					PoolFactory.Despawn(gameObject);
				}
		    }
		    else
		    {
		    	if (_target != null)
		    	{
		    		if (_doneAnimationTrigger == false)
		    		{
			    		if (_skeleton.EnsureSetAnimation(_triggerAnimation, false)
						 && _skeleton.IsCurrentAnimationComplete())
						{
							_skeleton.ChangeAnimation(_idleAnimation, true);
							_doneAnimationTrigger = true;
						}
					}
					else
					{
			    		if (_target.StatusEngine.HasStatus(GetInstanceID()) == false
			    		 && _skeleton.EnsureSetAnimation(_endAnimation, false)
			    		 && _skeleton.IsCurrentAnimationComplete())
			    		{
			    			PoolFactory.Despawn(gameObject);
			    		}
			    	}
		    	}
		    }
	    }
 
    #endregion
   	}
}
