/*
 * Serializable pairing of a patrol waypoint Transform with how long to stay there, defaulting to 4
 * unless a duration is passed to the constructor.
 */
using System;
using UnityEngine;

namespace Framework.Character
{
	[Serializable]
	public class PatrolPointData
	{
		[SerializeField]
		private Transform _waypoint;

		[SerializeField]
		private float _stayDuration = 4;

		public PatrolPointData(Transform waypoint)
		{
			_waypoint = waypoint;
		}

		public PatrolPointData(Transform waypoint, float stayDuration)
		{
			_waypoint = waypoint;
			_stayDuration = stayDuration;
		}

		public float StayDuration { get { return _stayDuration; } }
		
		public Transform Waypoint { get { return _waypoint; } }
	}
}
