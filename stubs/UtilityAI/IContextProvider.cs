// Stand-in for UtilityAI: gives the AI the context to score and act on.
namespace UtilityAI
{
    public interface IContextProvider
    {
        IContext GetContext();
    }
}
