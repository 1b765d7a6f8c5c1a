/*
 * Casting spawns a clone at a random point in _localBound around the caster, clamped to the
 * caster's movement bound. The clone gets the caster's team, final target, layer and waypoint
 * index, so it continues along the same route. _count only ever increases, so after _maxNumber
 * clones each further cast ends at once.
 */
using TelraNor.Util;
using UnityEngine;
using Framework.Character;

namespace Framework.Skill {
  public class CloneBeanSkill : BaseSkill {
    [SerializeField] private GameObject _beanPrefabs;
    [SerializeField, Range(1, 10)] private int _maxNumber = 1;
    [SerializeField] private Bound2D _localBound;
    private int _count;

    protected override void OnCasting() {
      base.OnCasting();
      if (_count >= _maxNumber) {
        IsExecuting = false;
        return;
      }
      _count++;

      var position = MathUtils.RandomPointInBound2D(_localBound) + Caster.CachedTransform.position;
      position = MathUtils.Bound2D(position, Caster.MovementEngine.MovementBound);

      var cloneBean = PoolFactory.Spawn(_beanPrefabs, position, Quaternion.identity);
      var cloneBeanActor = cloneBean.GetComponent<Actor>();
      if(cloneBeanActor != null) {
        cloneBeanActor.TeamId = Caster.TeamId;
        cloneBeanActor.FinalTarget = Caster.FinalTarget;
        cloneBeanActor.gameObject.layer = Caster.gameObject.layer;
        // Both the caster and the clone must have an ActorPatrolWaypoint state.
        cloneBeanActor.GetState<ActorPatrolWaypoint>().CurrentWayPointIndex = Caster.GetState<ActorPatrolWaypoint>().CurrentWayPointIndex;
      }
      IsExecuting = false;
    }
  }
}
