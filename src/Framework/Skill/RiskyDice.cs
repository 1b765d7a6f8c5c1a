/*
 * Rolls `_targetNumber` dice when the named animation event fires, and each die damages a random
 * enemy in sight. Hits per enemy are counted by instance ID and capped at `_maxDicePerEnemy`. When
 * a die lands on an enemy at the cap, one fallback pass hits every in-sight enemy still under the
 * cap. The counts are cleared at the end of each resolution, and `MagicTrick` can raise the number
 * of dice through `TargetNumber`.
 */
using System.Collections.Generic;
using TelraNor.Util;
using Framework.Damage;
using UnityEngine;
using Spine;
using Framework.Character;

namespace Framework.Skill
{
    public class RiskyDice : BaseSkill
    {
        [SerializeField] private string _eventName;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField, Range(1, 10)] private int _targetNumber;
        /// <summary>
        /// The header states a precondition: the per-enemy cap must be smaller than the number of
        /// dice.
        /// </summary>
        [SerializeField, Range(1, 5), Header("Need to be smaller than target number")] private int _maxDicePerEnemy;
        
        public int TargetNumber
        {
            get { return _targetNumber; }
            // The setter does not clamp; `MagicTrick` enforces its own maximum before
            // incrementing.
            set{ _targetNumber = value; }
        }

        private EventData _eventData;
        private Dictionary<int, int> _hitCountDict;

        protected override void Awake()
        {
            base.Awake();
            // The capacity is only an initial size; the dictionary grows when `TargetNumber` is
            // raised later.
            _hitCountDict = new Dictionary<int, int>(_targetNumber);
            _damageDealer.DamageSource.CannotEvade = true;
        }

        protected override void Start()
        {
            base.Start();
            _eventData = Caster.AnimationEngine.FindEvent(_eventName);

            if (_eventData != null)
            {
                Caster.AnimationEngine.AnimationState.Event += OnResult;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;
        }

        protected override void OnExit()
        {
            base.OnExit();
            Caster.MovementEngine.BlockMovement = false;
            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false) &&
                Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        private void OnResult(TrackEntry trackEntry, Spine.Event e)
        {
            if (_eventData != e.data)
                return;

            if (!Caster.AnimationEngine.IsPlaying(CastingAnimation))
                return;

            // Returning early avoids indexing with `Random.Range(0, 0)` when no enemy is in sight.
            if (Caster.TargetFinder.NumberOfEnemyInSight == 0)
                return;

            for (int i = 0; i < _targetNumber; i++)
            {
                // The integer `Random.Range` excludes its maximum, so the index runs from 0 to
                // count-1.
                Actor target = Caster.TargetFinder.InSightEnemy[Random.Range(0, Caster.TargetFinder.NumberOfEnemyInSight)];
                bool canHit = true;
                // A null pick uses up the die with no damage and no fallback.
                if (target != null)
                {
                    int targetId = target.GetInstanceID();
                    if (_hitCountDict.ContainsKey(targetId))
                    {
                        if (_hitCountDict[targetId] >= _maxDicePerEnemy)
                        {
                            canHit = false;
                        }
                    }
                    else
                    {
                        // An enemy seen for the first time starts at zero hits and can then be
                        // hit.
                        _hitCountDict.Add(targetId, 0);
                    }

                    if (canHit)
                    {
                        _hitCountDict[targetId]++;
                        _damageDealer.DealDamage(Caster, target, Id);
                    }
                    else
                    {
                        // Worked example: with a cap of 2, enemies A, B and C, and three dice
                        // landing on A, A is hit twice. The third die finds A at the cap and hits
                        // B and C once each, so one die can produce several hits.
                        foreach (var alternateTarget in Caster.TargetFinder.InSightEnemy)
                        {
                            if (alternateTarget != null)
                            {
                                int alternateTargetId = alternateTarget.GetInstanceID();
                                int hitCount = 0;
                                if (_hitCountDict.ContainsKey(alternateTargetId))
                                {
                                    hitCount = _hitCountDict[alternateTargetId];
                                }
                                else
                                {
                                    _hitCountDict.Add(alternateTargetId, 0);
                                }

                                // A newly added entry keeps `hitCount` at 0, so it is hit.
                                if (hitCount < _maxDicePerEnemy)
                                {
                                    _hitCountDict[alternateTargetId]++;
                                    _damageDealer.DealDamage(Caster, alternateTarget, Id);
                                }
                            }

                        }

                    }
                }

            }
            
            // Clearing the counts makes the cap apply per resolution, not across casts.
            _hitCountDict.Clear();
        }
    }
}
