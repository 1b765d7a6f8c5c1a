/*
 * Throws pooled projectiles when a named Spine event fires during the throw animation. Start looks
 * up the event data and subscribes OnAttack to the caster's animation events. Begin stops the
 * caster, and Run keeps the animation set and completes once it finishes. On a matching event,
 * each prefab spawns one bullet at the fire point. The bullet is given the caster's enemy layers
 * and a target: a random point in the caster's movement bound, or the current target enemy's
 * position.
 */
using Framework.Tasks;
using TelraNor.Bullet2D;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using Spine;
using UnityEngine;

namespace TelraNor.Bullet2D
{
    public class ThrowTask : SkillTask
    {
        [SerializeField]
        private GameObject[] _throwablePrefabs;

        [SerializeField]
        private string _animation;

        [SerializeField]
        private Transform _firePoint;

        [SerializeField]
        private bool _random = true;

        [SerializeField]
        private string _eventName;

        [SerializeField]
        private int _bulletNumberTargetHero;

        private EventData _eventData;

        private void Start()
        {
            _eventData = Caster.AnimationEngine.FindEvent(_eventName);
            Caster.AnimationEngine.AnimationState.Event += OnAttack;
        }

        public override void Begin()
        {
            base.Begin();
            Caster.MovementEngine.IsMoving = false;
        }

        public override void Run()
        {
            base.Run();
            if (Caster.AnimationEngine.EnsureSetAnimation(_animation, false))
            {
                if (Caster.AnimationEngine.IsCurrentAnimationComplete)
                {
                    IsCompleted = true;
                }
            }
        }

        private void OnAttack(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler sees every event on the caster's animation state, so it ignores other
            // events and any raised while the throw animation is not playing.
            if (this._eventData != e.Data || !Caster.AnimationEngine.IsPlaying(_animation))
            {
                return;
            }
            foreach (var thowablePrefab in _throwablePrefabs)
            {
                var bullet = PoolFactory.Spawn<Bullet2D>(thowablePrefab, _firePoint.position, _firePoint.rotation);
                bullet.EnemyLayer = Caster.EnemyLayerMask;
                if (_random)
                {
                    var target = TelraNor.Util.MathUtils.RandomPointInBound2D(Caster.MovementEngine.MovementBound);
                    bullet.TargetPosition = target;
                }
                else
                {
                    // With no current target, TargetPosition is not assigned here before the
                    // bullet starts.
                    if (Caster.TargetFinder.CurrentTargetEnemy != null)
                    {
                        bullet.TargetPosition = Caster.TargetFinder.CurrentTargetEnemy.CachedTransform.position;
                    }
                }
                bullet.StartBullet();
            }
        }
    }
}
