/*
 * Casts a burst that puts a debuff status on enemies near the caster and heals the caster and
 * every ally in sight by a fraction of each one's own max health. With no casting animation, the
 * effect runs at once in OnCasting. Otherwise, the Spine event named by _eventName triggers it
 * while the casting animation plays, and OnExecuting ends the skill once that animation completes.
 * Movement stays blocked from casting until OnExit, which also returns the caster to its default
 * state.
 */
using UnityEngine;
using TelraNor;
using TelraNor.Extensions;
using TelraNor.EventSystem;
using Spine;
using Framework.Character;

namespace Framework.Skill
{
    public class HolyBurst : BaseSkill
    {
        [SerializeField]
        GameObject _effect;
        [SerializeField]
        Vector3 _effectOffset;

        [SerializeField, Range(0, 1)]
        float _casterBuffHpPercentage;
        [SerializeField, Range(0, 1)]
        float _allyBuffHpPercentage;

        [SerializeField, Range(0.1f, 5)]
        float _debuffEnemyRadius = 0.5f;
        [SerializeField]
        GameObject _debuffStatus;

        [SerializeField]
        string _eventName;

        /// <summary>
        /// Looked up once in Start. It stays null if no event name is set or the animation has no
        /// such event, and in that case OnCast is never subscribed.
        /// </summary>
        EventData _castEventData;

        public GameObject DebuffStatus
        {
            get
            {
                return _debuffStatus;
            }
        }

        protected override void Start()
        {
            base.Start();

            if (_eventName.IsNotEmpty())
            {
                _castEventData = Caster.AnimationEngine.FindEvent(_eventName);
                if (_castEventData != null)
                {
                    Caster.AnimationEngine.AnimationState.Event += OnCast;
                }
            }
        }

        protected override void OnCasting()
        {
            base.OnCasting();

            // Stays blocked until OnExit clears it.
            Caster.MovementEngine.IsMoving = false;
            Caster.MovementEngine.BlockMovement = true;

            // Without a casting animation no Spine event can fire, so the effects are applied here
            // and execution ends at once.
            if (!CastingAnimation.IsNotEmpty())
            {
                DebuffEnemies();
                BuffTeam();            
                IsExecuting = false;
            }
        }

        protected override void OnExit()
        {
            base.OnExit();

            Caster.MovementEngine.BlockMovement = false;
            Caster.BackToDefaultState();
        }

        protected override void OnExecuting()
        {
            base.OnExecuting();

            // With a casting animation, the skill ends only once that animation reports complete;
            // the effects themselves come from OnCast.
            if(CastingAnimation.IsNotEmpty() && Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation) && Caster.AnimationEngine.IsCurrentAnimationComplete)
            {
                IsExecuting = false;
            }
        }

        void OnCast(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler receives every Spine event on the caster, so it acts only on the
            // looked-up event and only while the casting animation is playing.
            if (!(_castEventData == e.data && Caster.AnimationEngine.IsPlaying(CastingAnimation)))
            {
                return;
            }
            DebuffEnemies();
            BuffTeam();
        }

        private void DebuffEnemies()
        {
            foreach (var actor in Caster.TargetFinder.InSightEnemy)
            {
                if (actor != null && actor.StatusEngine != null)
                {
                    var sqrDistance = (actor.CachedTransform.position - Caster.CachedTransform.position).sqrMagnitude;

                    // Squared comparison: a radius of 0.5 admits enemies whose squared distance is
                    // at most 0.25, meaning at most 0.5 units away.
                    if (sqrDistance <= _debuffEnemyRadius * _debuffEnemyRadius)
                    {
                        // Add debuff status
                        actor.StatusEngine.AddStatus(gameObject, gameObject.GetInstanceID(), _debuffStatus);
                    }
                }
            }
        }

        void BuffTeam()
        {
            if (_effect != null)
            {
                // One effect spawns at the caster, and one more at each non-null ally that
                // receives a heal.
                PoolFactory.Spawn(_effect, Caster.CachedTransform.position + _effectOffset, Quaternion.identity);
            }
            
            
            // Send buff request to team
            Messenger.Broadcast<int, float>("hchange", Caster.gameObject.GetInstanceID(), Caster.Health.MaxHealth * _casterBuffHpPercentage);

            foreach (var actor in Caster.TargetFinder.InSightAllies)
            {
                if (actor != null)
                {
                    if (_effect != null)
                    {
                        PoolFactory.Spawn(_effect, actor.CachedTransform.position + _effectOffset, Quaternion.identity);
                    }
                    // Each ally's heal uses that ally's own max health. A percentage of 0.1 on
                    // 2000 max health sends 200.
                    Messenger.Broadcast<int, float>("hchange", actor.gameObject.GetInstanceID(), actor.Health.MaxHealth * _allyBuffHpPercentage);
                }
            }
        }
    }
}
