/*
 * Listens for "killby" messages while enabled. When this caster is the killer, the skill is not
 * locked, and the defender has a status engine (carrying `_requiredStatus` if one is set), it
 * shortens the cooldown of every skill in `_skills` by `_reduction`.
 */
using UnityEngine;

using TelraNor.EventSystem;

using TypeReferences;

using Framework.Character;
using Framework.Status;

namespace Framework.Skill
{
    public class ReduceCooldownOnKill : BaseSkill
    {
        [SerializeField] [ClassExtends(typeof(BaseStatus))] private ClassTypeReference _requiredStatus;
        [SerializeField] [Range(0, 10)] private float _reduction;
        [SerializeField] private BaseSkill[] _skills;

        public float CooldownReduction { get { return _reduction; } set { _reduction = value; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger.AddListener<Actor, Actor, int>("killby", OnKill);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnKill);
        }

        /// <summary>
        /// The message arrives with the defender first, then the attacker.
        /// </summary>
        private void OnKill(Actor defender, Actor attacker, int skillId)
        {
            if (IsLocked || attacker != Caster || defender == null || defender.StatusEngine == null)
            {
                return;
            }

            // A null requirement accepts any defender that passed the earlier checks.
            if (_requiredStatus != null && !defender.StatusEngine.HasStatus(_requiredStatus))
            {
                return;
            }

            // The same reduction goes to each listed skill.
            foreach (var skill in _skills)
            {
                skill.FasterCooldown(_reduction);
            }
        }
    }
}
