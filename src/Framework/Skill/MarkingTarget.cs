/*
 * Marks up to `_targetNumber` distinct random in-sight enemies with a status. Casting stops and
 * blocks the caster's movement and makes the random picks. When the casting animation raises the
 * Spine event `_eventName`, an optional effect is spawned and `_markStatus` is added to each
 * picked target that has a status engine. The skill's DamageDealer data is copied into each new
 * status's DamageDealer. The skill ends when the casting animation completes, and exiting unblocks
 * movement.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Framework.Character;
using Framework.Status;
using Framework.Damage;

namespace Framework.Skill
{
    public class MarkingTarget : BaseSkill
    {
        [SerializeField] private GameObject _markStatus;
        [SerializeField] [Range(1, 20)] private int _targetNumber;
        [SerializeField] private string _eventName;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private GameObject _effect;
        [SerializeField] private Transform _effectPivot;

        private List<Actor> _domainList;
        private List<Actor> _selectedList;
        private Spine.EventData _eventData;

        protected override void Awake()
        {
            base.Awake();

            // Initial capacity only; the list grows if more enemies are in sight.
            _domainList = new List<Actor>(20);
            // Capacity is read from `_targetNumber` once, at Awake.
            _selectedList = new List<Actor>(_targetNumber);
        }

        protected override void Start()
        {
            base.Start();

            _eventData = Caster.AnimationEngine.FindEvent(_eventName);
            if (_eventData != null)
            {
                Caster.AnimationEngine.AnimationState.Event += OnMark;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // Stop moving
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            _domainList.Clear();
            _selectedList.Clear();
            // Copied so that removing picks does not alter the target finder's own list.
            List<Actor> possileList = Caster.TargetFinder.InSightEnemy;
            for (int i = 0; i < possileList.Count; i++)
            {
                _domainList.Add(possileList[i]);
            }

            // Random select
            Actor crtTarget = null;
            // Picks are drawn without replacement, so each enemy is chosen at most once. The
            // number of picks is capped by the in-sight count.
            for (int i = 0; i < _targetNumber && _domainList.Count > 0; i++)
            {
                // The int overload of Random.Range excludes its maximum, so the index is always
                // valid for the current list.
                int index = UnityEngine.Random.Range(0, _domainList.Count);
                crtTarget = _domainList[index];
                _domainList.RemoveAt(index);
                _selectedList.Add(crtTarget);
            }
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.MovementEngine.BlockMovement = false;
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // Make sure animation still playing till end
            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        #region Callbacks

        private void OnMark(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (_eventData != e.Data || !Caster.AnimationEngine.IsPlaying(CastingAnimation))
            {
                return;
            }

            // The effect is optional. When present, it is spawned from the pool at the pivot with
            // no rotation.
            if (_effect != null)
            {
                PoolFactory.Spawn(_effect, _effectPivot.position, Quaternion.identity);
            }

            foreach (Actor crtTarget in _selectedList)
            {
                // Picked targets without a status engine receive no mark.
                if (crtTarget.StatusEngine != null)
                {
                    BaseStatus crtStatus = crtTarget.StatusEngine.AddStatus(Caster.gameObject, Caster.gameObject.GetInstanceID(), _markStatus, false);
                    if (crtStatus != null && _damageDealer != null && _damageDealer != null)
                    {
                        DamageDealer statusDamageDealer = crtStatus.GetComponent<DamageDealer>();
                        // Copies this skill's damage settings into the status, so damage dealt
                        // later by the mark uses them.
                        statusDamageDealer.CopyData(_damageDealer);
                    }
                }
            }
        }

        #endregion
    }
}
