/*
 * A one-shot attack step that completes in Begin. It spawns an effect and counts the hit on the
 * current enemy through an AttackCounter. When the count reaches _limit, a big snowman spawns on
 * the enemy, captures it and joins GameManager.AllEnemies, and the counter restarts.
 */
using UnityEngine;
using Framework.Character;

namespace Framework.Tasks
{
    public class SnowManAttack : SkillTask
    {
        [SerializeField]
        private GameObject _effect;

        [SerializeField]
        [Range(0, 10)]
        private int _limit;

        [SerializeField]
        private GameObject _bigSnowManPrefab;

        public override void Begin()
        {
            base.Begin();

            Actor target = Caster.TargetFinder.CurrentTargetEnemy;
            if (target != null)
            {
                // Spawn Effect
                if (_effect != null)
                {
                    PoolFactory.Spawn(_effect, Caster.CachedTransform.position, Quaternion.identity);
                }

                // Counter Attack
                var counter = target.GetComponent<AttackCounter>();
                if (counter != null)
                {
                    counter.IncreaseCount();
                    if (counter.Count >= _limit)
                    {
                        CreateBigSnowMan(target);

                        counter.Reset();
                    }
                }
                else
                {
                    // A target's first hit only attaches the counter at 1 and skips the limit
                    // check. With _limit 3, hits one, two and three reach 1, 2 and 3, and the
                    // third spawns the snowman.
                    counter = target.gameObject.AddComponent<AttackCounter>();
                    counter.IncreaseCount();
                }
            }

            IsCompleted = true;
        }

        private void CreateBigSnowMan(Actor target)
        {
            var snowball = PoolFactory.Spawn<CaptureTarget>(_bigSnowManPrefab, target.CachedTransform.position, Quaternion.identity);
            if (snowball != null)
            {
                snowball.Capture(target);
                GameManager.AllEnemies.Add(snowball.gameObject);
            }
        }
    }
}
