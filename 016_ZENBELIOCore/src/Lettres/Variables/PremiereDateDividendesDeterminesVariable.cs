/*
 * Returns the date text of the first dividend row whose div_deter cell is a boxed true and whose
 * date is not empty. The rows come from the dividendeInfo1 row of the DocumentsNotaire état in the
 * static Etat. The date is read as a string through GetValue<string>, with no parsing or
 * formatting. Without a qualifying row the result is ##DATE##.
 */
using System;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Core.Managers;
using ZENBELIO.Data.Controllers;
using ZENBELIO.Data.Entreprises.Clients;
using ZENBELIO.Data.Personnes;
using ZENBELIO.Data.Types;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using ZENBELIO.Documents.Etats.Styles;
using ZENBELIO.Data.Managers.Lettres;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class PremiereDateDividendesDeterminesVariable : IVariable
    {
        public event EventHandler TextChanged;
        /// <summary>
        /// Static and shared by all instances. It must be assigned before GetText runs, since
        /// GetText dereferences it directly.
        /// </summary>
        public static EtatFormulas Etat { get; set; }



        public string GetText(Document document)
        {
            string perioDividende = "";

            //Parcourir les cellules des rows
            foreach (var infoRow in Etat.GetRow(Core.Documents.Etats.EtatTypes.DocumentsNotaire, "main.dividendeInfo", "dividendeInfo1").Rows)
            {
                bool detDividende = false;
                string dateDividende = "";
                foreach (ZENBELIO.Documents.Etats.Cell cellule in infoRow.Cells)
                {
                    if (!string.IsNullOrEmpty(cellule.Id))
                    {
                        if (cellule.Id == "date")
                        {
                            dateDividende = cellule.GetValue<string>()?.ToString() ?? "";
                        }
                        else if (cellule.Id == "div_deter")
                        {
                            var valeurDividende = cellule.Value;
                            // Cell values that are not bool, or are false, leave the row
                            // unflagged.
                            if (valeurDividende is bool && (bool)valeurDividende == true)
                            {
                                detDividende = true;
                            }
                        }
                    }
                }
                if (detDividende)
                {
                    if (!string.IsNullOrEmpty(dateDividende))
                    {
                        // Only the first qualifying date is stored: flagged rows dated "d1" then
                        // "d2" give "d1".
                        if (string.IsNullOrEmpty(perioDividende))
                        {
                            perioDividende = dateDividende;
                        }
                    }
                }

            }

            perioDividende = perioDividende.Trim();
            if (!string.IsNullOrEmpty(perioDividende))
            {
                return perioDividende;
            }
            else
            {
                return "##DATE##";
            }
        }

    }
}
