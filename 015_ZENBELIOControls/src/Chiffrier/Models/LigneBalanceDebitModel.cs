/*
 * Wraps an ILigne so that a grid cell reads and writes its Libelle directly, without the
 * 255-character cap that LigneLibelleModel applies.
 */
using ZENBELIO.Data.Chiffrier;
using SourceGrid3;
using SourceGrid3.Cells;
using SourceGrid3.Cells.Models;

namespace ZENBELIO.Controls.Chiffrier.Models
{
    public class LigneBalanceDebitModel
    {
        private ILigne ligne;

        public LigneBalanceDebitModel(ILigne ligne)
        {
            this.ligne = ligne;
        }

        public object GetValue(CellContext cellContext)
        {
            return ligne.Libelle;
        }

        public void SetValue(CellContext cellContext, object p_Value)
        {
            // A non-string value throws InvalidCastException; null is stored as is.
            ligne.Libelle = (string)p_Value;
        }
    }
}
