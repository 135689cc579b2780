/*
 * Writes one bullet line, with beneficiary name and amount, for each dividend row whose div_deter
 * cell is true. The rows come from the dividendeInfo1 row of the DocumentsNotaire état held by the
 * static Etat. Each row's cells are all scanned by Id before the row is judged, so cell order
 * within a row does not matter. When no row qualifies, a fixed placeholder is returned.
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
    public class ListeDividendeDetVariable : IVariable
    {
        public event EventHandler TextChanged;
        /// <summary>
        /// Static, so every instance reads the same EtatFormulas. GetText dereferences it without a
        /// check, so it must be assigned first.
        /// </summary>
        public static EtatFormulas Etat { get; set; }



        public string GetText(Document document)
        {
            string listeDividende = "";

            //Parcourir les cellules des rows
            foreach (var infoRow in Etat.GetRow(Core.Documents.Etats.EtatTypes.DocumentsNotaire, "main.dividendeInfo", "dividendeInfo1").Rows)
            {
                bool detDividende = false;
                string montant = "";
                string nomBeneficaire = "";
                foreach (ZENBELIO.Documents.Etats.Cell cellule in infoRow.Cells)
                {
                    if (!string.IsNullOrEmpty(cellule.Id))
                    {
                        if (cellule.Id == "nom_beneficiaires")
                        {
                            nomBeneficaire = cellule.GetValue<string>()?.ToString() ?? "";
                        }
                        else if (cellule.Id == "montant")
                        {
                            montant = cellule.GetValue<Montant>().Value.ToString();
                        }
                        else if (cellule.Id == "div_deter")
                        {
                            var valeurDividende = cellule.Value;
                            // Only a boxed bool true sets the flag, and any other value leaves the
                            // row out. Once set, the flag stays set for that row.
                            if (valeurDividende is bool && (bool)valeurDividende == true)
                            {
                                detDividende = true;
                            }
                        }
                    }
                }
                if (detDividende)
                {
                    // Two flagged rows "A" and "B", with amounts printing as 100 and 50, give "• A
                    // : 100$\r\n• B : 50$" after the Trim below drops the last line break.
                    listeDividende += (string.Format("• {0} : {1}$\r\n", nomBeneficaire, montant));
                }
                
            }
            listeDividende = listeDividende.Trim();    
            if (!string.IsNullOrEmpty(listeDividende))
            {
                return listeDividende;
            }
            else
            {
                return "*___ : XXX$;";
            }            
        }

    }
}
