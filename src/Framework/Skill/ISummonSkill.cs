using System.Collections.Generic;
using Framework.Character;

namespace Framework.Skill
{
    /// <summary>
    /// A skill or task that keeps the actors it summoned.
    /// </summary>
    public interface ISummonSkill
    {
        List<Actor> Minions { get; }
    }
}
