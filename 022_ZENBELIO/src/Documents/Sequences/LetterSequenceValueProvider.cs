/*
 * Maps a one-based position to a single letter by adding it to the character just before 'a' or
 * 'A'.
 */
namespace ZENBELIO.Documents.Sequences
{
    public sealed class LetterSequenceValueProvider : ISequenceValueProvider
    {
        private const int LowerStart = (int)'a' - 1;
        private const int UpperStart = (int)'A' - 1;

        private readonly int _initialIndex;

        public LetterSequenceValueProvider() : this(false)
        {
        }

        public LetterSequenceValueProvider(bool capitalLetters)
        {
            _initialIndex = capitalLetters ? UpperStart : LowerStart;
        }

        public string GetValue(int position)
        {
            // Position 1 gives "a" and 3 gives "c", or "C" with capitals.
            return ((char)(position + _initialIndex)).ToString();
        }
    }
}
