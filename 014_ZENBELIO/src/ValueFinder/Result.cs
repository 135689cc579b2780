/*
 * Holds one immutable search hit: the value found, a text describing it and the source it came
 * from. A null description or source is stored as an empty string.
 */
namespace ZENBELIO.ValueFinder
{
    public class Result<T>
    {
        private readonly T _value;
        private readonly string _description;
        private readonly string _source;

        public Result(T value, string description, string source)
        {
            _value = value;
            _description = description ?? string.Empty;
            _source = source ?? string.Empty;
        }

        public T Value
        {
            get { return _value; }
        }

        public string Description
        {
            get { return _description; }
        }

        public string Source
        {
            get { return _source; }
        }
    }
}
