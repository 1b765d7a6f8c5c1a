// Stand-in for ClassTypeReference for Unity (TypeReferences): how the inspector lists types.
namespace TypeReferences
{
    public enum ClassGrouping
    {
        ByNamespaceFlat
    }
}
