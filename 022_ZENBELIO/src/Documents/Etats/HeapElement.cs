/*
 * Read-only record pairing a report identifier and a cell identifier with a value and its
 * converted form; only the constructor sets the properties.
 */
namespace ZENBELIO.Documents.Etats
{
    public class HeapElement 
    {
        public string ReportIdentifier { get; private set; }
        public string CellIdentifier { get; private set; }
        public object Value { get; private set; }
        public object ConvertedValue { get; private set; }

        public HeapElement(string reportIdentifier, string cellIdentifier, object value, object convertedValue)
        {
            // Both identifiers go through StringUtils.Default, while both values are stored as
            // given.
            ReportIdentifier = Commons.StringUtils.Default(reportIdentifier);
            CellIdentifier = Commons.StringUtils.Default(cellIdentifier);
            Value = value;
            ConvertedValue = convertedValue;
        }
    }
}
