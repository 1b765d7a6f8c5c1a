/*
 * Header styles taken by ComplexHeaderAttribute, Box or Line.
 */
namespace TelraNor.Inspector
{
    public enum Style
    {
        Box,
        Line
    }
}
