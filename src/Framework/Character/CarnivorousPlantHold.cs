/*
 * Holds a swallowed actor and later spits it out. On entry it loops the hold animation. After
 * _duration seconds it switches to the spit animation. When the skeleton fires its "attack" event
 * during that animation, the held actor is placed at _spitOutStart and made visible again. It is
 * then tweened to _spitOutEnd over 0.1 s, reactivated and released, and the plant returns to
 * CarnivorousPlantIdle. HoldActor is supplied by CarnivorousPlantAttack before it changes state.
 */
using TelraNor.StateMachine;
using UnityEngine;
using Spine;
using Spine.Unity;

namespace Framework.Character
{
    public class CarnivorousPlantHold : State<Actor>
    {
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _holdAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _spitAnimation;
        [SerializeField, SpineAnimation(dataField = "_frontLeaf")] private string _awakeIdleAnimation;

        [SerializeField] private SkeletonAnimation _frontLeaf;
        [SerializeField] private SkeletonAnimation _backLeaf;
        [SerializeField] private Transform _spitOutStart;
        [SerializeField] private Transform _spitOutEnd;
        [SerializeField, Range(0, 10)] private float _duration = 5;

        public Actor HoldActor { get; set; }
        
        /// <summary>
        /// Null when the skeleton has no "attack" event; in that case OnSpitOut is never
        /// subscribed.
        /// </summary>
        private EventData _spitEventData;
        private float _timer = 0;
        private bool _release;
        
        private void OnDisable()
        {
            if (_spitEventData != null)
            {
                // Unsubscribes only under the same condition Initialize used to subscribe.
                machine.AnimationEngine.AnimationState.Event -= OnSpitOut;
            }
        }

        public override void Initialize()
        {
            base.Initialize();
            
            _spitEventData = machine.AnimationEngine.FindEvent("attack");
            
            if (_spitEventData != null)
            {
                machine.AnimationEngine.AnimationState.Event += OnSpitOut;
            }
        }

        public override void Enter()
        {
            base.Enter();

            _timer = 0;
            _release = false;
            // Resets any flip left by the attack state.
            machine.GraphicTransform.localScale = Vector3.one;
            machine.AnimationEngine.ChangeAnimation(_holdAnimation, true);
        }

        public override void Exit()
        {
            base.Exit();
        }

        public override void Execute()
        {
            base.Execute();

            if (!_release)
            {
                // Time accumulates per frame, so a _duration of 5 at 60 fps releases after about
                // 300 frames.
                _timer += Time.deltaTime;
                if (_timer >= _duration)
                {
                    _timer = 0;
                    // Once released, later frames only keep the spit animation set.
                    _release = true;
                }
            }
            else
            {
                if (machine.AnimationEngine.EnsureSetAnimation(_spitAnimation, false))
                {
                }
            }
        }

        private void OnSpitOut(TrackEntry trackEntry, Spine.Event e)
        {
            // The handler sees every event on the plant's animation state, so it acts only on the
            // "attack" event while the spit animation plays.
            if (_spitEventData != e.data || !machine.AnimationEngine.IsPlaying(_spitAnimation)) { return; }
            
            if (HoldActor != null)
            {
                HoldActor.CachedTransform.position = _spitOutStart.position;
                HoldActor.CachedTransform.rotation = _spitOutStart.rotation;
                
                HoldActor.SetActiveGraphic(true);
                // The held actor's animation Lock is cleared before its idle animation is set.
                HoldActor.AnimationEngine.Lock = false;
                HoldActor.AnimationEngine.ChangeAnimation("idle", true);
                LeanTween.move(HoldActor.gameObject, _spitOutEnd.position, 0.1f).setOnComplete(
                    () =>
                    {
                        // HoldActor is read again when the tween completes, then cleared so
                        // another spit event finds no actor.
                        if (HoldActor != null)
                        {
                            HoldActor.SetActive(true);
                            HoldActor = null;
                        }
                        
                        // The plant returns to idle whether or not an actor was still held at that
                        // point.
                        machine.ChangeState<CarnivorousPlantIdle>();
                    });
            }
        }
    }
}
