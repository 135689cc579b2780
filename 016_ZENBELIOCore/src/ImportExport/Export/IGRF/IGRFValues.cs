using System;
using System.Collections.Generic;
using System.Linq;
using ZENBELIO.Data.Chiffrier;

namespace ZENBELIO.Core.ImportExport.Export.IGRF
{
    /// <summary>
    /// The current amounts of the worksheet summed by IGRF code (GIFI): every sub-line carrying a
    /// code adds its current balance to that code. Codes come out in ascending order.
    /// </summary>
    public class IGRFValues
    {
        private readonly SortedDictionary<string, double> values = new SortedDictionary<string, double>(StringComparer.Ordinal);

        public IGRFValues(IChiffrier chiffrier)
        {
            if (chiffrier == null)
            {
                throw new ArgumentNullException(nameof(chiffrier));
            }
            foreach (ISousLigne sousLigne in chiffrier.GetItems(ChiffrierItemFlags.SousLignes).OfType<ISousLigne>())
            {
                string code = sousLigne.NoIGRF;
                if (string.IsNullOrEmpty(code))
                {
                    continue;
                }
                double value;
                values.TryGetValue(code, out value);
                values[code] = value + sousLigne.Courant.Value;
            }
        }

        public IEnumerable<string> CodesIGRF
        {
            get { return values.Keys; }
        }

        /// <summary>
        /// The amount of the code rounded to the dollar and written with the format; an unknown
        /// code gives zero.
        /// </summary>
        public string GetValue(string code, string format)
        {
            double value;
            values.TryGetValue(code, out value);
            return Math.Round(value, 0, MidpointRounding.AwayFromZero).ToString(format, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
