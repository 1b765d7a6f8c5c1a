/*
 * Whenever a "crit" message names one of the players as attacker, adds the configured status to
 * that attacker with this talent as source. The handler is registered only while this component is
 * enabled.
 */
using TelraNor.EventSystem;
using Framework.Character;

using UnityEngine;

namespace Framework.Talent
{
	public class StatusOnCritTalent : BaseTalent
	{
		[SerializeField]
		private GameObject _status;

		private void OnEnable() 
		{
            Messenger.AddListener<Actor, Actor>("crit", OnCrit);
        }

        private void OnDisable() 
        {
            Messenger.RemoveListener<Actor, Actor>("crit", OnCrit);
        }

        private void OnCrit(Actor attacker, Actor defender)
		{
			if (attacker == null || !Players.Contains(attacker))
			{
				return;
			}

			attacker.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _status, false);
        }
    }
}
