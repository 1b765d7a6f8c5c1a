/*
 * Actor is the hub of one character: it holds the character's engines (movement, skill, status,
 * animation, target finding, damage), its physics parts and its team data, and exposes them as
 * properties that the state classes below read through `machine`. Each frame it runs the base
 * state machine update and then ticks movement, target finding and skills, in that order. Its
 * position helpers build centre, front and rear points from the cached transform, `_width`,
 * `_height` and the movement engine's direction sign. SetActive locks or unlocks skills, movement,
 * input and the collider, and moves the machine to its empty or default state. `_trans` is only
 * set in Awake, so the position helpers return Vector3.zero until then.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using TelraNor;
using TelraNor.Attributes;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.StateMachine;
using TelraNor.TaskManagement;
using TelraNor.Util;
using Framework.Attributes;
using Framework.Damage;
using Framework.Skill;
using Framework.Status;
using TypeReferences;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Framework.Character
{
    [RequireComponent(typeof(BaseMovementEngine))]
    public class Actor : MachineBehaviour
    {
        #region Members

        /// <summary>
        /// Defaults to -1. It is read-only through Id, and nothing here assigns it.
        /// </summary>
        [SerializeField] private int _id = -1;
        /// <summary>
        /// IsAlly compares this value for equality, so two actors are allies only when their ids
        /// match exactly.
        /// </summary>
        [SerializeField] private int _teamId;

        [SerializeField]
        private LayerMask _enemyLayerMask;

        [SerializeField]
        private float _width;

        [SerializeField]
        private float _height;

        [SerializeField]
        private Transform _finalTarget;

        /// <summary>
        /// If this is still null in Awake, it is filled from GetComponent&lt;IHealth&gt;(). The
        /// death, faint and collide code writes CurrentHealth through it.
        /// </summary>
        [SerializeField]
        private IHealth _health;

        /// <summary>
        /// RequireComponent keeps a BaseMovementEngine on the object, and Awake picks it up when
        /// this field is left unassigned.
        /// </summary>
        [SerializeField]
        private BaseMovementEngine _movementEngine;

        [SerializeField]
        private SkillEngine _skillEngine;

        [SerializeField]
        private StatusEngine _statusEngine;

        [SerializeField]
        private AnimationEngine _animationEngine;

        [SerializeField]
        private TargetFinder _targetFinder;

        [SerializeField]
        private DamageCalculator _damageCalculator;

        [SerializeField]
        private Rigidbody2D _rigidBody;

        /// <summary>
        /// Its radius is the LOS value and its position is LOSCenter. LOS, LOSCenter and
        /// SetActiveLOS use it without a null check, so it must be assigned.
        /// </summary>
        [SerializeField]
        private CircleCollider2D _losTrigger;

        [SerializeField]
        private Collider2D _collider;

        [SerializeField]
        private AttributeGroup _attribute;

        [SerializeField]
        private PlayerInput _playerInput;

        #endregion

        #region Components

        /// <summary>
        /// May be null. SetActiveGraphic and SetActiveHealthBar check for null before toggling its
        /// GameObject.
        /// </summary>
        [SerializeField]
        private Transform _healthBarTrans;

        #endregion

        #region Properties

        public Transform CachedTransform
        {
            // Null until Awake caches transform.
            get { return _trans; }
        }

        public Transform GraphicTransform
        {
            // Delegates to the movement engine, so it needs that engine to be present.
            get { return _movementEngine.GraphicTransform; }
        }

        public Rigidbody2D RigidBody
        {
            get { return _rigidBody; }
        }

        public TargetFinder TargetFinder
        {
            get { return _targetFinder; }
        }

        public DamageCalculator DamageCalculator
        {
            get { return _damageCalculator; }
        }

        public BaseMovementEngine MovementEngine
        {
            get { return _movementEngine; }
            set { _movementEngine = value; }
        }

        public SkillEngine SkillEngine
        {
            get { return _skillEngine; }
        }

        public StatusEngine StatusEngine
        {
            get { return _statusEngine; }
        }

        public AnimationEngine AnimationEngine
        {
            get { return _animationEngine; }
        }

        public AttributeGroup Attribute
        {
            get { return _attribute; }
        }

        public PlayerInput PlayerInput
        {
            get { return _playerInput; }
        }

        public LayerMask EnemyLayerMask
        {
            get { return _enemyLayerMask; }
            set { _enemyLayerMask = value; }
        }

        public Collider2D ActorCollider
        {
            get { return _collider; }
        }

        public Transform FinalTarget
        {
            get { return _finalTarget; }
            set { _finalTarget = value; }
        }

        public IHealth Health
        {
            get { return _health; }
        }

        public Vector3 LOSCenter
        {
            get { return _losTrigger.transform.position; }
        }

        public float Width
        {
            get { return _width; }
        }

        public float Height
        {
            get { return _height; }
        }

        /// <summary>
        /// Set to true by the death state on Enter, and set back to false by its Reset and by the
        /// faint state when it restores health.
        /// </summary>
        private bool _die;

        public bool Die
        {
            get { return _die; }
            set { _die = value; }
        }

        public int TeamId
        {
            get { return _teamId; }
            set { _teamId = value; }
        }

        private bool _reachTower;

        public bool ReachTower
        {
            get { return _reachTower; }
            set { _reachTower = value; }
        }

        public bool IsHurt { get; set; }
        public bool Win { get; set; }

        private Transform _trans;

        public int Id
        {
            get { return _id; }
        }

        public float LOS
        {
            get { return _losTrigger.radius; }
            // Writing this resizes the trigger collider directly, which changes the range that
            // LOSCenter spans.
            set { _losTrigger.radius = value; }
        }

        /// <summary>
        /// Vertical midpoint of the actor. For example, position (2,0,0) with `_height` 1.5 gives
        /// (2,0.75,0).
        /// </summary>
        public Vector3 CenterPosition
        {
            get
            {
                if (_trans != null)
                {
                    Vector3 pos = _trans.position;
                    pos.y += _height / 2;
                    return pos;
                }

                return Vector3.zero;
            }
        }

        /// <summary>
        /// Offsets x by half the width toward the movement direction sign. For example, x=4, width
        /// 2 and sign -1 give x=3.
        /// </summary>
        public Vector3 FrontPosition
        {
            get
            {
                if (_trans != null)
                {
                    Vector3 pos = _trans.position;
                    pos.x += (_movementEngine.DirectionSign*_width)/2;
                    return pos;
                }

                return Vector3.zero;
            }
        }

        /// <summary>
        /// Mirror of FrontPosition. With x=4, width 2 and sign -1 it gives x=5.
        /// </summary>
        public Vector3 RearPosition
        {
            get
            {
                if (_trans != null)
                {
                    Vector3 pos = _trans.position;
                    pos.x -= (_movementEngine.DirectionSign*_width)/2;
                    return pos;
                }

                return Vector3.zero;
            }
        }

        #endregion

        #region MonoBehaviour

        /// <summary>
        /// base.Awake runs first. After it, the transform is cached and the unassigned engine and
        /// health references are resolved from components on this GameObject.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            _trans = transform;


            if (_movementEngine == null)
            {
                _movementEngine = GetComponent<BaseMovementEngine>();
            }

            if (_health == null)
            {
                _health = GetComponent<IHealth>();
            }
        }

        /// <summary>
        /// The base update runs the current state first. After that, each engine is ticked only if
        /// it is present, with movement ticked before target finding and skills.
        /// </summary>
        protected override void Update()
        {
            base.Update();

            if (_movementEngine != null)
            {
                _movementEngine.Tick();
            }

            if (_targetFinder != null)
            {
                _targetFinder.Tick();
            }

            if (_skillEngine != null)
            {
                _skillEngine.Tick();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Only hides the visuals (animation renderer, status renderer and health bar). The
        /// collider, logic and state are untouched.
        /// </summary>
        public void SetActiveGraphic(bool active)
        {
            if (AnimationEngine != null)
            {
                AnimationEngine.SetActiveRenderer(active);
            }

            if (StatusEngine != null)
            {
                StatusEngine.SetActiveRenderer(active);
            }

            if (_healthBarTrans != null)
            {
                _healthBarTrans.gameObject.SetActive(active);
            }
        }

        public void SetActiveHealthBar(bool active)
        {
            if (_healthBarTrans != null)
            {
                _healthBarTrans.gameObject.SetActive(active);
            }
        }

        public void SetActiveLOS(bool enable)
        {
            _losTrigger.enabled = enable;
        }

        /// <summary>
        /// On enable, skills, movement and input are unlocked before BackToDefaultState, so the
        /// default state starts with free engines. On disable, the machine leaves its state first,
        /// then the current skill is interrupted and everything is locked. Input is only touched
        /// when PlayerInput.Active is true. ActorCollider is used without a null check.
        /// </summary>
        public void SetActive(bool active)
        {
            if (active)
            {
                if (SkillEngine != null)
                {
                    SkillEngine.IsLocked = false;
                }
                if (MovementEngine != null)
                {
                    MovementEngine.BlockMovement = false;
                }
                if (PlayerInput != null && PlayerInput.Active)
                {
                    PlayerInput.Lock = false;
                }
                ActorCollider.enabled = true;
                BackToDefaultState();
            }
            else
            {
                ChangeToEmptyState();

                if (SkillEngine != null)
                {
                    SkillEngine.InteruptCurrentSkill();
                    SkillEngine.IsLocked = true;
                }

                if (MovementEngine != null)
                {
                    MovementEngine.IsMoving = false;
                    MovementEngine.BlockMovement = true;
                }
                if (PlayerInput != null && PlayerInput.Active)
                {
                    PlayerInput.Lock = true;
                }
                ActorCollider.enabled = false;
            }
        }

        /// <summary>
        /// Compares facing directions only, not positions. It returns false when both actors face
        /// the same way (dot ≈ 1) or when the other actor is missing. For example, facing right
        /// against facing left gives dot -1, so the result is true.
        /// </summary>
        public bool IsInFrontOf(Actor actor)
        {
            if (actor == null || actor.MovementEngine == null)
            {
                return false;
            }

            Vector3 dir1 = actor.MovementEngine
                ? actor.MovementEngine.FacingDirection
                : Vector3.right;
            // If this actor has no movement engine, its direction falls back to right.
            Vector3 dir2 = MovementEngine
                ? MovementEngine.FacingDirection
                : Vector3.right;

            float dot = Vector3.Dot(dir1, dir2);

            if (Mathf.Approximately(dot, 1))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Uses this actor's direction sign and the x positions. It is true when this actor is at
        /// or beyond the other actor along its own facing. For example, sign +1 with own x=5 and
        /// other x=3 gives true, and equal x also gives true. `actor` is dereferenced without a
        /// null check.
        /// </summary>
        public bool IsBehind(Actor actor)
        {
            if (MovementEngine.DirectionSign > 0)
            {
                if (CachedTransform.position.x >=
                    actor.CachedTransform.position.x)
                {
                    return true;
                }
            }
            else
            {
                if (CachedTransform.position.x <=
                    actor.CachedTransform.position.x)
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsAlly(int teamId)
        {
            return _teamId == teamId;
        }
        #endregion
    }
}
