/*
 * A target query that picks a random candidate and rerolls only every _changeTargetCooldown
 * seconds. Between rerolls it returns the previous pick. A conhit message naming this object also
 * forces a reroll on the next call.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;

namespace  Framework.Character
{   
    public class RandomTargetQuery : MonoBehaviour, ITargetQuery 
    {
    #region Parameters

    	[SerializeField,Range(0, 20)]
    	private float _changeTargetCooldown;
    	private Actor _currentTarget;
    	
    	private float _timer;
    	private bool _change;
	    	
	#endregion
	    
	#region UnityMethods

		private void Awake()
		{
			// Subscribing in Awake and unsubscribing in OnDestroy ties the listener to the
			// component's lifetime.
			Messenger.AddListener<Actor, int>("conhit", OnHit);
		}
		
	    private void OnDestroy()
	    {
		    Messenger.RemoveListener<Actor, int>("conhit", OnHit);
		}

		private void Start()
		{
			_change = true;
		}
		    
		void Update()
		{
			_timer += Time.deltaTime;
			if (_timer >= _changeTargetCooldown)
			{
				_timer = 0;
				_change = true;
			}
		}
	    	
	#endregion

	#region Methods

        private void OnHit(Actor attacker, int targetId)
        {
            if (targetId != gameObject.GetInstanceID())
            {
                return;
            }
            
            _currentTarget = attacker;
            _change = true;
        }

    #endregion
        
    #region ITargetQuery
    
		public Actor GetTarget(List<Actor> targets)
		{
			if (targets.Count == 0)
			{
				return null;
			}

			// Until the timer or a hit sets _change, the last pick is returned even if it has
			// since left the list.
			if (_change == false)
            {
                return _currentTarget;
            }
            _change = false;

		    // Random.Range with int bounds excludes the maximum, so the index runs from 0 to
		    // Count-1.
		    _currentTarget = targets[Random.Range(0, targets.Count)];
		    return _currentTarget;
		}
		
	#endregion
	}
}
