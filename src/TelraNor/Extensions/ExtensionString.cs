/*
 * Inverted string.IsNullOrEmpty as an extension, true only for a non-null string with characters.
 */
namespace TelraNor.Extensions
{
    public static class ExtensionString
    {
        public static bool IsNotEmpty(this string value)
        {
            return !string.IsNullOrEmpty(value);
        }
    }
}
