/*
 * Enumerates border line thickness levels, from thin to bold.
 */
namespace Commons.Print.Elements
{
    public enum BorderWeight
    {
        Thin,
        Normal,
        Bold
    }
}
