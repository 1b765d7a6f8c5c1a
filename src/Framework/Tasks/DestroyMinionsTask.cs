/*
 * Kills every minion of the ISummonSkill found on _summonSkillGO by setting its CurrentHealth to
 * 0, then completes within Begin.
 */
using Framework.Character;
using Framework.Skill;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class DestroyMinionsTask : Task
    {
        /// <summary>
        /// This task must be called from summoner actor
        /// </summary>
        [SerializeField] private GameObject _summonSkillGO;
        private ISummonSkill _summonSkill;

        protected override void Awake()
        {
            base.Awake();
            _summonSkill = _summonSkillGO.GetComponent<ISummonSkill>();
        }

        public override void Begin()
        {
            base.Begin();

            // Walking the list from the end means a minion removed from Minions during the loop
            // would not cause another to be skipped.
            for (var i = _summonSkill.Minions.Count - 1; i >= 0; i--)
            {
                var actor = _summonSkill.Minions[i];
                if (actor != null)
                {
                    actor.Health.CurrentHealth = 0f;
                }
            }

            IsCompleted = true;
        }
    }
}
