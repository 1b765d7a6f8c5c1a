/*
 * Three operators, NONE, AND and OR, valued 0, 1 and 2.
 */
namespace TelraNor.AI
{
    public enum BooleanOperator
    {
        NONE,
        AND,
        OR
    }
}
