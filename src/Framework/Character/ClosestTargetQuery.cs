/*
 * A target query that picks the closest living, active candidate within the actor's line-of-sight
 * radius, optionally limited to one tag. Distances are compared squared, so no square roots are
 * taken.
 */
using UnityEngine;
using System.Collections.Generic;
using Framework.Character;
using TelraNor.Extensions;
using TelraNor.Inspector;

namespace  Framework.Character
{   
    public class ClosestTargetQuery : MonoBehaviour, ITargetQuery 
    {
    #region Parameters
    
		[SerializeField]
		private bool _usingTagFilter;
		[SerializeField,Tag]
		private string _tagFilter;
			
		private Actor _actor;
	
	#endregion
		
	#region UnityMethods
	
		private void Awake()
		{
			_actor = GetComponent<Actor>();			
		}
			
	#endregion
	
	#region Properties
	
		public bool UsingTagFilter
		{
			get
			{
				return _usingTagFilter;
			}
			set
			{
				_usingTagFilter = value;			
			}
		}		
		
	#endregion
		
	#region Methods
	
		public Actor GetTarget(List<Actor> targets)
		{
			return FindClosestEnemy(targets);
		}
		
		private Actor FindClosestEnemy(List<Actor> enemies)
		{
			if (enemies.Count == 0)
			{
				return null;
			}
			
			// Starting the best distance at LOS squared means a candidate must be strictly nearer
			// than LOS to be chosen; if none is, null is returned. Example: LOS 5 gives 25, so a
			// target at squared distance 30 is skipped.
			float closestDistanceSqr = _actor.LOS * _actor.LOS;
			Actor closestTarget = null;
			
			for (int i = 0; i < enemies.Count; ++i)
			{
				Actor target = enemies[i];
				
				if (target != null 
				 && target.gameObject.activeInHierarchy
				 && target.Die == false)
				{
					if (_usingTagFilter 
					 && target.CompareTag(_tagFilter) == false)
					{
						continue;
					}
			
					float distance = (_actor.CachedTransform.position - target.CachedTransform.position).sqrMagnitude;
					if (distance < closestDistanceSqr)
					{
						closestDistanceSqr = distance;
						closestTarget = target;
					}
				}
			}

			return closestTarget;
		}
		
	#endregion
	}
}
