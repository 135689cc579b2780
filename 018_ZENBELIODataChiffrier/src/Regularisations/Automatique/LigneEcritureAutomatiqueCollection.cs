/*
 * Makes every line created through this collection a LigneEcritureAutomatique, added before it is
 * returned; the sealed override keeps subclasses from changing that.
 */
using Commons;
using ZENBELIO.Data.Chiffrier.Regularisations;

namespace ZENBELIO.Data.Chiffrier.Regularisations.Automatique
{
    public class LigneEcritureAutomatiqueCollection : LigneEcritureCollection
    {
        public sealed override ILigneEcriture Create(IEcriture ecriture, IRegularisable regularisable)
        {
            var le = new LigneEcritureAutomatique(ecriture, regularisable);
            this.Add(le);
            return le;
        }
    }
}
