/*
 * Makes a transform bob while the task is active. Begin resets its local position and starts a
 * looping ping-pong LeanTween on local Y up to _bounceHeight. End cancels that tween by its stored
 * id and snaps the transform back to the local origin, so no offset is left behind.
 */
using Framework.Skill;
using TelraNor.TaskManagement;
using UnityEngine;

namespace Framework.Tasks
{
    public class BounceGroundTask : Task
    {
        [SerializeField]
        private Transform _transform;

        [SerializeField]
        private float _bounceHeight;

        [SerializeField]
        private float _bounceDuration;

        [SerializeField]
        private LeanTweenType _easeType = LeanTweenType.easeInBounce;

        private int _tweenId;

        public override void Begin()
        {
            base.Begin();
            _transform.localPosition = Vector2.zero;
            _tweenId = LeanTween.moveLocalY(_transform.gameObject, _bounceHeight, _bounceDuration).setLoopPingPong().setEase(_easeType).id;
        }

        public override void End()
        {
            base.End();
            LeanTween.cancel(_tweenId);
            _transform.localPosition = Vector2.zero;
        }
    }
}
