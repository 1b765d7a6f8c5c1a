/*
 * Ranged skill that fires a Bullet2D from _firePoint at the caster's current enemy. When both an
 * animation and an event name are set, bullets spawn when that Spine event fires during the skill
 * animation. The skill keeps executing until the animation completes or an AI caster loses sight
 * of enemies. Otherwise a bullet fires immediately on cast and execution ends. Options cover
 * pooled bullets, a pre-warmed pool, and syncing the animation time scale to the "scale_atk"
 * attribute, reset to 1 on exit.
 */
using DarkTonic.MasterAudio;
using Framework.Character;
using Framework.Damage;
using TelraNor.Bullet2D;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using Spine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Skill
{
    public class RangeCombo : BaseSkill
    {
        [SerializeField] private float _waitRespondingDuration = 5;
        [SerializeField] private string _animation;
        [SerializeField] private Transform _firePoint;
        [SerializeField] private string _eventName;
        [SerializeField] private GameObject _bulletPrefab;
        [SerializeField] private DamageDealer _damageDealer;
        [SerializeField] private bool _syncTimeScale;
        [SerializeField] private bool _poolingBullet;
        [SerializeField, HideConditional("_poolingBullet", true)] private int _preAllocation = 5;
        [SerializeField] private string _soundKey;
        [SerializeField] private UnityEvent _onSpawnBullet;

        private EventData _eventData;
        private Actor _target;
        
        public GameObject BulletPrefab => _bulletPrefab;
        
        protected override void OnEnable()
        {
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
        }

        protected override void Awake()
        {
            base.Awake();

            if (_damageDealer == null)
            {
                // Falls back to a DamageDealer on the same GameObject when none is assigned.
                _damageDealer = GetComponent<DamageDealer>();
            }

            if (_poolingBullet)
            {
                if (_bulletPrefab.GetComponent<Bullet2DPooling>() == null)
                {
                    // The component is added to the prefab object itself, so spawned instances
                    // carry it.
                    _bulletPrefab.AddComponent<Bullet2DPooling>();
                }

                // Pre-spawns _preAllocation bullets into the pool.
                PoolFactory.WarmPool(_bulletPrefab, _preAllocation);
            }
        }

        protected override void Start()
        {
            base.Start();

            // The handler is subscribed only when an event name is set; _eventData is whatever
            // FindEvent returns for it.
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.AnimationState.Event += OnAttack;
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // Without an animation or an event name, nothing would trigger OnAttack, so the bullet
            // fires at once and execution ends.
            if (!_animation.IsNotEmpty() || !_eventName.IsNotEmpty())
            {
                Attack();
                IsExecuting = false;
            }

            _target = Caster.TargetFinder.CurrentTargetEnemy;

            // AI casters turn toward the target before firing.
            if (Caster.EnableAI && _target != null)
            {
                Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            if (_syncTimeScale)
            {
                Caster.AnimationEngine.TimeScale = 1;
            }
            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            if (_syncTimeScale)
            {
                // Animation speed follows the caster's attack-speed attribute while executing.
                Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");
            }

            // The non-looping skill animation completing ends execution.
            if (_animation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(_animation, false) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }

            // An AI caster with no enemy in sight stops the skill early.
            if (Caster.EnableAI && !Caster.TargetFinder.HasEnemyInSight)
            {
                IsExecuting = false;
            }
        }

        private void Attack()
        {
            MasterAudio.FireCustomEvent(_soundKey, transform, true);
            
            var bullet = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _firePoint.position, _firePoint.rotation);
            // The bullet is configured before StartBullet so it starts with its layer, owner and
            // target set.
            bullet.EnemyLayer = Caster.EnemyLayerMask;
            bullet.Owner = Caster;
            // Target is null when there is no current enemy.
            bullet.Target = Caster.TargetFinder.CurrentTargetEnemy != null ? Caster.TargetFinder.CurrentTargetEnemy.CachedTransform : null;

            if (_damageDealer != null && bullet.DamageDealer != null)
            {
                // Damage settings are copied only when both sides have a DamageDealer.
                bullet.DamageDealer.CopyData(_damageDealer);
            }
            
            bullet.StartBullet();
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler sees every event on the caster's animation state, so only the configured
            // event during this skill's animation fires.
            if (_eventData != e.data || !Caster.AnimationEngine.IsPlaying(_animation)) { return; }
            
            // Reports the attack attempt with the caster and skill Id before the bullet spawns.
            Messenger.Broadcast("tryattack", Caster, Id);

            _onSpawnBullet.Invoke();
            
            Attack();
        }
    }
}
