using System;
using System.Reflection;
using Framework.AI;
using Framework.Attributes;
using Framework.Character;
using Framework.Damage;
using Framework.Status;
using Host;
using TelraNor.AI;
using TelraNor.StateMachine;
using TypeReferences;
using UnityEngine;
using Attribute = TelraNor.Attributes.Attribute;

namespace Game.Tests
{
    /// <summary>
    /// Battle objects as the host builds them: World() makes the target registry and the ground grid;
    /// Prefab(name, teamId) registers the host's actor prefab with the given health and attack, so the tests and
    /// the program hold one actor.
    /// </summary>
    public static class Actors
    {
        public static void World()
        {
            Scenes.World();
        }

        public static GameObject Prefab(string name, int teamId, float hp = 100f, float attack = 10f)
        {
            GameObject prefab = Scenes.ActorPrefab(name, 0, teamId);
            AttributeGroup group = prefab.GetComponent<AttributeGroup>();
            foreach (AttributeData data in (AttributeData[])typeof(AttributeGroup).GetField("_attributes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(group))
            {
                if (data.Name == "hp" || data.Name == "attack")
                {
                    data.Attribute.BaseValue = data.Name == "hp" ? hp : attack;
                }
            }
            return prefab;
        }

        public static Actor Spawn(GameObject prefab, Vector3 position)
        {
            return PoolFactory.Spawn(prefab, position, Quaternion.identity).GetComponent<Actor>();
        }

        /// <summary>A status prefab under the given name: T with its duration, or none when ignoreDuration.</summary>
        public static GameObject Status<T>(string name, float duration, int maxStack = 1, bool ignoreDuration = false) where T : BaseStatus
        {
            return Engine.RegisterPrefab(name, () =>
            {
                T status = new GameObject(name).AddComponent<T>();
                status.Duration = duration;
                status.MaxStack = maxStack;
                status.IgnoreDuration = ignoreDuration;
                return status.gameObject;
            });
        }

        /// <summary>A brain whose transitions are always checked (its core transitions).</summary>
        public static MachineBrain Brain(params BrainTransition[] core)
        {
            MachineBrain brain = ScriptableObject.CreateInstance<MachineBrain>();
            Scenes.SetField(brain, "_coreTransitions", core);
            return brain;
        }

        public static BrainTransition Transition<T>(Type trueState, Type falseState = null) where T : BrainDecision
        {
            BrainTransition transition = new BrainTransition();
            Scenes.SetField(transition, "_decision", ScriptableObject.CreateInstance<T>());
            Scenes.SetField(transition, "_trueState", new ClassTypeReference(trueState));
            Scenes.SetField(transition, "_falseState", new ClassTypeReference(falseState));
            return transition;
        }
    }
}
