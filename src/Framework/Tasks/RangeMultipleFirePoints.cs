/*
 * Fires one bullet from every configured fire point in a single volley, timed either immediately
 * or by a named Spine animation event. Start looks up the event and subscribes OnAttack to the
 * caster's animation state. Begin turns an AI caster toward its target and, when no animation or
 * event name is set, fires and completes at once. Otherwise Run plays the animation once while
 * each matching event fires a volley. The task completes when the animation ends, when an AI
 * caster loses sight of enemies, or when a player caster leaves the skill-cast state.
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
    public class RangeMultipleFirePoints : SkillTask
    {
        public GameObject BulletPrefab => _bulletPrefab;

        [SerializeField] private string _animation = null;
        [SerializeField] private Transform[] _firePoints = null;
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
                // The event data is resolved once and then compared by reference in OnAttack,
                // which picks this event out of every event the caster's animation state raises.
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

            // Without both an animation and an event there is nothing to wait for, so the volley
            // fires here and the task finishes in the same call.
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

            // Animation speed follows the caster's scale_atk attribute on every frame, and End
            // restores it to 1.
            if (_syncTimeScale)
                Caster.AnimationEngine.TimeScale = Caster.Attribute.GetAttributeValue("scale_atk");

            // EnsureSetAnimation is called each frame, and completion is checked only once it
            // returns true for _animation.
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
            MasterAudio.FireCustomEvent(_soundKey, transform);

            foreach (Transform firePoint in _firePoints)
            {
                Bullet2D bullet2D =
                    PoolFactory.Spawn<Bullet2D>(_bulletPrefab, firePoint.position, firePoint.rotation);
                bullet2D.EnemyLayer = Caster.EnemyLayerMask;
                bullet2D.Owner = Caster;
                bullet2D.Target = Caster.TargetFinder.CurrentTargetEnemy != null
                    ? Caster.TargetFinder.CurrentTargetEnemy.CachedTransform
                    : null;
                // -999 is written as the id when there is no Skill.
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
            // The animation state is shared with the caster's other tasks. Events from other
            // animations, and this event raised while a different animation plays, are ignored.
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
