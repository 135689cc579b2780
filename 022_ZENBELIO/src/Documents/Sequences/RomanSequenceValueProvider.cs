/*
 * Maps a one-based position from 1 to 10 to a lowercase or capital Roman numeral taken from a
 * fixed table.
 */
namespace ZENBELIO.Documents.Sequences
{
    public sealed class RomanSequenceValueProvider : ISequenceValueProvider
    {
        private static readonly string[] Values = new[] { "i", "ii", "iii", "iv", "v", "vi", "vii", "viii", "ix", "x" };

        private readonly bool _capitalLetters;

        public RomanSequenceValueProvider() : this(false)
        {
        }

        public RomanSequenceValueProvider(bool capitalLetters)
        {
            _capitalLetters = capitalLetters;
        }

        public string GetValue(int position)
        {
            // Position 4 reads index 3, "iv". Positions outside 1 to 10 fall outside the array and
            // throw IndexOutOfRangeException.
            var value = Values[position - 1];

            if (_capitalLetters)
                value = value.ToUpper();

            return value;
        }
    }
}
