/*
 * Plays the start animation once without looping. When the animation completes, it switches the
 * actor to the state type chosen in the inspector, which the attribute limits to State<Actor>
 * subclasses.
 */
using UnityEngine;
using TypeReferences;
using TelraNor.StateMachine;

namespace Framework.Character {
  public class PeachTotemSpawnState : State<Actor> {
    [SerializeField] private string _animation = "start";
    [SerializeField, ClassExtends(typeof(State<Actor>))] private ClassTypeReference _nextState;

    public override void Execute() {
      base.Execute();
      if (machine.AnimationEngine.EnsureSetAnimation(_animation, false) && machine.AnimationEngine.IsCurrentAnimationComplete) {
        machine.ChangeState(_nextState);
      }
    }
  }
}
