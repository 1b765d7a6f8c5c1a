using System.Collections.Generic;

namespace Framework.Character
{
    /// <summary>
    /// Picks the target enemy from the candidates a TargetFinder sees; null when none fits.
    /// </summary>
    public interface ITargetQuery
    {
        Actor GetTarget(List<Actor> candidates);
    }
}
