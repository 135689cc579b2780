/*
 * Contract for a transformation that takes a string and returns a modified string.
 */
namespace ZENBELIO.Data.Managers.Lettres
{
    public interface IModificator
    {
        string ApplyModification(string text);
    }
}
