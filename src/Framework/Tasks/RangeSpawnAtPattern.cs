/*
 * Spawns bullets directly at the child transforms of _aimTrans, each bullet aimed at the child it
 * appears on. With no animation or event configured, Begin spawns at every child at once and
 * completes. Otherwise each matching Spine event spawns at the next child in order, tracked by
 * _currentIndex, which Begin resets. Run handles time scale and completion as the other ranged
 * tasks do, ending on animation completion, on lost sight for an AI caster, or when a player
 * caster leaves the cast state.
 */
using TelraNor.Bullet2D;
using TelraNor.Extensions;
using TelraNor.Inspector;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using Spine;
using UnityEngine;
using UnityEngine.Events;
using Event = Spine.Event;

namespace Framework.Tasks
{
    public class RangeSpawnAtPattern : SkillTask
    {
        public GameObject BulletPrefab => _bulletPrefab;

        [SerializeField] private string _animation = null;
        [SerializeField] private Transform _aimTrans = null;
        [SerializeField] private string _eventName = null;
        [SerializeField] private GameObject _bulletPrefab = null;
        [SerializeField] private DamageDealer _damageDealer = null;
        [SerializeField] private bool _syncTimeScale = false;

        [HideConditional("_poolingBullet", true)] [SerializeField]
        private int _preAllocation = 5;

        [SerializeField] private bool _poolingBullet = false;
        [SerializeField] private string _soundKey = null;
        [SerializeField] private UnityEvent _onSpawnBullet;

        private EventData _eventData;
        /// <summary>
        /// Index of the last child spawned at during the current cast; -1 means none yet.
        /// </summary>
        private int _currentIndex = 0;

        protected override void Awake()
        {
            base.Awake();
            if (_damageDealer == null)
            {
                _damageDealer = GetComponent<DamageDealer>();
            }

            if (_poolingBullet)
            {
                if (_bulletPrefab.GetComponent<Bullet2DPooling>() == null)
                {
                    _bulletPrefab.AddComponent<Bullet2DPooling>();
                }

                PoolFactory.WarmPool(_bulletPrefab, _preAllocation);
            }
        }

        void Start()
        {
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.AnimationState.Event += OnAttack;
            }
        }

        public override void Begin()
        {
            base.Begin();

            if (Caster.EnableAI && Caster.TargetFinder.CurrentTargetEnemy != null)
            {
                Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
            }

            if (!_animation.IsNotEmpty() || !_eventName.IsNotEmpty())
            {
                for (int i = 0; i < _aimTrans.childCount; i++)
                    Attack(i);

                IsCompleted = true;
            }

            // The index is reset after the immediate path too, so the first event of each cast
            // spawns at child 0.
            _currentIndex = -1;
        }

        public override void End()
        {
            base.End();

            if (_syncTimeScale)
                Caster.AnimationEngine.TimeScale = 1;

            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        public override void Run()
        {
            base.Run();

            if (_syncTimeScale)
                Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");

            if (_animation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(_animation, false))
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsCompleted = true;
                }
            }

            if (Caster.EnableAI)
            {
                if (!Caster.TargetFinder.HasEnemyInSight)
                {
                    IsCompleted = true;
                }
            }
            else
            {
                if (!Caster.IsCurrentState<ActorCastSkillState>())
                {
                    IsCompleted = true;
                }
            }
        }

        private void Attack(int index)
        {
            // The UnityEvent fires once per bullet here, not once per event as in the other ranged
            // tasks.
            _onSpawnBullet.Invoke();
            // Child order under _aimTrans sets the sequence: with 3 children, events one to three
            // spawn at children 0, 1 and 2.
            var bulletSpawnAtTransform = _aimTrans.GetChild(index);

            // Identity rotation is used, so the pattern transforms supply only the position.
            Bullet2D bullet2D =
                PoolFactory.Spawn<Bullet2D>(_bulletPrefab, bulletSpawnAtTransform.position, Quaternion.identity);

            bullet2D.EnemyLayer = Caster.EnemyLayerMask;
            bullet2D.Owner = Caster;
            // The Target is the same child transform the bullet spawns on.
            bullet2D.Target = bulletSpawnAtTransform;
            bullet2D.SourceSkillId = Skill != null ? Skill.Id : -999;

            if (_damageDealer != null && bullet2D.DamageDealer != null)
            {
                bullet2D.DamageDealer.CopyData(_damageDealer);
            }

            bullet2D.StartBullet();
        }

        private void OnAttack(TrackEntry trackEntry, Event e)
        {
            if ((_eventData != e.data) || !Caster.AnimationEngine.IsPlaying(_animation))
            {
                return;
            }

            // The broadcast happens for every matching event, including events past the last
            // child.
            Messenger.Broadcast("tryattack", Caster, Skill != null ? Skill.Id : -999);

            _currentIndex++;

            // Events beyond the child count spawn nothing: with 3 children, a fourth event raises
            // the index to 3 and returns.
            if (_currentIndex >= _aimTrans.childCount)
            {
                return;
            }

            Attack(_currentIndex);
        }
    }
}
