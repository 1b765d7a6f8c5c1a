/*
 * While the minion has a master, broadcasts "hchange" once per second with the master's instance
 * id and _percentageHealth of the master's maximum health. For example, 0.05 with a maximum of
 * 1000 sends 50. The timer does not advance while there is no master.
 */
using TelraNor.StateMachine;
using TelraNor.EventSystem;
using UnityEngine;

namespace Framework.Character {
  public class PeachTotemUltimateHealing : State<Actor> {
    [SerializeField, Range(0f, 1f)] private float _percentageHealth;
    private float _timer;
    private Minion _minion;

    protected override void Awake() {
      base.Awake();
      _minion = GetComponent<Minion>();
    }

    public override void Execute() {
      base.Execute();
      if (_minion.Master == null) {
        return;
      }
      _timer += Time.deltaTime;
      if (_timer >= 1f) {
        _timer = 0;
        Messenger.Broadcast("hchange", _minion.Master.gameObject.GetInstanceID(), _percentageHealth * _minion.Master.Health.MaxHealth);
      }
    }
  }
}
