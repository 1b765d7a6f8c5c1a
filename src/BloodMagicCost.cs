/*
 * Skill cost paid in health. Consume sets the price as a fraction of the health component's
 * maximum plus a flat amount. If current health is below that price it refuses; otherwise it
 * broadcasts two messages keyed by the health object's instance id and does not change health
 * itself.
 */
using Framework.Skill;
using UnityEngine;
using Framework.Character;
using TelraNor.EventSystem;


public class BloodMagicCost : BaseSkillCost
{
    [SerializeField]
    private IHealth _health;
    [SerializeField]
    [Range(0f, 1f)]
    private float _percentage;
    [SerializeField]
    private float _flatHealth;

    public float HealthPercentageCost {
        get { return _percentage; }
        set { _percentage = value; }
    }
    
    public float HealthFlatCost {
        get { return _flatHealth; }
        set { _flatHealth = value; }
    }

    public override bool Consume() {
        // Example: _percentage 0.2, MaxHealth 500 and _flatHealth 10 give 0.2 * 500 + 10 = 110.
        float cost = _percentage * _health.MaxHealth + _flatHealth;

        // A cost exactly equal to current health is accepted.
        if (_health.CurrentHealth < cost) {
            return false;
        }

        Messenger.Broadcast<int, float>("sachealth", _health.gameObject.GetInstanceID(), cost);
        Messenger.Broadcast<int, float>("hchange", _health.gameObject.GetInstanceID(), -cost);
        return true;
    }
}
