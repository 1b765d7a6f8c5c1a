/*
 * A brain asset groups an AI state machine's transitions into three lists: core and global
 * transitions, which the inspector headers label as always checked and checked only when AI is
 * enabled, and local ones. Each MachineNeuron in the local list pairs one State subclass with the
 * transitions that belong to it.
 */
using System;
using UnityEngine;
using TypeReferences;
using TelraNor.StateMachine;
using TelraNor.Inspector;

namespace TelraNor.AI
{

    [CreateAssetMenu(menuName = "Actor/AI/Brain", fileName = "Brain")]
    public class MachineBrain : ScriptableObject
    {
        public BrainTransition[] CoreTransitions { get { return _coreTransitions; } }
        public BrainTransition[] GlobalTransitions { get { return _globalTransitions; } }
        public MachineNeuron[] LocalTransitions { get { return _localTransitions; } }

        [SerializeField, ComplexHeader("Always Check", Style.Box, Alignment.Left, ColorEnum.White, ColorEnum.Blue)]
        BrainTransition[] _coreTransitions;
        [SerializeField, ComplexHeader("Only Check If AI Was Enable", Style.Box, Alignment.Left, ColorEnum.White, ColorEnum.Blue)]
        BrainTransition[] _globalTransitions;
        [SerializeField]
        MachineNeuron[] _localTransitions;
    }

    [Serializable]
    public class MachineNeuron
    {
        /// <summary>
        /// The picker is restricted to subclasses of State. StateType returns the type that was
        /// chosen.
        /// </summary>
        [SerializeField, ClassExtends(typeof(State)), Background(ColorEnum.Red)]
        TypeReferences.ClassTypeReference _state;
        [SerializeField, Background(ColorEnum.Red)]
        BrainTransition[] _transitions;

        public Type StateType { get { return _state.Type; } }
        public BrainTransition[] Transitions { get { return _transitions; } }
    }
}
