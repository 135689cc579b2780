/*
 * Exposes an ILigne's Libelle as a grid cell value and keeps it at most 255 characters on both
 * read and write.
 */
using ZENBELIO.Data.Chiffrier;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Models;

namespace ZENBELIO.Controls.Chiffrier.Models
{
    public class LigneLibelleModel : IValueModel
    {
        private ILigne ligne;

        public LigneLibelleModel(ILigne ligne)
        {
            this.ligne = ligne;
        }

        public object GetValue(CellContext cellContext)
        {
            // Reading also trims the stored text: a 300-character Libelle is cut to its first 255
            // on the line itself. Libelle must not be null here.
            if (ligne.Libelle.Length > 255)
            {
                ligne.Libelle = ligne.Libelle.Substring(0, 255);
            }

            return ligne.Libelle;
        }

        public void SetValue(CellContext cellContext, object p_Value)
        {
            ligne.Libelle = (string)p_Value;

            if (ligne.Libelle.Length > 255)
            {
                ligne.Libelle = ligne.Libelle.Substring(0, 255);
            }
        }
    }
}
