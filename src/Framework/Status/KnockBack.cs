/*
 * Pushes the parent actor back, opposite its facing direction, by _distance units, moving it
 * linearly over the status's Duration. It acts only at start and restores nothing at End.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Status
{
    public class KnockBack : BaseStatus
    {
        [SerializeField, Range(0f, 10f)]
        private float _distance;

        private Actor _actor;

        public override void StartStatus()
        {
            base.StartStatus();

            _actor = GetComponentInParent<Actor>();

            if (_actor != null)
            {
                var target = _actor.CachedTransform.position - (_actor.MovementEngine.FacingDirection * _distance);
                _actor.MovementEngine.ForceMoveTweening(target, Duration, null, true, false, LeanTweenType.linear);
            }
        }
    }
}
