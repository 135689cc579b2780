/*
 * Contract mapping any value to a string identification; the factories use it to suffix ids.
 */
namespace ZENBELIO.Documents.Etats
{
    public interface IIdentifierProvider
    {
        string GetIdentification<T>(T value);
    }
}
