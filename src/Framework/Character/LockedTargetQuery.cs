/*
 * A target query that locks onto one enemy and keeps returning it until it is destroyed,
 * deactivated or dead, then picks a new one within _radius. It reads the actor's TargetFinder list
 * rather than the list passed in.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Character;
using TelraNor.EventSystem;

namespace  Framework.Character
{   
    public class LockedTargetQuery : MonoBehaviour, ITargetQuery
    {
    #region Parameters
    
    	[SerializeField,Range(0, 30)]
    	private float _radius = 20.0f;
    	
    	private Actor _actor;
    	private Actor _currentTarget;
    	
    	private bool _change;
	    	
	#endregion
	    
	#region UnityMethods
	
		private void Awake()
		{
			_actor = GetComponent<Actor>();
		}
    
	#endregion
    
    #region ITargetQuery
    
		public Actor GetTarget(List<Actor> targets)
		{
			bool findNewTarget = _currentTarget == null 
			                  || (_currentTarget != null && (_currentTarget.gameObject.activeInHierarchy == false || _currentTarget.Die));

			if (findNewTarget)
			{
				_currentTarget = QueryInRadius();
			}

		    return _currentTarget;
		}
		
	#endregion
	
	#region Methods
	
		private Actor QueryInRadius()
		{
			// The first match in list order wins, not the nearest; with none in radius the lock is
			// cleared to null.
			foreach (Actor actor in _actor.TargetFinder.InSightEnemy)
			{
				float sqrDistance = (actor.CachedTransform.position - _actor.CachedTransform.position).sqrMagnitude;
				if (sqrDistance <= _radius * _radius)
				{
					return actor;
				}		
			}
			
			return null;
		}
		
	#endregion
	}
}
