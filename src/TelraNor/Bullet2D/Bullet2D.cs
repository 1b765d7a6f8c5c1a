/*
 * A pooled 2D projectile that checks how far it has travelled and how many enemies it has struck.
 * Each frame, Update compares the distance from the position captured in OnEnable with a maximum
 * distance; the first time it is exceeded, it fires an event, spawns an impact effect and can
 * despawn through PoolFactory. Trigger contacts on the enemy layer count toward a hit limit,
 * broadcast a "hit" message, let the DamageDealer apply damage and pick an effect from the result,
 * raise the hooks and can despawn. Movement is handled by a sibling BaseBulletMovement that
 * StartBullet starts and Reset resets.
 */
using TelraNor.Extensions;
using TelraNor.Pooling;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using UnityEngine;
using UnityEngine.Events;
using TelraNor.EventSystem;

namespace TelraNor.Bullet2D
{
    /// <summary>
    /// Bullet 2D.
    /// </summary>
    public class Bullet2D : MonoBehaviour
    {
        [SerializeField]
        private bool _dealDamageOnContact = true;

        [SerializeField]
        private bool _destroyOnImpact = true;

        [SerializeField]
        private bool _destroyOnMaximumDistance = true;

        [SerializeField]
        private GameObject _impactEffect;

        [SerializeField]
        private GameObject _lastHitEffect;

        [SerializeField]
        private DamageDealer _damageDealer;

        [SerializeField]
        private LayerMask _enemyLayer;

        /// <summary>
        /// Caps how many trigger contacts are handled per enable or Reset; with a value of 0 or
        /// less, OnTriggerEnter2D handles no contact.
        /// </summary>
        [SerializeField]
        [Tooltip("The max number of time this bullet can hit a target")]
        private int _targetNumber = 1;

        /// <summary>
        /// With the default of 0, the first Update already meets the check (a squared distance is
        /// never below 0), so the max-distance branch fires at once.
        /// </summary>
        [SerializeField]
        private float _maxDistance;

        [SerializeField]
        private UnityEvent _maxDistanceEvent;

        [SerializeField]
        private UnityEvent _hitEvent;

        private Transform _trans;

        /// <summary>
        /// Contacts handled since the last OnEnable or Reset, compared against _targetNumber.
        /// </summary>
        private int _targetCount;

        private int _sourceSkillId;

        /// <summary>
        /// The origin for the max-distance check, taken from the transform in OnEnable.
        /// </summary>
        private Vector3 _startingPosition = Vector3.zero;

        private Actor _owner;

        /// <summary>
        /// Found in Awake; StartBullet and Reset pass through to it, and both do nothing with it
        /// when the object has none.
        /// </summary>
        private BaseBulletMovement _movement;

        public delegate void HitTargetDelegate(Actor target);

        /// <summary>
        /// Raised after damage, OnImpact and _hitEvent, with the struck Actor; BulletKnockBack
        /// listens here.
        /// </summary>
        public event HitTargetDelegate OnHitTarget;

        public Transform CachedTransform { get { return _trans; } }

        public LayerMask EnemyLayer
        {
            get { return _enemyLayer; }
            set { _enemyLayer = value; }
        }

        public float MaxDistance
        {
            get { return _maxDistance; }
            set { _maxDistance = value; }
        }

        public Vector3 StartingPosition { get { return _startingPosition; } }

        /// <summary>
        /// Set by Update once the limit is met, which stops any further distance checks; only Reset
        /// clears it. MoveStraightDirection stops moving while it is true.
        /// </summary>
        public bool ReachMaxDistance { get; set; }

        /// <summary>
        /// The setter copies the owner only to a dealer that is already assigned; a dealer assigned
        /// later through DamageDealer does not receive it.
        /// </summary>
        public Actor Owner
        {
            get { return _owner; }
            set
            {
                _owner = value;
                if (_damageDealer != null)
                {
                    _damageDealer.Owner = value;
                }
            }
        }

        public int SourceSkillId
        {
            get
            {
                return _sourceSkillId;
            }
            set
            {
                _sourceSkillId = value;
            }
        }

        public Transform Target { get; set; }

        public Vector3 TargetPosition { get; set; }

        public bool DestroyOnMaximumDistance
        {
            get { return _destroyOnMaximumDistance; }
            set { _destroyOnMaximumDistance = value; }
        }

        public bool DestroyOnImpact
        {
            get { return _destroyOnImpact; }
            set { _destroyOnImpact = value; }
        }

        public DamageDealer DamageDealer
        {
            get { return _damageDealer; }
            set { _damageDealer = value; }
        }

