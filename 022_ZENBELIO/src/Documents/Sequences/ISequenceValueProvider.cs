/*
 * Returns the string value for a given integer position in a sequence.
 */
namespace ZENBELIO.Documents.Sequences
{
    public interface ISequenceValueProvider
    {
        string GetValue(int position); 
    }
}
