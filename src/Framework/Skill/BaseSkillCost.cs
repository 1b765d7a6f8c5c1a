/*
 * Abstract component base; each subclass decides what Consume does and whether it returns true or
 * false.
 */
using Framework.Character;
using UnityEngine;

namespace Framework.Skill
{
    public abstract class BaseSkillCost : MonoBehaviour
    {
        public abstract bool Consume();
    }
}
