/*
 * Identifier provider that also accepts new Identification<T> delegates.
 */
namespace ZENBELIO.Documents.Etats
{
    public interface IModifiableIdentifierProvider : IIdentifierProvider
    {
        void Add<T>(Identification<T> identification);
    }
}
