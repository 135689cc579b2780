using System.Linq;

namespace ZENBELIO.Data.Validators.Personnes
{
    /// <summary>
    /// Text checks used by the person validator.
    /// </summary>
    internal static class StringValidation
    {
        /// <summary>
        /// True when every character is a letter (accented ones included) or one of the
        /// separators given: "Marie-Ève" passes with '-', "R2D2" fails.
        /// </summary>
        public static bool IsLettersOnly(this string value, char[] separators)
        {
            return value.All(c => char.IsLetter(c) || separators.Contains(c));
        }
    }
}