        public AttributeGroup Attributes { get; set; }

        public UnityEvent MaxDistanceEvent { get { return _maxDistanceEvent; } }

        public UnityEvent HitEvent { get { return _hitEvent; } }

        #region [Unity API]

        /// <summary>
        /// Unity runs Awake before OnEnable on the same object, so _trans is cached by now.
        /// ReachMaxDistance is not cleared here; Reset does that.
        /// </summary>
        protected virtual void OnEnable()
        {
            _targetCount = 0;
            _startingPosition = _trans.position;
        }

        protected virtual void OnDisable()
        {

        }

        protected virtual void Awake()
        {
            _trans = transform;
            _movement = GetComponent<BaseBulletMovement>();

            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }
        }

        /// <summary>
        /// Squared lengths are compared so no square root is taken; for example, with _maxDistance
        /// 5, an offset of (3,4,0) gives 25 &gt;= 25 and triggers.
        /// </summary>
        protected virtual void Update()
        {
            // Despawn when reach max distance
            if (!ReachMaxDistance)
            {
                var dist = (_trans.position - _startingPosition).sqrMagnitude;
                if (dist >= (_maxDistance * _maxDistance))
                {
                    ReachMaxDistance = true;
                    if (_maxDistanceEvent != null)
                    {
                        _maxDistanceEvent.Invoke();
                    }

                    if (_impactEffect != null)
                    {
                        PoolFactory.Spawn(_impactEffect, _trans.position, Quaternion.identity);
                    }

                    // The event and the effect above run whether or not the bullet is then
                    // despawned.
                    if (_destroyOnMaximumDistance)
                    {
                        PoolFactory.Despawn(gameObject);
                    }
                }
            }
        }

        /// <summary>
        /// A contact is handled only if the collider's object is on _enemyLayer and the hit limit
        /// has not been reached.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (_enemyLayer.Contains(collider.gameObject) && _targetCount < _targetNumber)
            {
                // The count goes up before the Actor check, so an enemy-layer collider without an
                // Actor still uses up one hit but gets no damage or events.
                ++_targetCount;

                var target = collider.GetComponent<Actor>();
                if (target == null)
                {
                    return;
                }

                var hitObjInst = collider.gameObject.GetInstanceID();
                // The payload is the owner, the instance ID of the struck object and the source
                // skill ID, in that order.
                Messenger.Broadcast<Actor, int, int>("hit", Owner, hitObjInst, _sourceSkillId);

                if (_dealDamageOnContact && _damageDealer != null)
                {
                    bool death = false;
                    // DealDamage reports whether damage was applied and, through death, whether
                    // the target died; no effect is spawned when it fails.
                    var success = _damageDealer.DealDamage(Owner, target, _sourceSkillId, out death);
                    if (success)
                    {
                        // Special Hit Effect
                        if (death)
                        {
                            if (_lastHitEffect != null)
                                PoolFactory.Spawn(_lastHitEffect, _trans.position, Quaternion.identity);
                        }
                        else
                        {
                            if (_impactEffect != null)
                                PoolFactory.Spawn(_impactEffect, _trans.position, Quaternion.identity);
                        }
                    }
                }

                // Subclasses get this hook even when no damage was dealt, for example when
                // _dealDamageOnContact is false.
                OnImpact(collider.gameObject);

                if (_hitEvent != null)
                {
                    _hitEvent.Invoke();
                }

                if (OnHitTarget != null)
                {
                    OnHitTarget.Invoke(target);
                }

                // Despawning comes last, so every hook and event above has already run on the live
                // object.
                if (_destroyOnImpact)
                {
                    PoolFactory.Despawn(gameObject);
                }
            }
        }

        #endregion

        /// <summary>
        /// Raises the impact event.
        /// </summary>
        /// <param name="target">Target.</param>
        public virtual void OnImpact(GameObject target)
        {
        }

        #region [Public Method]

        /// <summary>
        /// Enables the movement component before starting it, since it may have been left disabled.
        /// </summary>
        public virtual void StartBullet()
        {
            if (_movement != null)
            {
                _movement.enabled = true;
                _movement.StartMovement();
            }
        }

        /// <summary>
        /// Clears the per-shot state so a pooled bullet can be fired again; Bullet2DPooling calls
        /// this on despawn, and the start position is taken again in the next OnEnable.
        /// </summary>
        public virtual void Reset()
        {
            _targetCount = 0;

            ReachMaxDistance = false;

            Target = null;

            TargetPosition = Vector3.zero;

            if (_movement != null)
            {
                _movement.Reset();
            }
        }

        #endregion
    }
}
