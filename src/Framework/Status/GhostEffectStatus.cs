/*
 * Turns on the Spine SkeletonGhost trail found under the status's parent and tints it with _color.
 * StartStatus saves the ghost's existing color before changing it, and End turns the effect off
 * and restores that color.
 */
using Spine.Unity.Modules;
using UnityEngine;

namespace Framework.Status
{
    public class GhostEffectStatus : BaseStatus
    {
        [SerializeField]
        private Color _color;

        private SkeletonGhost _ghostEffect;
        private Color _defaultColor;

        public override void StartStatus()
        {
            base.StartStatus();

            _ghostEffect = CachedTransform.parent.GetComponentInChildren<SkeletonGhost>();

            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = true;
                _defaultColor = _ghostEffect.color;
                _ghostEffect.color = _color;
            }
        }

        protected override void End()
        {
            base.End();

            if (_ghostEffect != null)
            {
                _ghostEffect.enabled = false;
                _ghostEffect.color = _defaultColor;
            }
        }
    }
}
