/*
 * Summons totems at random points inside the caster's movement bound and keeps one of them as
 * leader, marked by an effect object spawned once in Start. The totems and their instance ids are
 * tracked together. "killby" and "endlifetime" messages for a tracked id remove that totem; if it
 * was the leader, a new one is picked, or with none left the leader is cleared and the effect
 * hidden. OnChosenTotemDie fires only when a leader is killed while other totems remain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TelraNor.EventSystem;
using TelraNor.Util;
using Framework.Character;

namespace Framework.Skill
{
    public class SummonTotem : BaseSkill
    {
        [SerializeField]
        [Range(1, 10)]
        private int _spawnNumberPerCasting = 3;

        [SerializeField]
        private GameObject _totemPrefab;
        [SerializeField]
        private GameObject _totemLeaderEffect;

        public delegate void ChosenTotemDieDelegate(Actor totem);

        private List<Actor> _totems;
        private HashSet<int> _totemIds;
        private Actor _chosenTotem;
        private Transform _leaderEffectTrans;

        public Actor ChosenTotem { get { return _chosenTotem; } }
        public ChosenTotemDieDelegate OnChosenTotemDie;

        protected override void OnEnable()
        {
            base.OnEnable();
            Messenger.AddListener<Actor, Actor, int>("killby", OnTotemGetKilled);
            Messenger.AddListener<int, Actor>("endlifetime", OnTotemEndLifeTime);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            Messenger.RemoveListener<Actor, Actor, int>("killby", OnTotemGetKilled);
            Messenger.RemoveListener<int, Actor>("endlifetime", OnTotemEndLifeTime);
        }

        protected override void Awake()
        {
            base.Awake();

            _totems = new List<Actor>(15);
            _totemIds = new HashSet<int>();
        }

        protected override void Start()
        {
            base.Start();

            if (_leaderEffectTrans == null)
            {
                _leaderEffectTrans = PoolFactory.Spawn(_totemLeaderEffect, Vector3.zero, Quaternion.identity).transform;
                _leaderEffectTrans.gameObject.SetActive(false);
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            for (int i = 0; i < _spawnNumberPerCasting; ++i)
            {
                var pos = MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                var instance = PoolFactory.Spawn(_totemPrefab, pos, Quaternion.identity);
                var minion = instance.GetComponent<Actor>();
                if (minion != null)
                {
                    // Only spawns with an Actor are tracked. Minion.Master is set on its own, so a
                    // Minion without an Actor still gets its master.
                    _totems.Add(minion);
                    _totemIds.Add(instance.GetInstanceID());
                }

                var summon = instance.GetComponent<Minion>();
                if (summon != null)
                {
                    summon.Master = Caster;
                }
            }

            // A leader survives across casts, and new totems get one only when none is held.
            if (_chosenTotem == null)
            {
                ChooseTotemLeader();
            }
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false))
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsExecuting = false;
                }
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        private void ChooseTotemLeader()
        {
            if (_totems.Count == 0)
            {
                return;
            }

            // Nulls are removed first, so the backward loop ends on index 0 and the leader is the
            // oldest tracked totem: with [A, B, C] it assigns C, then B, then A. An empty list
            // returns early and keeps the old leader.
            _totems.RemoveAll(item => item == null);
            for (int i = _totems.Count - 1; i >= 0; --i)
            {
                if (_totems[i] != null)
                {
                    _chosenTotem = _totems[i];
                }
            }

            if (_chosenTotem != null)
            {
                _leaderEffectTrans.gameObject.SetActive(true);

                // Effect on chosen totem
                var position = _chosenTotem.CachedTransform.position;
                // The effect is placed once, 0.2 above the totem's height, and is not moved
                // afterward.
                position.y += _chosenTotem.Height + 0.2f;
                _leaderEffectTrans.position = position;
            }
        }

        private void OnTotemGetKilled(Actor defender, Actor attacker, int skillId)
        {
            var instanceId = defender.gameObject.GetInstanceID();
            if (!_totemIds.Contains(instanceId))
            {
                return;
            }

            _totemIds.Remove(instanceId);
            _totems.Remove(defender);

            // The handler receives the dead leader before a new one is chosen. If it was the last
            // totem, this block is skipped and the reset below runs.
            if (defender == _chosenTotem && _totems.Count > 0)
            {
                _leaderEffectTrans.gameObject.SetActive(false);

                // Do something when the chosen totem dies
                if (OnChosenTotemDie != null)
                {
                    OnChosenTotemDie(_chosenTotem);
                }

                ChooseTotemLeader();
            }

            if (_totems.Count == 0)
            {
                _leaderEffectTrans.gameObject.SetActive(false);
                _chosenTotem = null;
            }
        }

        private void OnTotemEndLifeTime(int id, Actor actor)
        {
            if (!_totemIds.Contains(id))
            {
                return;
            }

            // Other totems whose lifetime ends are only dropped from both collections.
            if (actor != ChosenTotem)
            {
                _totemIds.Remove(id);
                _totems.Remove(actor);
                return;
            }

            _totemIds.Remove(id);
            _totems.Remove(actor);

            // Unlike a kill, a leader ending its lifetime is replaced without invoking
            // OnChosenTotemDie.
            if (actor == _chosenTotem && _totems.Count > 0)
            {
                _leaderEffectTrans.gameObject.SetActive(false);
                ChooseTotemLeader();
            }

            if (_totems.Count == 0)
            {
                _leaderEffectTrans.gameObject.SetActive(false);
                _chosenTotem = null;
            }
        }

        public void DestroyAllTotems()
        {
            for (int i = _totems.Count - 1; i >= 0; --i)
            {
                // Each totem's health is zeroed before the collections are cleared. Whatever the
                // kill handler does in the meantime, the end state has no tracked totems and no
                // leader.
                _totems[i].Health.CurrentHealth = 0;
            }

            _totems.Clear();
            _totemIds.Clear();
            _chosenTotem = null;
            _leaderEffectTrans.gameObject.SetActive(false);
        }
    }
}
