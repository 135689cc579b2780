/*
 * Enumerates border line styles, from no border to a doubled line.
 */
namespace Commons.Print.Elements
{
    public enum BorderStyle
    {
        None,
        Single,
        Double
    }
}
