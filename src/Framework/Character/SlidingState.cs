/*
 * Slides the actor in a straight line along the direction stored by HitDetectionState. Entering
 * starts a linear tween toward a point _distance away, and reaching that point raises
 * _onReachDestination. Touching an object on the enemy layer first marks the actor dead, deals
 * damage, raises _onHitTarget and cancels the tween.
 */
using TelraNor.Extensions;
using UnityEngine;
using UnityEngine.Events;
using System;
using Framework.Damage;
using TelraNor.StateMachine;
using TelraNor.Util;

namespace Framework.Character {
  public class SlidingState : State<Actor> {
    [SerializeField] private LayerMask _enemyLayerMask;
    [SerializeField] private UnityEvent _onHitTarget;
    [SerializeField] private UnityEvent _onReachDestination;
    [SerializeField] private DamageDealer _damageDealer;

    [SerializeField, Range(0f, 10f)] private float _slidingSpeed = 5f;
    [SerializeField, Range(0f, 20f)] private float _distance = 10f;

    private Vector3 _dest;
    private int _tweenId;

    public override void Enter() {
      base.Enter();
      // The machine needs a HitDetectionState. Starting from (0,0) with direction (1,0) and
      // distance 10, the destination is (10,0).
      _dest = machine.CachedTransform.position + machine.GetState<HitDetectionState>().HitDirection * _distance;
      _tweenId = machine.MovementEngine.ForceMoveTweening(_dest, _slidingSpeed, OnReachDestination, false, false, LeanTweenType.linear);
    }

    public override void Exit() {
      base.Exit();
      LeanTween.cancel(_tweenId);
    }

    public override void TriggerEnterEvent2D(Collider2D collider) {
      base.TriggerEnterEvent2D(collider);
      // Once Die is set below, every later contact returns here, so only the first enemy touched
      // takes damage.
      if (machine.Die || !_enemyLayerMask.Contains(collider.gameObject)) {
        return;
      }
      machine.Die = true;

      var otherActor = collider.GetComponent<Actor>();
      if (otherActor != null && _damageDealer != null) {
        _damageDealer.DealDamage(machine, otherActor, -999);
      }

      _onHitTarget?.Invoke();
      LeanTween.cancel(_tweenId);
    }

    private void OnReachDestination() {
      _onReachDestination?.Invoke();
    }
  }
}
