/*
 * Lists, one per line, the beneficiary and amount of each dividend marked ordinary. It reads the
 * dividendeInfo rows of the notary-documents state through the static Etat, which must be assigned
 * before GetText is called. When no row qualifies, it returns a fixed fallback text.
 */
using ZENBELIO.Core.Documents.Etats;
using ZENBELIO.Core.Documents.Etats.Formulas;
using ZENBELIO.Data.Managers.Lettres;
using ZENBELIO.Documents;
using ZENBELIO.Documents.Etats;
using System;

namespace ZENBELIO.Core.Lettres.Variables
{
    public class ListeDividendeOrdVariable : IVariable
    {
        public static EtatFormulas Etat { get; set; }

        public string GetText(Document document)
        {
            var liste = "";
            var list = Etat.GetRow(EtatTypes.DocumentsNotaire, "main.dividendeInfo", "dividendeInfo1")?.Rows;

            foreach (var item in list)
            {
                bool iconOrdinaire = false;
                var montantDiv = "";
                var beneficiaireNom = "";

                // Cells are matched by Id. If a row holds two cells with the same Id, the later
                // one overwrites the earlier one.
                foreach (var cell in item.Cells)
                {
                    if (!string.IsNullOrEmpty(cell.Id))
                    {
                        if (cell.Id == "nom_beneficiaires")
                        {
                            beneficiaireNom = cell.GetValue<string>()?.ToString();
                        }

                        if (cell.Id == "montant")
                        {
                            montantDiv = cell.GetValue<Data.Types.Montant>().Value.ToString();
                        }

                        if (cell.Id == "div_ordinaire")
                        {
                            // A row counts only when div_ordinaire holds a boxed true; any other
                            // value leaves it out.
                            if (cell.Value is bool && (bool)cell.Value)
                                iconOrdinaire = true;
                        }
                    }
                }

                if (iconOrdinaire)
                {
                    // For example, name "A" with amount 100 gives "• A : 100$" followed by CRLF.
                    liste += string.Format("• {0} : {1}$\r\n", beneficiaireNom, montantDiv);


                }

            }
            // Trim removes the final CRLF, so there is no blank line after the last entry.
            liste = liste.Trim();

            if (!string.IsNullOrEmpty(liste))
                return liste;

            return ("*___ : XXX$;");
        }

        public event EventHandler TextChanged;
    }
}
