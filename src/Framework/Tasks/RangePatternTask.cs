/*
 * Drives a spiral shot pattern for as long as the task runs and tags each bullet it emits with the
 * caster's enemy layer, owner and skill id before starting it. The spawn callback is hooked while
 * the component is enabled, Begin starts the shot routine and End stops it.
 */
using TelraNor.Bullet2D;
using UnityEngine;

namespace Framework.Tasks
{
    public class RangePatternTask : SkillTask
    {
        [SerializeField] private UbhShotCtrl _shotController = null;

        [SerializeField] private UbhSpiralShot _ubhShot = null;

        private void OnEnable()
        {
            _ubhShot.OnSpawnBullet += OnSpawnBullet;
        }

        private void OnDisable()
        {
            _ubhShot.OnSpawnBullet -= OnSpawnBullet;
        }

        public override void Begin()
        {
            base.Begin();
            _shotController.StartShotRoutine();
        }

        public override void End()
        {
            base.End();
            _shotController.StopShotRoutine();
        }

        private void OnSpawnBullet(GameObject bulletGO)
        {
            Bullet2D bullet2D = bulletGO.GetComponent<Bullet2D>();
            bullet2D.EnemyLayer = Caster.EnemyLayerMask;
            bullet2D.Owner = Caster;
            bullet2D.SourceSkillId = Skill.Id;
            bullet2D.StartBullet();
        }
    }
}
