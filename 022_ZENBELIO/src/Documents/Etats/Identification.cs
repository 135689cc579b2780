/*
 * Maps a value of type T to its string identification, in the form
 * IModifiableIdentifierProvider.Add accepts.
 */
namespace ZENBELIO.Documents.Etats
{
    public delegate string Identification<T>(T value);
}
