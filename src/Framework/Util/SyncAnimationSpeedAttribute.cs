/*
 * Keeps animation speed attributes in step with speed stats: listeners on speed and attack speed
 * compute scale values and write them back as base values into the same attribute group.
 */
using UnityEngine;
using Framework.Attributes;

namespace Framework.Util
{
    public class SyncAnimationSpeedAttribute : MonoBehaviour
    {
        [SerializeField]
        private float _movementSpeedScale = 1f;
        [SerializeField]
        private bool _syncAttackSpeed = true;
        [SerializeField]
        private bool _syncMovementSpeed = true;

        private AttributeGroup _attributeGroup;

        private void Awake()
        {
            _attributeGroup = GetComponent<AttributeGroup>();
            if (_syncMovementSpeed)
            {
                _attributeGroup.AddListener("speed", OnUpdateSpeed);
            }

            if (_syncAttackSpeed)
            {
                _attributeGroup.AddListener("attack speed", OnUpdateAttackSpeed);
            }
        }

        private void OnUpdateSpeed(float value)
        {
            // The add_speed value is read at the moment speed changes, so a later change to
            // add_speed alone leaves the scale as it was.
            float speed = CalculateMovementAnimSpeed(value, _attributeGroup.GetAttributeValue("add_speed"));
            _attributeGroup.SetBaseValue("scale_speed", speed);
        }

        private void OnUpdateAttackSpeed(float value)
        {
            float speed = CalculateAttackAnimSpeed(value);
            _attributeGroup.SetBaseValue("scale_atk", speed);
        }

        private float CalculateMovementAnimSpeed(float speed, float addSpeed)
        {
            // Up to 3.5 the scale is flat; above that it grows in proportion. Example: speed 7,
            // add 0 and scale 1 give 1.2 × 2 = 2.4.
            if (speed <= 3.5f)
            {
                return 1.2f + addSpeed * _movementSpeedScale;
            }
            return (1.2f + addSpeed * _movementSpeedScale) * (speed / 3.5f);
        }

        private float CalculateAttackAnimSpeed(float atkSpeed)
        {
            // Example: an attack speed of 50 gives 1.5.
            return 1f + atkSpeed / 100f;
        }
    }
}
