/*
 * Flat values add to the base; PercentAdd values add to the multiplier.
 */
namespace TelraNor.Attributes
{
    public enum AttributeModType
    {
        Flat,
        PercentAdd
    }
}
