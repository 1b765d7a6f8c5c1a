/*
 * Reads the allies the caster's target finder currently has in sight. For each one it takes a
 * bullet from the pool at the spawn point, points it at that ally's transform and starts it,
 * completing in the same call.
 */
using Framework.Character;
using Framework.Skill;
using TelraNor.Bullet2D;
using TelraNor.EventSystem;
using TelraNor.Extensions;
using TelraNor.Inspector;
using TelraNor.Util;
using Spine;
using UnityEngine;
using UnityEngine.Events;

namespace Framework.Tasks
{
    /// <summary>
    /// Spawn a bullet to each ally in sight
    /// </summary>
    public class SpawnEffectToAllies : SkillTask
    {
        [SerializeField]
        private GameObject _bulletPrefab;

        [SerializeField]
        private Transform _spawnPoint;

        public override void Begin()
        {
            base.Begin();

            var allies = Caster.TargetFinder.InSightAllies;
            foreach (var target in allies)
            {
                // Null entries are skipped, so no bullet is spawned for them.
                if (target == null) { continue; }
                var bullet = PoolFactory.Spawn<Bullet2D>(_bulletPrefab, _spawnPoint.position, Quaternion.identity);
                bullet.Target = target.CachedTransform;
                bullet.StartBullet();
            }

            IsCompleted = true;
        }
    }
}
