/*
 * Lower-cases the text with the current culture, passing null or empty text back unchanged.
 */
using ZENBELIO.Data.Managers.Lettres;

namespace ZENBELIO.Core.Lettres.Modificators
{
    public class LowerModificator : IModificator
    {
        public string ApplyModification(string text)
        {
            return !string.IsNullOrEmpty(text) ? text.ToLower() : text;
        }
    }
}
