/*
 * Fires a single bullet from a fixed fire point toward a random ground position, either anywhere
 * in the caster's movement bound or within _radius of the caster. Start subscribes to a named
 * Spine event, and Begin fires at once when no animation or event is configured. Run plays the
 * animation and ends the task on completion, on lost sight for an AI caster, or when a player
 * caster leaves the cast state. OnAttack fires a shot on each matching event.
 */
using DarkTonic.MasterAudio;
using TelraNor.Bullet2D;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.Util;
using Framework.Character;
using Framework.Damage;
using TelraNor.EventSystem;
using Spine;
using UnityEngine;
using UnityEngine.Events;
using Event = Spine.Event;

namespace Framework.Tasks
{
    public class RangeRandomPosition : SkillTask
    {
        public GameObject BulletPrefab => _bulletPrefab;

        [SerializeField] private string _animation = null;
        [SerializeField] private Transform _firePoint = null;
        [SerializeField] private string _eventName = null;
        [SerializeField] private GameObject _bulletPrefab = null;
        [SerializeField] private DamageDealer _damageDealer = null;
        [SerializeField] private bool _global = true;
        [HideConditional("_global", false)] [SerializeField] private float _radius;
        [SerializeField] private bool _syncTimeScale = false;

        [HideConditional("_poolingBullet", true)] [SerializeField]
        private int _preAllocation = 5;

        [SerializeField] private bool _poolingBullet = false;
        [SerializeField] private string _soundKey = null;
        [SerializeField] private UnityEvent _onSpawnBullet;

        private EventData _eventData;

        protected override void Awake()
        {
            base.Awake();
            // A DamageDealer on the same object is the fallback when none is assigned.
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

            // With either name missing, the shot cannot be tied to an animation event, so it fires
            // now and the task is marked complete.
            if (!_animation.IsNotEmpty() || !_eventName.IsNotEmpty())
            {
                Attack();
                IsCompleted = true;
            }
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

        private void Attack()
        {
            // Bullets get a TargetPosition rather than a Target transform, so they aim at a fixed
            // point that does not follow any enemy.
            Vector3 targetPosition;

            if (_global)
            {
                targetPosition = Caster.MovementEngine.MovementBound.RandomPointInBound2D();
            }
            else
            {
                // insideUnitSphere gives an offset no longer than _radius, and dropping z keeps
                // the point on the 2D plane before it is clamped into the movement bound. The
                // global branch samples inside the bound directly, so it is not clamped again.
                var circlePos = Caster.CachedTransform.position + Random.insideUnitSphere * _radius;
                circlePos.z = 0;
                targetPosition = circlePos.Bound2D(Caster.MovementEngine.MovementBound);
            }

            // Plays one sound per shot, keyed by _soundKey and placed at this task's transform.
            MasterAudio.FireCustomEvent(_soundKey, transform);

            Bullet2D bullet2D =
                PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _firePoint.position, _firePoint.rotation);

            bullet2D.EnemyLayer = Caster.EnemyLayerMask;
            bullet2D.Owner = Caster;
            bullet2D.TargetPosition = targetPosition;

            // When there is no Skill, SourceSkillId is not written here.
            if (Skill != null)
            {
                bullet2D.SourceSkillId = Skill.Id;
            }

            // Damage settings are copied from the task's dealer onto the bullet's own dealer
            // before StartBullet.
            if (_damageDealer != null && bullet2D.DamageDealer != null)
            {
                bullet2D.DamageDealer.CopyData(_damageDealer);
            }

            bullet2D.StartBullet();
        }

        private void OnAttack(TrackEntry trackEntry, Event e)
        {
            // Only this event, and only while _animation is playing, triggers the broadcast, the
            // UnityEvent and the shot.
            if ((_eventData != e.data) || !Caster.AnimationEngine.IsPlaying(_animation))
            {
                return;
            }

            Messenger.Broadcast("tryattack", Caster, Skill != null ? Skill.Id : -999);

            _onSpawnBullet.Invoke();
            Attack();
        }
    }
}
