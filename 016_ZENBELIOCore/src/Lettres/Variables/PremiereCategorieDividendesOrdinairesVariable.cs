/*
 * Returns the categorie of the first dividend row whose div_ordinaire cell is a boxed true and
 * whose categorie is not empty. The rows come from the dividendeInfo1 row of the DocumentsNotaire
 * état held by the static Etat. Later qualifying rows are ignored, and if none qualifies the
 * placeholder ##CATEGORIE## is returned.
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
    public class PremiereCategorieDividendesOrdinairesVariable : IVariable
    {
        public event EventHandler TextChanged;
        /// <summary>
        /// Shared by all instances. GetText reads it with no null check, so it has to be set first.
        /// </summary>
        public static EtatFormulas Etat { get; set; }



        public string GetText(Document document)
        {
            string categDividende = "";

            //Parcourir les cellules des rows
            foreach (var infoRow in Etat.GetRow(Core.Documents.Etats.EtatTypes.DocumentsNotaire, "main.dividendeInfo", "dividendeInfo1").Rows)
            {
                bool detOrdinaire = false;
                string catDividende = "";
                foreach (ZENBELIO.Documents.Etats.Cell cellule in infoRow.Cells)
                {
                    if (!string.IsNullOrEmpty(cellule.Id))
                    {
                        if (cellule.Id == "categorie")
                        {
                           catDividende = cellule.GetValue<string>()?.ToString() ?? "";
                        }
                        else if (cellule.Id == "div_ordinaire")
                        {
                            var valeurOrdinaire = cellule.Value;
                            // Only a boxed bool true counts. A flagged row with an empty categorie
                            // is skipped, and the search goes on.
                            if (valeurOrdinaire is bool && (bool)valeurOrdinaire == true)
                            {
                                detOrdinaire = true;
                            }
                        }
                    }
                }
                if (detOrdinaire)
                {
                    if (!string.IsNullOrEmpty(catDividende))
                    {
                        // This check keeps the first match: once categDividende holds a value,
                        // later rows cannot replace it.
                        if (string.IsNullOrEmpty(categDividende))
                        {
                           
                            categDividende = catDividende;
                           
                        }
                    }
                }

            }

            // A whitespace-only categorie passes the empty test above and is kept as the first
            // match. It becomes empty here, so the placeholder is returned.
            categDividende = categDividende.Trim();
            if (!string.IsNullOrEmpty(categDividende))
            {
                return categDividende;
            }
            else
            {
                return "##CATEGORIE##";
            }
        }

    }
}
