/*
 * Status that raises a modifier value as the host actor's health falls. Each Execute counts how
 * many whole health steps are missing and writes that count times _percentAttackAdd into
 * Mod.Value.
 */
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using UnityEngine;

public class TankerRage : BaseStatus
{
    public ModifierData Mod { get { return _mod; } }
    public float PercentAttackAdd { get { return _percentAttackAdd; } set { _percentAttackAdd = value; } }

    
    [SerializeField]
    private ModifierData _mod;

    [SerializeField]
    [Range(0, 1)]
    private float _percentAttackAdd;

    [SerializeField]
    [Range(0, 1)]
    private float _healthPercentStep;

    private Actor _actor;
    private float _percentAtk;

    public override void StartStatus()
    {
        base.StartStatus();
        _actor = GetComponentInParent<Actor>();
    }

    protected override void End()
    {
        base.End();
        // With the actor cleared, later Execute calls no longer update Mod.
        _actor = null;
    }

    public override void Execute()
    {
        base.Execute();
        if (_actor != null)
        {
            // Truncates to whole steps: at 45% health with step 0.2, (1 - 0.45) / 0.2 = 2.75 gives
            // 2, and with an add of 0.1 the value becomes 0.2.
            int atkPercent = (int)((1 - _actor.Health.CurrentHealthPercentage) / _healthPercentStep);
            _percentAtk = atkPercent * _percentAttackAdd;
            Mod.Value = _percentAtk;
        }
    }
}
