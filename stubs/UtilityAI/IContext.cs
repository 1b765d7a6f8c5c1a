// Stand-in for UtilityAI: what actions and scorers read; each game defines its own.
namespace UtilityAI
{
    public interface IContext
    {
    }
}
