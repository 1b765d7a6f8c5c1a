/*
 * Fires bullets from a single fire point, timed either immediately or by a named Spine animation
 * event as in the other ranged tasks. When _aimTrans is set, each shot activates it and sends one
 * bullet toward every child transform. Otherwise it sends one bullet at the caster's current
 * target enemy, or with no target when there is none. Run ends the task only when the animation
 * completes, and for a player caster it turns the graphic toward the joystick every frame.
 */
using DarkTonic.MasterAudio;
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
    public class RangeTask : SkillTask
    {
        public GameObject BulletPrefab => _bulletPrefab;

        [SerializeField] private string _animation = null;
        [SerializeField] private Transform _firePoint = null;
        [SerializeField] private string _eventName = null;
        [SerializeField] private GameObject _bulletPrefab = null;
        [SerializeField] private DamageDealer _damageDealer = null;
        [SerializeField] private Transform _aimTrans = null;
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

            // Falls back to a DamageDealer on this object when none is assigned. Bullets receive
            // damage settings only when a dealer exists both here and on the bullet.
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
            // Subscribes only when an event name is set; otherwise Begin takes the immediate path.
            if (_eventName.IsNotEmpty())
            {
                _eventData = Caster.AnimationEngine.FindEvent(_eventName);
                Caster.AnimationEngine.AnimationState.Event += OnAttack;
            }
        }

        public override void Begin()
        {
            base.Begin();

            // An AI caster faces its current target at the start of the cast, while a player
            // caster is turned in Run instead.
            if (Caster.EnableAI && Caster.TargetFinder.CurrentTargetEnemy != null)
            {
                Caster.MovementEngine.LookAt(Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position);
            }

            // With the animation or event name missing, one shot fires now and the task ends in
            // the same call.
            if (!_animation.IsNotEmpty() || !_eventName.IsNotEmpty())
            {
                Attack();
                IsCompleted = true;
            }
        }

        public override void End()
        {
            base.End();

            // Resets the animation speed that Run may have tied to scale_atk, then returns to
            // idle.
            if (_syncTimeScale)
                Caster.AnimationEngine.TimeScale = 1;

            Caster.AnimationEngine.ChangeAnimation("idle", true);
        }

        public override void Run()
        {
            base.Run();

            if (_syncTimeScale)
                Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");

            // rotate to joystick direction
            if (!Caster.EnableAI && Caster.PlayerInput != null)
            {
                Caster.MovementEngine.SyncGraphicDirection(Caster.PlayerInput.JoystickDirection);
            }

            // Sets _animation without looping and raises IsCompleted once that animation reports
            // completion, which is the only completion path in Run.
            if (_animation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(_animation, false))
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsCompleted = true;
                }
            }
        }

        private void Attack()
        {
            if (_aimTrans != null)
            {
                // The aim object is activated before its children are read as targets.
                _aimTrans.gameObject.SetActive(true);
                for (int i = 0; i < _aimTrans.childCount; i++)
                {
                    Bullet2D bullet2D =
                        PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _firePoint.position, _firePoint.rotation);
                    bullet2D.EnemyLayer = Caster.EnemyLayerMask;
                    bullet2D.Owner = Caster;
                    // Each bullet gets both the child transform and a snapshot of that child's
                    // current position.
                    bullet2D.Target = _aimTrans.GetChild(i);
                    bullet2D.TargetPosition = _aimTrans.GetChild(i).position;
                    bullet2D.SourceSkillId = Skill != null ? Skill.Id : -999;

                    if (_damageDealer != null && bullet2D.DamageDealer != null)
                    {
                        bullet2D.DamageDealer.CopyData(_damageDealer);
                    }

                    bullet2D.StartBullet();
                }
            }
            else
            {
                // Sound plays only for the single-target shot; the aimed volley plays none.
                MasterAudio.FireCustomEvent(_soundKey, transform);

                Bullet2D bullet2D =
                    PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _firePoint.position, _firePoint.rotation);
                bullet2D.EnemyLayer = Caster.EnemyLayerMask;
                bullet2D.Owner = Caster;
                bullet2D.Target = Caster.TargetFinder.CurrentTargetEnemy != null
                    ? Caster.TargetFinder.CurrentTargetEnemy.CachedTransform
                    : null;
                bullet2D.SourceSkillId = Skill != null ? Skill.Id : -999;

                if (_damageDealer != null && bullet2D.DamageDealer != null)
                {
                    bullet2D.DamageDealer.CopyData(_damageDealer);
                }

                bullet2D.StartBullet();
            }
        }

        private void OnAttack(TrackEntry trackEntry, Event e)
        {
            // Because the animation state is shared, other events, and events raised while
            // _animation is not playing, are filtered out.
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
