/*
 * A totem attack state that fires a volley as soon as it is entered, then again every _firePeriod
 * seconds, alternating between the totem's right and left side. Each volley moves the _aimTrans
 * marker to a random point inside _targetBound around the totem and aims _firePoint at it. It then
 * spawns one pooled bullet per child of the marker, with that child as the bullet's target. The
 * marker stays visible for one second after each volley.
 */
using TelraNor.Bullet2D;
using UnityEngine;
using TelraNor.StateMachine;
using TelraNor.Util;
using Framework.Damage;

namespace Framework.Character {
  public class PeachTotemAttackState : State<Actor> {
    [SerializeField] private GameObject _bullet;
    [SerializeField] private Transform _firePoint;
    [SerializeField] private Transform _aimTrans;
    [SerializeField] private Bound2D _targetBound;
    [SerializeField, Range(0, 10)] private float _firePeriod = 5f;
    [SerializeField] private DamageDealer _damageDealer;
    [SerializeField] private string _animation = "idle";

    private float _fireSide;
    private float _fireTimer;
    private int _tweenId;

    private void OnDisable() {
      LeanTween.cancel(_tweenId);
    }

    public override void Enter() {
      base.Enter();
      machine.AnimationEngine.ChangeAnimation("idle", true);

      _damageDealer.Owner = machine;
      _fireTimer = 0;

      _aimTrans.gameObject.SetActive(false);
      // The starting side is random, and Execute flips its sign after every period.
      _fireSide = MathUtils.RandomSign();
      Fire();
      machine.AnimationEngine.ChangeAnimation(_animation, true);
    }

    public override void Execute() {
      base.Execute();

      _fireTimer += Time.deltaTime;
      if(_fireTimer >= _firePeriod) {
        _fireTimer = 0f;
        _fireSide *= -1;
        Fire();
      }
    }

    private void Fire() {
      var center = machine.CachedTransform.position;
      center.y += Random.Range(_targetBound.YLow, _targetBound.YHigh);

      // With XLow -3, XHigh 3 and the totem at x 5, a positive side picks x between 5 and 8 and a
      // negative side between 2 and 5. Both sides offset y by YLow to YHigh.
      if(_fireSide > 0) {
        center.x = Random.Range(center.x, center.x + _targetBound.XHigh);
      } else {
        center.x = Random.Range(center.x + _targetBound.XLow, center.x);
      }
      _aimTrans.position = center;
      _firePoint.right = (_aimTrans.position - _firePoint.position).normalized;

      if(_aimTrans != null) {
        _aimTrans.gameObject.SetActive(true);
        for(var i = 0; i < _aimTrans.childCount; i++) {
          var bullet = PoolFactory.Spawn<Bullet2D>(_bullet, _firePoint.position, Quaternion.identity);
          bullet.EnemyLayer = machine.EnemyLayerMask;
          bullet.Owner = machine;
          bullet.Target = _aimTrans.GetChild(i);
          bullet.TargetPosition = _aimTrans.GetChild(i).position;
          if(_damageDealer != null) {
            // Each bullet copies the configured damage data, whose Owner was set to this actor on
            // Enter.
            bullet.DamageDealer.CopyData(_damageDealer);
          }
          bullet.StartBullet();
        }

        // The tween id is kept so OnDisable can cancel the pending hide.
        _tweenId = LeanTween.delayedCall(1, () => {
          _aimTrans.gameObject.SetActive(false);
        }).id;
      }
    }
  }
}
