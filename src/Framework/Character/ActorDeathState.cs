/*
 * Handles an actor's death. Enter spawns an optional effect, fires the "HeroDead" audio event,
 * hides the health bar, marks the actor dead with zero health, locks animation, movement, input,
 * skills and status, and disables the collider. Each Execute plays the death animation and, once
 * it completes, broadcasts "endieanim" with the instance id and despawns the object. With no
 * animation, or with IgnoreDeathAnimation set, it does this at once. A "killby" listener picks the
 * animation from the "die" names gathered in Initialize. Reset undoes the locks.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using TelraNor;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.StateMachine;
using TelraNor.WorldPooling;
using UnityEngine;

namespace Framework.Character
{
    [DisallowMultipleComponent]
    public class ActorDeathState : State<Actor>
    {
        [SerializeField]
        private GameObject _deathEffect;

        [SerializeField]
        [ComplexHeader("Can leave this field empty to use auto find death animation", Style.Line, Alignment.Left,
            ColorEnum.White, ColorEnum.Blue)]
        private string _animation;

        [SerializeField]
        private bool _despawnOnDeath = true;

        /// <summary>
        /// Stays null when an animation is set in the inspector, so OnGetKilled returns early and
        /// the set name is kept.
        /// </summary>
        private List<string> _dieAnimationNames;

        public string AnimationName
        {
            get { return _animation; }
            set { _animation = value; }
        }

        public bool IgnoreDeathAnimation { get; set; }

        protected override void Awake()
        {
            base.Awake();
            // Every instance hears every "killby" broadcast, and OnGetKilled filters them by
            // target.
            Messenger.AddListener<Actor, Actor, int>("killby", OnGetKilled);
        }

        public override void Initialize()
        {
            base.Initialize();
            if (!_animation.IsNotEmpty())
            {
                _dieAnimationNames = machine.AnimationEngine.GetAnimationNamesContainString("die");
            }
        }

        public override void Enter()
        {
            base.Enter();
            if (_deathEffect != null)
            {
                _deathEffect.Spawn(machine.CachedTransform.position, Quaternion.identity);
            }
            MasterAudio.FireCustomEvent("HeroDead", transform);
            machine.SetActiveHealthBar(false);
            machine.Die = true;
            machine.IsHurt = false;
            if (machine.Health != null)
            {
                // Zeroes health even when death was entered by some other route, so the health
                // value agrees with Die.
                machine.Health.CurrentHealth = 0f;
            }
            if (machine.AnimationEngine != null)
            {
                machine.AnimationEngine.Lock = true;
            }
            if (machine.MovementEngine != null)
            {
                machine.MovementEngine.IsMoving = false;
                machine.MovementEngine.BlockMovement = true;
            }
            if (machine.ActorCollider != null)
            {
                machine.ActorCollider.enabled = false;
            }
            if (machine.PlayerInput != null)
            {
                machine.PlayerInput.Lock = true;
            }
            if (machine.SkillEngine != null)
            {
                // Running skills are interrupted before skills are locked and reset.
                machine.SkillEngine.InterrupAllSkills();
                machine.SkillEngine.IsLocked = true;
                machine.SkillEngine.ResetAllSkills();
            }
            if (machine.StatusEngine != null)
            {
                machine.StatusEngine.IsLocked = true;
                machine.StatusEngine.ClearAllStatus();
            }
        }

        private void OnGetKilled(Actor target, Actor attacker,int sourceSkillId)
        {
            if (target == null || target != machine || _dieAnimationNames == null)
            {
                return;
            }
            
            // With two or more names, index 0 is used when target and attacker face different
            // ways, otherwise index 1. Any further names are ignored. For example, a target facing
            // right killed by an attacker facing left gets the first name.
            if (_dieAnimationNames.Count > 1)
            {
                int index = attacker != null && target.IsInFrontOf(attacker) ? 0 : 1;
                _animation = _dieAnimationNames[index];
            }
            else if (_dieAnimationNames.Count == 1)
            {
                _animation = _dieAnimationNames[0];
            }
        }

        public override void Execute()
        {
            base.Execute();

            if (!IgnoreDeathAnimation && _animation.IsNotEmpty())
            {
                // The despawn only happens when the call returns true, `_despawnOnDeath` is set
                // and the current animation reports complete. Otherwise Execute tries again on the
                // next tick. With `_despawnOnDeath` false, the actor stays in place.
                if (machine.AnimationEngine.ForceEnsureSetAnimation(_animation,false) && _despawnOnDeath && machine.AnimationEngine.IsCurrentAnimationComplete)
                {
                    Messenger.Broadcast("endieanim",gameObject.GetInstanceID());
                    gameObject.Despawn();
                }
            }
            else
            {
                Messenger.Broadcast("endieanim",gameObject.GetInstanceID());
                gameObject.Despawn();
            }
        }

        /// <summary>
        /// Clears the death flags and unlocks the engines and collider. It does not restore health.
        /// </summary>
        public void Reset()
        {
            machine.Reset();
            machine.EnableAI = true;
            machine.SetActiveHealthBar(true);
            machine.LockStateTransitions = false;
            machine.Die = false;
            machine.IsHurt = false;
            if (machine.AnimationEngine != null)
            {
                machine.AnimationEngine.Lock = false;
            }
            if (machine.ActorCollider != null)
            {
                machine.ActorCollider.enabled = true;
            }
            if (machine.PlayerInput != null)
            {
                machine.PlayerInput.Lock = false;
            }
            if (machine.StatusEngine != null)
            {
                machine.StatusEngine.IsLocked = false;
            }
            if (machine.SkillEngine != null)
            {
                machine.SkillEngine.IsLocked = false;
            }
            if (machine.MovementEngine != null)
            {
                machine.MovementEngine.BlockMovement = false;
            }
        }
    }
}
