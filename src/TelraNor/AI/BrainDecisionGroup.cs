/*
 * Combines several decision assets into one answer by evaluating them in array order and folding
 * the results from left to right.
 */
using System;
using UnityEngine;
using TelraNor.Inspector;
using TelraNor.StateMachine;

namespace TelraNor.AI
{

    [CreateAssetMenu(menuName = "Actor/AI/DecisionGroup", fileName = "DecisionGroup")]
    public class BrainDecisionGroup : BrainDecision
    {
        [Serializable]
        class DecisionOperator
        {
            public BrainDecision Decision { get { return _decision; } }
            public BooleanOperator Operator { get { return _operator; } }
            public bool IsNot{ get { return _not; } }

            [SerializeField]
            BrainDecision _decision;
            [SerializeField]
            BooleanOperator _operator;
            [SerializeField]
            bool _not;
        }

        [SerializeField]
        DecisionOperator[] _decisionOperators;

        public override bool Decide(MachineInterface machine)
        {
            bool result = false;
            // Every decision is evaluated, with no short-circuit and no precedence. For example,
            // [A NONE, B OR, C AND] yields (A || B) && C. An empty array yields false.
            foreach (var d in _decisionOperators)
            {
                bool decideResult = d.Decision.Decide(machine);

                // The not flag inverts a decision's own result before it is combined.
                decideResult = d.IsNot ? !decideResult : decideResult;

                // NONE discards the running result, and any operator other than NONE or AND acts
                // as OR.
                if (d.Operator == BooleanOperator.NONE)
                    result = decideResult;
                else if (d.Operator == BooleanOperator.AND)
                    result = result && decideResult;
                else
                    result = result || decideResult;
            }
            return result;
        }
    }
}
