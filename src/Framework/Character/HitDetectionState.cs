/*
 * Listens for "hit" messages while enabled. When this object's instance id is the target, it
 * stores the attacker's facing direction in HitDirection and raises _onDetectingHit. SlidingState
 * reads HitDirection to choose its slide direction.
 */
using UnityEngine;
using UnityEngine.Events;
using TelraNor.EventSystem;
using TelraNor.StateMachine;

namespace Framework.Character {
  public class HitDetectionState : State<Actor> {
    [SerializeField] private UnityEvent _onDetectingHit;
    public Vector3 HitDirection { get; set; }

    private void OnEnable() {
      Messenger.AddListener<Actor, int, int>("hit", OnHit);
    }

    private void OnDisable() {
      Messenger.RemoveListener<Actor, int, int>("hit", OnHit);
    }

    private void OnHit(Actor attacker, int targetId, int skillId) {
      if (attacker == null || targetId != gameObject.GetInstanceID()) {
        return;
      }
      HitDirection = attacker.MovementEngine.FacingDirection;

      _onDetectingHit?.Invoke();
    }
  }
}
