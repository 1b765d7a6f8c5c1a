// Stand-in for UtilityAI: an object that owns a brain.
namespace UtilityAI
{
    public interface IBrainProvider
    {
        Brain Brain { get; }
    }
}
