/*
 * A per-actor component that tracks which enemy the actor is targeting. In Awake it borrows the
 * ally and enemy lists from GlobalTargetFinder, so that singleton must have run Awake first. It
 * treats team 1 - TeamId as the enemy team, so TeamId 0 reads team 1 and TeamId 1 reads team 0.
 * Tick is not a Unity message and must be called by its owner. While AI is enabled and updating is
 * on, it re-picks the target every _scanEnemyInRangePeriod seconds through the attached
 * ITargetQuery.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.Util;
using TelraNor.EventSystem;
using TelraNor.Extensions;

namespace Framework.Character
{
    public class TargetFinder : MonoBehaviour
    {
        #region Parameters

        [SerializeField, Range(0, 5.0f)]
        private float _scanEnemyInRangePeriod = 0.2f;

        [SerializeField]
        private bool _ignoreBehindEnemies;

        [SerializeField]
        private bool _ignoreOffScreenEnemies = true;

        private Actor _actor;
        private ITargetQuery _targetQuery;

        /// <summary>
        /// Seconds accumulated since the last scan; reset to 0 at each scan.
        /// </summary>
        private float _scanEnemyInRangeTimer;
        private bool _isUpdatingTargetEnemy = true;

        /// <summary>
        /// These lists are the same objects GlobalTargetFinder keeps, so they change as actors
        /// enter or leave its trigger.
        /// </summary>
        private List<Actor> _inSightEnemies;
        private List<Actor> _inSightAllies;

        private Actor _currentTargetEnemy;

        #endregion

        #region Properties

        public bool HasEnemyInSight
        {
            get
            {
                // Null when GetTeamActors found no such team, for example an enemy team id of -1
                // for an actor with TeamId 2.
                if (_inSightEnemies == null)
                {
                    return false;
                }

                return _inSightEnemies.Count > 0;
            }
        }

        public bool HasAllyInSight
        {
            get
            {
                return _inSightAllies.Count > 0;
            }
        }

        public bool IgnoreBehindEnemies
        {
            get
            {
                return _ignoreBehindEnemies;
            }
            set
            {
                _ignoreBehindEnemies = value;
            }
        }

        public bool IsUpdatingTargetEnemy
        {
            get
            {
                return _isUpdatingTargetEnemy;
            }
            set
            {
                _isUpdatingTargetEnemy = value;
            }
        }

        public List<Actor> InSightEnemy
        {
            get
            {
                return _inSightEnemies;
            }
            set
            {
                _inSightEnemies = value;
            }
        }

        public List<Actor> InSightAllies
        {
            get
            {
                return _inSightAllies;
            }
            set
            {
                _inSightAllies = value;
            }
        }

        public Actor CurrentTargetEnemy
        {
            get
            {
                return _currentTargetEnemy;
            }
            set
            {
                _currentTargetEnemy = value;
            }
        }

        public int NumberOfEnemyInSight
        {
            get
            {
                return _inSightEnemies == null ? 0 : _inSightEnemies.Count;
            }
        }

        public ITargetQuery TargetQuery
        {
            get
            {
                return _targetQuery;
            }
            set
            {
                _targetQuery = value;
            }
        }

        /// <summary>
        /// This measures to the current target, not the nearest enemy, and returns 0 when there is
        /// no target, so 0 cannot be told apart from standing on the target.
        /// </summary>
        public float SqrDistanceClosestEnemy
        {
            get
            {
                if (_currentTargetEnemy != null)
                {
                    return (_currentTargetEnemy.CachedTransform.position - _actor.CachedTransform.position).sqrMagnitude;
                }

                return 0.0f;
            }
        }

        #endregion

        #region UnityMethods

        private void Awake()
        {
            _actor = GetComponent<Actor>();

            _inSightAllies = GlobalTargetFinder.Instance.GetTeamActors(_actor.TeamId);
            _inSightEnemies = GlobalTargetFinder.Instance.GetTeamActors(1 - _actor.TeamId);

            // The query is any ITargetQuery component on the same GameObject; if there is none,
            // UpdateTarget always clears the target.
            _targetQuery = GetComponent<ITargetQuery>();
        }
        #endregion

        #region Methods

        public void Tick()
        {
            if (_actor.EnableAI && IsUpdatingTargetEnemy)
            {
                _scanEnemyInRangeTimer += Time.deltaTime;

                // Example: a period of 0.2 with 0.016 s frames scans on the 13th frame (13 × 0.016
                // = 0.208), then restarts from 0, dropping the overshoot.
                if (_scanEnemyInRangeTimer >= _scanEnemyInRangePeriod)
                {
                    _scanEnemyInRangeTimer = 0;

                    UpdateTarget();
                }
            }
        }

        private void UpdateTarget()
        {
            if (HasEnemyInSight && _targetQuery != null)
            {
                _currentTargetEnemy = _targetQuery.GetTarget(_inSightEnemies);
            }
            else
            {
                _currentTargetEnemy = null;
            }

            // This runs on every scan for as long as no enemy is in sight.
            if (!HasEnemyInSight)
            {
                _actor.SetActiveLOS(false);
                _actor.SetActiveLOS(true);
            }
        }
		
        public void IgnoringBehindEnemies()
        {
        }

        public bool IsActorInSight(int id)
        {
            return GlobalTargetFinder.Instance.IsActorInSight(id);
        }


        /// <summary>
        /// Clears only the chosen target; the scan timer and the shared lists are left as they are.
        /// </summary>
        public void Reset()
        {
            _currentTargetEnemy = null;
        }
        #endregion
    }
}
