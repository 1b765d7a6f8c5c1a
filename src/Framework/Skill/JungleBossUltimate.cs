/*
 * A boss ultimate. Casting destroys existing totems, makes the caster invincible, and blocks its
 * movement, skills and statuses. It then moves the caster to the centre of its movement bound and
 * spawns one totem per child of _totemPattern as the caster's minions. The skill ends after
 * _duration seconds, when health is full during the healing idle, or once every spawned totem has
 * reported "hzero". Exit lifts each lock, restores the default state and sends the totems to
 * PeachTotemPreDeathState.
 */
using TelraNor.EventSystem;
using TelraNor.StateMachine;
using UnityEngine;
using System;
using System.Collections.Generic;
using Framework.Character;

namespace Framework.Skill {
  public class JungleBossUltimate : BaseSkill {
    [SerializeField] private GameObject _totemPrefab;
    [SerializeField, Range(1f, 30f)] private float _duration = 15f;
    [SerializeField] private Transform _totemPattern;
    [SerializeField] private string _healingIdleAnimation;
    private bool _isHealingIdle;
    [SerializeField] private SummonTotem _summonTotem;

    private float _timer;
    private HashSet<int> _totemIds;
    private List<Actor> _listTotem;

    protected override void OnEnable() {
      base.OnEnable();
      Messenger.AddListener<int>("hzero", OnHealthZero);
    }

    protected override void OnDisable() {
      base.OnDisable();
      Messenger.RemoveListener<int>("hzero", OnHealthZero);
    }

    protected override void Awake() {
      base.Awake();
      _totemIds = new HashSet<int>();
      _listTotem = new List<Actor>();
    }

    protected override void OnCasting() {
      base.OnCasting();

      _summonTotem.DestroyAllTotems();
      Caster.Health.Invincible = true;
      Caster.StatusEngine.IsLocked = true;
      Caster.StatusEngine.ClearAllStatus();
      Caster.SkillEngine.IsLocked = true;
      Caster.MovementEngine.BlockMovement = true;
      _timer = 0f;
      _isHealingIdle = false;

      var centerPosition = (Vector3)Caster.MovementEngine.MovementBound.Center;
      Caster.ChangeState<EmptyState>();
      Caster.MovementEngine.Teleport(centerPosition);

      // Each child's local position is an offset from the centre, so the pattern object's layout
      // decides where the totems appear.
      for (var i = 0; i < _totemPattern.childCount; i++) {
        var pos = _totemPattern.GetChild(i).localPosition;
        var totem = PoolFactory.Spawn(_totemPrefab, centerPosition + pos, Quaternion.identity);
        // These ids belong to the spawned objects, and OnHealthZero matches incoming "hzero" ids
        // against this set.
        _totemIds.Add(totem.GetInstanceID());

        var totemActor = totem.GetComponent<Actor>();
        if (totemActor != null) {
          _listTotem.Add(totemActor);
          totemActor.TeamId = Caster.TeamId;
          totemActor.FinalTarget = Caster.FinalTarget;
          totemActor.gameObject.layer = Caster.gameObject.layer;
        }
        var minion = totem.GetComponent<Minion>();
        if (minion != null) {
          minion.Master = Caster;
        }
      }
    }

    protected override void OnExit() {
      base.OnExit();
      Caster.SkillEngine.IsLocked = false;
      Caster.MovementEngine.BlockMovement = false;
      Caster.StatusEngine.IsLocked = false;
      Caster.Health.Invincible = false;
      Caster.BackToDefaultState();

      for (var i = 0; i < _listTotem.Count; i++) {
        var totemActor = _listTotem[i];
        if (totemActor != null) {
          totemActor.ChangeState<PeachTotemPreDeathState>();
        }
      }

      _listTotem.Clear();
      _totemIds.Clear();
    }

    protected override void OnExecuting() {
      base.OnExecuting();

      _timer += Time.deltaTime;
      // This check runs before the animation logic, so the duration limits the skill in every
      // phase.
      if (_timer >= _duration) {
        _timer = 0f;
        IsExecuting = false;
      }

      // After the casting animation completes once, the caster loops the healing idle until its
      // health equals its maximum.
      if (_isHealingIdle) {
        Caster.AnimationEngine.ChangeAnimation(_healingIdleAnimation, true);
        if (Caster.Health.CurrentHealth == Caster.Health.MaxHealth) {
          IsExecuting = false;
        }
        return;
      }

      if (!Caster.AnimationEngine.EnsureSetAnimation(CastingAnimation, false)) {
        return;
      }
      if (Caster.AnimationEngine.IsCurrentAnimationComplete) {
        _isHealingIdle = true;
      }
    }

    private void OnHealthZero(int id) {
      if (!_totemIds.Contains(id)) {
        return;
      }
      _totemIds.Remove(id);
      // Removing ids one at a time means the skill ends only when the last spawned totem reports.
      // Unknown or repeated ids are ignored.
      if (_totemIds.Count == 0) {
        IsExecuting = false;
      }
    }
  }
}
