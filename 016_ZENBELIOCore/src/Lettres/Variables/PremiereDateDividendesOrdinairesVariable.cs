/*
 * Returns the date text of the first dividend row that is marked ordinary and has a non-empty
 * date. It reads the dividendeInfo rows through the static Etat, which must be set beforehand.
 * When no row qualifies, it returns a fixed fallback text.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using System;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class PremiereDateDividendesOrdinairesVariable : IVariable
    {
        public static EtatFormulas Etat { get; set; }

        public string GetText(Document document)
        {
            var date = "";
            var list = Etat.GetRow(EtatTypes.DocumentsNotaire, "main.dividendeInfo", "dividendeInfo1")?.Rows;

            foreach (var item in list)
            {
                bool iconOrdinaire = false;
                var extractDate = "";

                foreach (var cell in item.Cells)
                {
                    if (!string.IsNullOrEmpty(cell.Id))
                    {
                        if (cell.Id == "date")
                        {
                            extractDate = cell.GetValue<string>()?.ToString();
                        }
                        if (cell.Id == "div_ordinaire")
                        {
                            if (cell.Value is bool && (bool)cell.Value)
                                iconOrdinaire = true;
                        }
                    }
                }

                // The string.IsNullOrEmpty(date) test keeps the first qualifying row in row order.
                // Later ordinary rows are still scanned but do not replace it.
                if (iconOrdinaire && !string.IsNullOrEmpty(extractDate) && string.IsNullOrEmpty(date))
                {
                    date = extractDate;
                }

            }
            date = date.Trim();

            if (!string.IsNullOrEmpty(date))
                return date;

            return ("##DATE##");
        }

        public event EventHandler TextChanged;
    }
}
