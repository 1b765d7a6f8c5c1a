/*
 * Summons minions around the caster and tracks those that carry an Actor. Begin spawns one pooled
 * instance per prefab at a random point in _localBound around the caster, kept inside
 * _globalBound. Each instance gets the caster's team, final target and physics layer, is recorded
 * in _minions, and gets the caster as master if it has a Minion component. The list is exposed
 * through Minions, and null entries are pruned whenever the subscribed message arrives. Run keeps
 * the summon animation set.
 */
using System.Collections.Generic;
using Framework.Character;
using Framework.Skill;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.Util;
using Spine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    public class SummonTask : SkillTask, ISummonSkill
    {
        [SerializeField]
        private string _animation;

        [SerializeField]
        private GameObject[] _monsterPrefabs;

        /// <summary>
        /// This bound is to make sure that the monsters won't be spawned outside of the screen
        /// </summary>
        [SerializeField]
        private Bound2D _globalBound;


        /// <summary>
        /// Define where the monsters are spawned, based on caster position
        /// </summary>
        [SerializeField]
        private Bound2D _localBound;

        /// <summary>
        /// Spawned minions with an Actor, in spawn order; the list is never cleared here, so it
        /// accumulates across activations.
        /// </summary>
        private List<Actor> _minions;


        

        public List<Actor> Minions {
            get {
                return _minions;
            }
        }


        /// <summary>
        /// The listener is added on enable and removed on disable, so a disabled task holds no
        /// subscription.
        /// </summary>
        private void OnEnable()
        {
            Messenger.AddListener<int>("hzero", OnMinionDie);
        }

        private void OnDisable()
        {
            Messenger.RemoveListener<int>("hzero", OnMinionDie);
        }

        protected override void Awake()
        {
            base.Awake();
            _minions = new List<Actor>(10);
        }

        private void OnMinionDie(int id) {
            // Walks backward so RemoveAt does not shift entries still to be checked.
            for (int i = _minions.Count - 1; i >= 0; i -- )
            {
                var minion = _minions[i];
                // Unity's overloaded null comparison also matches components whose objects have
                // been destroyed.
                if (minion == null) {
                    _minions.RemoveAt(i);
                }
            }
        }

        public override void Begin()
        {
            base.Begin();

            foreach (var monsterPrefab in _monsterPrefabs) {
                // The local bound is offset by the caster's position, so spawn points move with
                // the caster.
                var spawnPoint = MathUtils.RandomPointInBound2D(_localBound) + Caster.CachedTransform.position;
                // The point is then passed through the global bound so a spawn outside it is
                // brought back inside.
                var newPos = MathUtils.Bound2D(spawnPoint, _globalBound, 0, 0, 0, 0);
                var minionGO = PoolFactory.Spawn(monsterPrefab, newPos, Quaternion.identity);
                var minionActor = minionGO.GetComponent<Actor>();
                if (minionActor != null)
                {
                    minionActor.TeamId = Caster.TeamId;
                    minionActor.FinalTarget = Caster.FinalTarget;
                    minionActor.gameObject.layer = Caster.gameObject.layer;
                    _minions.Add(minionActor);
                }

                var minion = minionGO.GetComponent<Minion>();
                if (minion != null) {
                    minion.Master = Caster;
                }
            }
            IsCompleted = true;
        }

        public override void Run()
        {
            base.Run();
            if (_animation.IsNotEmpty())
            {
                Caster.AnimationEngine.EnsureSetAnimation(_animation, false);
            }
        }
    }
}
