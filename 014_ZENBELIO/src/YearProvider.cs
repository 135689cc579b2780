/*
 * Exposes one fixed active year, 2025, set by the static constructor.
 */
namespace ZENBELIO
{
    public class YearProvider
    {
        public static readonly int ActiveYear;

        static YearProvider()
        {
            ActiveYear = 2025;
        }
    }
}
