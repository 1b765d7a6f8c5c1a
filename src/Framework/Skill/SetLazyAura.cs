/*
 * Awake checks up to two colliders within radius 20 on _bossMask and keeps the StatusShield under
 * the first one tagged "Boss". SetActiveAura unlocks that shield when passed true and locks it
 * when passed false. If no boss was found, it does nothing.
 */
using UnityEngine;

namespace Framework.Skill {
  public class SetLazyAura : MonoBehaviour {
    [SerializeField] private LayerMask _bossMask;
    private Collider2D[] _bossCol;
    private StatusShield _statusShield;

    private void Awake() {
      _bossCol = new Collider2D[2];
      Physics2D.OverlapCircleNonAlloc(transform.position, 20, _bossCol, _bossMask);
      foreach(var col in _bossCol) {
        if(col != null && col.CompareTag("Boss")) {
          _statusShield = col.GetComponentInChildren<StatusShield>();
          break;
        }
      }
    }

    public void SetActiveAura(bool active) {
      if(_statusShield != null) {
        _statusShield.IsLocked = !active;
      }
    }
  }
}
