/*
 * Alignment choices for ComplexHeaderAttribute; Left is the only value defined.
 */
namespace TelraNor.Inspector
{
    public enum Alignment
    {
        Left
    }
}
