/*
 * Runs a ranged attack that can chain into a follow-up skill. Bullets broadcast global "bhit" and
 * "bend" messages, and this state reacts only to bullets fired by its own GameObject. A hit casts
 * the trigger skill, while reaching the end of range without a hit returns the actor to its
 * default state. Message listeners follow OnEnable and OnDisable, and the skill exit listeners are
 * attached once in Initialize.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using Framework.Skill;
using UnityEngine;
using UnityEngine.Events;
using Spine;

namespace Framework.Character
{
    public class ActorRangeComboState : State<Actor>
    {
        [SerializeField] private BaseSkill _rangeSkill;
        [SerializeField] private BaseSkill _triggerSkill;

        private void OnEnable()
        {
            Messenger.AddListener<GameObject, Vector3>("bhit", OnBulletHit);
            Messenger.AddListener<GameObject, Vector3>("bend", OnBulletMaxDistance);
        }
        
        private void OnDisable()
        {
            Messenger.RemoveListener<GameObject, Vector3>("bhit", OnBulletHit);
            Messenger.RemoveListener<GameObject, Vector3>("bend", OnBulletMaxDistance);
        }

        public override void Initialize()
        {
            base.Initialize();
            
            _rangeSkill.OnExitEvent.AddListener(OnExitRangeSkill);
            _triggerSkill.OnExitEvent.AddListener(OnExitTriggerSkill);
        }

        private void OnExitRangeSkill()
        {
            machine.AnimationEngine.ChangeAnimation("idle", true);
        }

        private void OnExitTriggerSkill()
        {
            // The range skill's cooldown starts only after the chained trigger skill finishes, not
            // when the bullet was fired.
            _rangeSkill.StartCooldown();
            machine.BackToDefaultState();
        }

        private void OnBulletHit(GameObject sourceGO, Vector3 position)
        {
            // Messages are global, so bullets from other actors are filtered out, and later hits
            // are ignored while the trigger skill is already running.
            if (sourceGO != gameObject || _triggerSkill.IsExecuting) { return; }
            
            machine.SkillEngine.CastSkillById(_triggerSkill.Id);
        }

        private void OnBulletMaxDistance(GameObject sourceGO, Vector3 position)
        {
            // If the trigger skill is running, the state stays put until that skill exits.
            if (sourceGO != gameObject || _triggerSkill.IsExecuting) { return; }
            
            machine.BackToDefaultState();
        }
    }
}
