/*
 * Holds one year fixed at construction and reports it, the following year and the preceding year
 * as strings through IActiveYearProvider.
 */
using ZENBELIO.Data.Controllers;

namespace ZENBELIO.Core.Managers
{
    public class StaticActiveYearProvider : IActiveYearProvider
    {
        private readonly int _year;
        public StaticActiveYearProvider(int year)
        {
            _year = year;
        }

        public string Year => _year.ToString();
        /// <summary>
        /// Each value is computed on every read from the stored int; for example, 2024 gives "2025"
        /// here and "2023" below.
        /// </summary>
        public string NextYear => (_year + 1).ToString();
        public string LastYear => (_year - 1).ToString();
    }
}
