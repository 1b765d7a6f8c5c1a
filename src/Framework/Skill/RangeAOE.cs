/*
 * Spawns a batch of bullets at random points and gives each one the caster's targeting, ownership
 * and damage data. The points lie either anywhere inside the caster's movement bound or within a
 * circle around a center. Awake fixes the interval between spawns and can prepare a pool. Begin
 * picks the circle center and, when the duration is zero, fires the whole batch at once. Otherwise
 * Run spaces the shots over the duration and marks the task complete once all are out. _spawnCount
 * is shared by Begin, Run and Fire and counts the shots of the current cast.
 */
using TelraNor.Bullet2D;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.Util;
using Framework.Damage;
using Framework.Tasks;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Framework.Skill
{
    public class RangeAOE : SkillTask
    {
        [SerializeField] private GameObject _bulletPrefab = null;
        [SerializeField] private bool _global = false;
        [HideConditional("_global", false)] [SerializeField] private Transform _centerAOE = null;

        [HideConditional("_global", false)] [Range(0, 10)] [SerializeField]
        private float _radius;

        [SerializeField] private float _duration;

        [Range(1, 50)] [SerializeField] private int _spawnNumner = 1;
        [SerializeField] private Transform _firePoint = null;
        [SerializeField] private Vector2 _startOffset;
        [SerializeField] private DamageDealer _damageDealer = null;

        [SerializeField] private bool _distributeDamagePerBullet = false;

        [HideConditional("_poolingBullet", true)] [SerializeField]
        private int _preAllocation = 5;

        [SerializeField] private bool _poolingBullet = false;

        private float _timer;
        private float _spawnStep;
        private int _spawnCount;
        private Vector2 _center;

        protected override void Awake()
        {
            base.Awake();
            // Interval between shots: for example, a duration of 2 with 4 bullets gives one shot
            // every 0.5 seconds. A zero duration gives a zero step, but then Begin fires the whole
            // batch itself.
            _spawnStep = _duration / _spawnNumner;

            if (_poolingBullet)
            {
                // Pooled spawning needs a Bullet2DPooling component on the prefab, so one is added
                // if it is missing before the pool is warmed with _preAllocation instances.
                if (_bulletPrefab.GetComponent<Bullet2DPooling>() == null)
                {
                    _bulletPrefab.AddComponent<Bullet2DPooling>();
                }

                PoolFactory.WarmPool(_bulletPrefab, _preAllocation);
            }
        }

        public override void Begin()
        {
            base.Begin();
            _spawnCount = 0;

            // The center is captured once per cast, so moving _centerAOE afterwards does not shift
            // later shots of the same cast.
            if (_centerAOE != null)
            {
                _center = _centerAOE.position;
            }
            else
            {
                _center = transform.position;
            }

            if (_duration == 0)
            {
                for (int i = 0; i < _spawnNumner; i++)
                {
                    Fire();
                }

                IsCompleted = true;
            }
        }

        public override void Run()
        {
            base.Run();

            if (!IsCompleted)
            {
                // Run fires at most one shot per frame, because the timer restarts at zero after
                // each shot. The frame after the last shot sets IsCompleted.
                if (_spawnCount < _spawnNumner)
                {
                    _timer += Time.deltaTime;
                    if (_timer >= _spawnStep)
                    {
                        _timer = 0;
                        Fire();
                    }
                }
                else
                {
                    IsCompleted = true;
                }
            }
        }

        private void Fire()
        {
            _spawnCount++;

            if (_firePoint != null)
            {
            }
            else
            {
                Vector2 spawnPos = Vector2.zero;

                if (_global)
                {
                    spawnPos = Caster.MovementEngine.MovementBound.RandomPointInBound2D();
                }
                else
                {
                    // _startOffset is added once below, after clamping.
                    spawnPos = _center + Random.insideUnitCircle * _radius;
                }

                // The clamp runs before the offset, so a bullet starts _startOffset away from a
                // point inside the movement bound.
                spawnPos = ((Vector3)spawnPos).Bound2D(Caster.MovementEngine.MovementBound);
                spawnPos += _startOffset;

                Bullet2D bullet2D =
                    PoolFactory.Spawn<Bullet2D>(_bulletPrefab, spawnPos, Quaternion.identity);

                bullet2D.EnemyLayer = Caster.EnemyLayerMask;
                bullet2D.Owner = Caster;
                bullet2D.Target = Caster.TargetFinder.CurrentTargetEnemy != null
                    ? Caster.TargetFinder.CurrentTargetEnemy.CachedTransform
                    : null;
                bullet2D.SourceSkillId = Skill.Id;
                bullet2D.StartBullet();

                if (_damageDealer != null && bullet2D.DamageDealer != null)
                {
                    bullet2D.DamageDealer.CopyData(_damageDealer);

                    // Splits the copied damage evenly across the batch: for example, a source
                    // value of 100 with 5 bullets leaves 20 per bullet.
                    if (_distributeDamagePerBullet)
                        bullet2D.DamageDealer.DamageSource.Value = bullet2D.DamageDealer.DamageSource.Value / _spawnNumner;
                }
            }
        }
    }
}
