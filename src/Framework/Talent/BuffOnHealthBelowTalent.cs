/*
 * Gives a player a status while that player's health is at or below a threshold, and clears it
 * once health rises above. Begin registers each player's instance id with a false flag. The
 * "hchange" handler finds the matching player, adds the status on the way down, and on the way up
 * clears the statuses tagged with this talent's instance id.
 */
using TelraNor.EventSystem;
using Framework.Character;

using System.Collections.Generic;

using UnityEngine;

namespace Framework.Talent
{
	public class BuffOnHealthBelowTalent : BaseTalent
	{
		[SerializeField]
		[Range(0,1)]
		private float _healthThreshold;

		[SerializeField]
		private GameObject _status;

		private Dictionary<int, bool> _buffDict;

		private void OnEnable()
		{
			Messenger.AddListener<int, float>("hchange", OnHealthChange);
        }

		private void OnDisable()
		{
			Messenger.RemoveListener<int, float>("hchange", OnHealthChange);
        }

        private void Awake() 
        {
			_buffDict = new Dictionary<int, bool>(3);
        }

        public override void Begin()
        {
            base.Begin();
			foreach (var item in Players)
			{
                _buffDict.Add(item.gameObject.GetInstanceID(), false);
			}
        }

        private void OnHealthChange(int id, float diff)
		{
			if (!_buffDict.ContainsKey(id))
			{
				return;
			}
			foreach (var item in Players)
			{
				if (item.gameObject.GetInstanceID() == id)
				{
					// The flag prevents repeat adds: at threshold 0.3, a drop to 0.25 and then to
					// 0.2 adds the status only once.
					if (item.Health.CurrentHealthPercentage <= _healthThreshold && !_buffDict[id])
					{
						item.StatusEngine.AddStatus(this.gameObject, gameObject.GetInstanceID(), _status, false);
						_buffDict[id] = true;
					}
					if (item.Health.CurrentHealthPercentage > _healthThreshold && _buffDict[id])
					{
						item.StatusEngine.ClearStatuses(gameObject.GetInstanceID());
						_buffDict[id] = false;
					}
					// Stops the search once the matching player is found.
					break;
				}
			}
		}
	}
}
