/*
 * Decision assets for the actor AI, each answering one yes/no question through Decide for the
 * state machine that calls it. Every Decide casts the machine to Actor and reads that actor's
 * states, skill engine, status engine or target finder. Some decisions also write back:
 * AISafeDistance stores the threat it found on the keep-distance state, and AISkillBrain casts a
 * skill as it decides. IsHomeInDanger runs a fixed series of early exits before it checks the
 * home's health and nearby enemies.
 */
using UnityEngine;
using TelraNor.AI;
using TelraNor.StateMachine;

using Framework.Character;

namespace Framework.AI
{
    /// <summary>
    /// True only when the actor has an ActorPatrolWaypoint state and that state reports
    /// ReachWayPoint; otherwise false.
    /// </summary>
    [CreateAssetMenu(fileName = "AI_ReachWaypoint", menuName = "Actor/AI/ReachWaypoint")]
    public class AIReachWaypoint : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            // The as cast yields null when the machine is not an Actor, and the member access
            // below would then throw.
            Actor actor = machine as Actor;

            if (actor.HasState<ActorPatrolWaypoint>())
            {
                return actor.GetState<ActorPatrolWaypoint>().ReachWayPoint;
            }

            return false;
        }
    }

    /// <summary>
    /// Returns false only when a threat is found within the state's Distance; while the state is
    /// cooling down, or when no threat is found, it returns true.
    /// </summary>
    [CreateAssetMenu(fileName = "AI_SafeDistance", menuName = "Actor/AI/SafeDistance")]
    public class AISafeDistance : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;

            // The result is used without a null check, so the actor must have an
            // ActorKeepDistanceState.
            ActorKeepDistanceState state = actor.GetState<ActorKeepDistanceState>();
            // During cooldown the method returns before searching, so CurrentThreat keeps its
            // previous value.
            if (state.IsCooldowning)
            {
                return true;
            }

            Actor threat = state.FindPotentialThreat();
            // The result is stored even when it is null, so the state always holds the outcome of
            // the latest search.
            state.CurrentThreat = threat;
            if (threat != null)
            {
                float dist = state.Distance;
                Vector3 diff = threat.CachedTransform.position - actor.CachedTransform.position;
                // Comparing squared lengths avoids a square root; with Distance 3 and a threat
                // offset of (2,0,2), 8 < 9 and the method returns false.
                float magnitude = Vector3.SqrMagnitude(diff);

                if (magnitude < dist * dist)
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Casting and deciding happen in one call: the skill engine's result for
    /// CastRandomAvailableSkill becomes the decision.
    /// </summary>
    [CreateAssetMenu(fileName = "AI_SkillBrain", menuName = "Actor/AI/SkillBrain")]
    public class AISkillBrain : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
            return actor.SkillEngine.CastRandomAvailableSkill();
        }
    }

    /// <summary>
    /// Passes through the actor's Win flag.
    /// </summary>
    [CreateAssetMenu(fileName = "AI_Win", menuName = "Actor/AI/Win")]
    public class AIWin : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
            return actor.Win;
        }
    }

    /// <summary>
    /// Returns true when the home guarded by ActorComeHomeState is low on health or is targeted by
    /// a nearby enemy, after ruling out cases where no come-home move should start.
    /// </summary>
    [CreateAssetMenu(fileName = "AI_IsHomeInDanger", menuName = "Actor/AI/IsHomeInDanger")]
    public class IsHomeInDanger : BrainDecision
    {
        /// <summary>
        /// Fraction of the home's health at or below which the home counts as in danger.
        /// </summary>
        [SerializeField] [Range(0, 1)] private float _dangerousHealthThreshold = 0.3f;
        /// <summary>
        /// Distance compared in squared form against enemies; it is measured from this actor, not
        /// from the home.
        /// </summary>
        [SerializeField] [Range(0, 100)] private float _dangerousRange = 3f;

        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;

            if (!actor.TargetFinder.HasEnemyInSight)
            {
                return false;
            }

            ActorComeHomeState comeHomeState = actor.GetState<ActorComeHomeState>();
            if (comeHomeState == null || comeHomeState.Home == null)
            {
                return false;
            }

            if (comeHomeState.IsCoodowning)
            {
                return false;
            }

            if (actor.IsCurrentState<ActorComeHomeState>())
            {
                return false;
            }

            // An actor busy casting a skill whose Id is not -1 is not pulled away; a skill with Id
            // -1 does not block.
            if (actor.SkillEngine.IsBusy && actor.SkillEngine.CurrentSkill != null && actor.SkillEngine.CurrentSkill.Id != -1)
            {
                return false;
            }

            //Check If the home is first
            if (comeHomeState.Home.Health.CurrentHealthPercentage <= _dangerousHealthThreshold)
            {
                // The health check runs before the enemy scan; with threshold 0.3 and the home at
                // 0.25, this returns true without looking at enemies.
                return true;
            }

            // With range 3 the limit is 9, so an enemy offset by (2,0,2) from this actor (8) that
            // targets the home returns true.
            foreach (Actor enemy in actor.TargetFinder.InSightEnemy)
            {
                Vector3 diff = enemy.CachedTransform.position - actor.CachedTransform.position;
                float dist = Vector3.SqrMagnitude(diff);
                if (enemy.TargetFinder != null && enemy.TargetFinder.CurrentTargetEnemy == comeHomeState.Home && dist <= _dangerousRange * _dangerousRange)
                {
                    return true;
                }
            }

            return false;
        }

    }

    /// <summary>
    /// False when the actor has no StatusEngine or no ActorRageState; otherwise true while a Rage
    /// status is active.
    /// </summary>
    [CreateAssetMenu(fileName = "AI_IsRage", menuName = "Actor/AI/IsRage")]
    public class IsRage : BrainDecision
    {
        public override bool Decide(MachineInterface machine)
        {
            Actor actor = machine as Actor;
            if (actor.StatusEngine == null || !actor.HasState<ActorRageState>())
            {
                return false;
            }

            return actor.StatusEngine.HasStatus<Status.Rage>();
        }
    }
}
