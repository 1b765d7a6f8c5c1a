/*
 * Colour choices that the inspector attributes take for text and backgrounds.
 */
namespace TelraNor.Inspector
{
    public enum ColorEnum
    {
        White,
        Red,
        Blue
    }
}
