/*
 * The totem's final state. The collider is turned off on entry, and a timer runs once the shaking
 * animation is playing. After _shakingDuration seconds, health is set to zero and, if a bomb
 * prefab is assigned, a pooled bomb bullet is fired from _bombPoint. JungleBossUltimate moves its
 * remaining totems into this state when it ends.
 */
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.Bullet2D;

namespace Framework.Character {
  public class PeachTotemPreDeathState : State<Actor> {
    [SerializeField] private float _shakingDuration;
    [SerializeField] private GameObject _bombPeachPrefab;
    [SerializeField] private Transform _bombPoint;
    private float _shakingTimer;
    [SerializeField] private string _shakingAnimation = "die";

    public override void Enter() {
      base.Enter();
      machine.ActorCollider.enabled = false;
      _shakingTimer = 0f;
    }

    public override void Execute() {
      base.Execute();
      if (machine.AnimationEngine.EnsureSetAnimation(_shakingAnimation, true)) {
        _shakingTimer += Time.deltaTime;
        if (_shakingTimer >= _shakingDuration) {
          _shakingTimer = 0f;
          machine.Health.CurrentHealth = 0f;
          if (_bombPeachPrefab != null) {
            var bullet = PoolFactory.Spawn<Bullet2D>(_bombPeachPrefab, _bombPoint.position, Quaternion.identity);
            bullet.EnemyLayer = machine.EnemyLayerMask;
            bullet.Owner = machine;
            bullet.StartBullet();
          }
        }
      }
    }
  }
}
