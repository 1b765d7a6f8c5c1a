/*
 * Applies status effects to actors inside a circle around the skill for a fixed duration. On cast
 * the caster receives the ally statuses. Unless the aura is self-cast only, a trigger collider
 * added in Awake is switched on. Actors entering it get the ally or enemy set depending on team,
 * and actors leaving it lose theirs. Statuses are tagged with this component's instance id, so
 * ClearStatuses removes only what this aura added. When the duration elapses, execution ends and
 * OnExit strips the statuses from everyone still tracked.
 */
using System.Collections.Generic;
using Framework.Character;
using TelraNor.Extensions;
using TelraNor.Inspector;
using UnityEngine;

namespace Framework.Skill
{
    public class Aura : BaseSkill
    {
        [SerializeField] private float _duration;
        [SerializeField] private float _radius;
        [SerializeField] private bool _selfCastOnly;

        [SerializeField] 
        [HideConditional("_selfCastOnly", false)]
        private GameObject[] _enemyStatusPrefabs;

        [SerializeField] private GameObject[] _allyStatusPrefabs;

        public GameObject[] AllyStatusPrefabs {
            get { return _allyStatusPrefabs; }
        }

        /// <summary>
        /// Counts up from zero during execution and resets when it reaches _duration.
        /// </summary>
        private float _durationTimer = 0f;
        private CircleCollider2D _trigger;
        /// <summary>
        /// Actors that currently hold this aura's statuses, plus the caster. Membership stops an
        /// actor from receiving the statuses twice.
        /// </summary>
        private List<Actor> _affectedActors;

        protected override void Awake()
        {
            base.Awake();
            if (!_selfCastOnly) {
                _affectedActors = new List<Actor>(10);
                // The trigger is created disabled and is enabled only between OnCasting and
                // OnExit. Its radius is fixed at Awake from _radius.
                _trigger = gameObject.AddComponent<CircleCollider2D>();
                _trigger.enabled = false;
                _trigger.isTrigger = true;
                _trigger.radius = _radius;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            // With a casting animation, other skills stay locked and movement stays blocked until
            // OnExecuting sees the animation complete.
            if (CastingAnimation.IsNotEmpty()) {
                LockOtherSkill = true;
                Caster.MovementEngine.BlockMovement = true;
            }
            if (!_selfCastOnly) {
                // The caster goes into the list first, so the trigger does not give it a second
                // status set and OnExit clears it together with the others.
                _affectedActors.Add(Caster);
                _trigger.enabled = true;
            }
            Caster.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _allyStatusPrefabs);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();
            if (CastingAnimation.IsNotEmpty()) {
                if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false)) {
                    if (Caster.AnimationEngine.IsCurrentAnimationComplete) {
                        LockOtherSkill = false;
                        Caster.MovementEngine.BlockMovement = false;
                    }
                }
            }
            // Sums frame times from the first OnExecuting call. With _duration 3, execution ends
            // on the frame where the total reaches 3 seconds.
            _durationTimer += Time.deltaTime;
            if (_durationTimer >= _duration) {
                _durationTimer = 0f;
                // Setting IsExecuting to false runs OnExit through the BaseSkill setter.
                IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            if (!_selfCastOnly) {
                _trigger.enabled = false;
            }
            RemoveAllStatuses();
        }

        void OnTriggerEnter2D(Collider2D collider)
        {
            if (_selfCastOnly) {
                return;
            }

            Actor affectedActor = collider.GetComponent<Actor>();
            // Actors without a status engine and actors already tracked are ignored.
            if (affectedActor != null && affectedActor.StatusEngine != null && !_affectedActors.Contains(affectedActor)) {
                // Team is checked against the caster: allies get the ally set, and every other
                // actor gets the enemy set.
                if (Caster.IsAlly(affectedActor.TeamId)) {
                    affectedActor.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _allyStatusPrefabs);
                }
                else {
                    affectedActor.StatusEngine.AddStatuses(gameObject, GetInstanceID(), _enemyStatusPrefabs);
                }

                _affectedActors.Add(affectedActor);
            }
        }

        void OnTriggerExit2D(Collider2D collider)
        {
            if (_selfCastOnly) {
                return;
            }

            Actor affectedActor = collider.GetComponent<Actor>();
            if (affectedActor != null && affectedActor.StatusEngine != null) {
                // Clears by instance id, so statuses from other sources stay.
                affectedActor.StatusEngine.ClearStatuses(GetInstanceID());
                _affectedActors.Remove(affectedActor);
            }
        }

        private void RemoveAllStatuses()
        {
            if (_selfCastOnly) {
                Caster.StatusEngine.ClearStatuses(GetInstanceID());
            }
            else {
                // The caster was added at cast time, so it is cleared here too. The list is then
                // emptied for the next cast.
                foreach (var actor in _affectedActors) {
                    actor.StatusEngine.ClearStatuses(GetInstanceID());
                }
                _affectedActors.Clear();
            }
        }
    }
}
