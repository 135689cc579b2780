/*
 * Keeps the active year as a settable string and computes the next and previous years from it by
 * integer parsing on each read.
 */
using ZENBELIO.Core.Managers;
using System;

namespace ZENBELIO.Tools.Converter
{
    public class StringActiveYearProvider : IActiveYearProvider
    {
        public string Year { get; set; }

        public string NextYear
        {
            get
            {
                // A null or non-numeric Year makes Int32.Parse throw here.
                return (Int32.Parse(Year) + 1).ToString();
            }
        }

        public string LastYear
        {
            get
            {
                return (Int32.Parse(Year) - 1).ToString();
            }
        }
    }
}
