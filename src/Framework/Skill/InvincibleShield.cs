/*
 * A trigger area that makes each overlapping collider on _layerMask that has a Health component
 * invincible. It clears that flag when the collider leaves or when the shield is disabled. Tracked
 * health components are keyed by collider instance id, so a repeated enter is ignored.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraNor.Extensions;
using Framework.Character;

namespace Framework.Skill {
  public class InvincibleShield : MonoBehaviour {
    [SerializeField] private LayerMask _layerMask;
    private Dictionary<int, Health> _healthDict;

    private void Awake() {
      _healthDict = new Dictionary<int, Health>();
    }

    private void OnDisable() {
      foreach(var health in _healthDict.Values) {
        health.Invincible = false;
      }
      _healthDict.Clear();
    }

    private void Update() {
      // Reapplied every frame so a target stays invincible inside the shield even if other code
      // clears the flag.
      foreach(var health in _healthDict.Values) {
        health.Invincible = true;
      }
    }

    private void OnTriggerEnter2D(Collider2D collider) {
      if(!_layerMask.Contains(collider.gameObject) || _healthDict.ContainsKey(collider.GetInstanceID())) {
        return;
      }
      var health = collider.GetComponent<Health>();
      if(health != null) {
        health.Invincible = true;
        _healthDict.Add(collider.GetInstanceID(), health);
      }
    }

    private void OnTriggerExit2D(Collider2D collider) {
      if(!_healthDict.ContainsKey(collider.GetInstanceID())) {
        return;
      }
      var health = collider.GetComponent<Health>();
      if(health != null) {
        health.Invincible = false;
        _healthDict.Remove(collider.GetInstanceID());
      }
    }
  }
}
