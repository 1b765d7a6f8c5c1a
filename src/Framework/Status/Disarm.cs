/*
 * Locks the parent actor's skills for as long as the status lasts. It locks with id -1 at start
 * and unlocks with the same id at End, so the two calls must stay paired.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class Disarm : BaseStatus
    {
        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                _actor.SkillEngine.SetLockSkill(-1, true);
            }
        }

        protected override void End()
        {
            base.End();

            if (_actor != null)
            {
                _actor.SkillEngine.SetLockSkill(-1, false);
            }
        }
    }
}
