/*
 * A scene-wide singleton that keeps a list of actors per team for those inside its 2D trigger.
 * Colliders on the actor mask are recorded once by GameObject instance id when they enter and are
 * removed when they exit. GetTeamActors hands out the list objects themselves, so target finders
 * holding them see every later change.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.Util;
using TelraNor.EventSystem;
using TelraNor.Extensions;

namespace Framework.Character
{
	public class GlobalTargetFinder : SingletonMonoBehaviour<GlobalTargetFinder>
	{
	#region Parameters

		[SerializeField,Range(0,10)]
		private int _teamNumber = 2;
		[SerializeField]
		private LayerMask _actorMask;

		private Dictionary<int, List<Actor>> _teamDict;
		private Dictionary<int, Actor> _actorDict;

	#endregion

	#region UnityMethods

		protected override void Awake()
		{
			base.Awake();

			_teamDict = new Dictionary<int, List<Actor>>();
			_actorDict = new Dictionary<int, Actor>();

			// Teams are ids 0 to _teamNumber-1; actors with any other TeamId are never tracked.
			for (int i = 0; i < _teamNumber; ++i)
			{
				_teamDict.Add(i, new List<Actor>());
			}
		}
      
        private void OnTriggerEnter2D(Collider2D collider)
		{
			int id = collider.gameObject.GetInstanceID();

			if (_actorMask.Contains(collider.gameObject) == false
			 || _actorDict.ContainsKey(id))
			{
				return;
			}

			Actor actor = collider.GetComponent<Actor>();
			
			// An actor is recorded in the id map only when its team exists, which keeps _actorDict
			// and the team lists in step.
			if (actor != null && _teamDict.ContainsKey(actor.TeamId))
			{
				_actorDict.Add(id, actor);
				_teamDict[actor.TeamId].Add(actor);
			}
		}

		private void OnTriggerExit2D(Collider2D collider)
		{
			int id = collider.gameObject.GetInstanceID();

			if (_actorMask.Contains(collider.gameObject) == false
			 || _actorDict.ContainsKey(id) == false)
			{
				return;
			}

			Actor actor = _actorDict[id];

			if (actor != null)
			{
				_teamDict[actor.TeamId].Remove(actor);
				_actorDict.Remove(id);
			}
		}
		
	#endregion
		#region Methods
		
		public List<Actor> GetTeamActors(int teamId)
		{
			if (_teamDict.ContainsKey(teamId))
			{
				return _teamDict[teamId];
			}
			else
			{    
				Debug.LogError("Team Id does not exist: " + teamId);
				return null;
			}
		}	
		
		public bool IsActorInSight(int id)
		{
			return _actorDict.ContainsKey(id);	
		}
				
		#endregion
	}
}
