/*
 * Sub-line added by the user rather than built from the model. Every constructor passes a null
 * model to EditableSousLigne, and the sealed overrides fix its label and origin flags for any
 * subclass.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLigneUser : EditableSousLigne
    {
        /// <summary>
        /// Always false, and sealed so that no subclass can report a manual label.
        /// </summary>
        public sealed override bool IsLibelleManual()
        {
            return false;
        }

        public sealed override bool IsUserSousLigne()
        {
            return true;
        }

        /// <summary>
        /// The three constructors mirror those of SousLigneStandard, except that none of them
        /// accepts a model.
        /// </summary>
        public SousLigneUser(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, null, entiteJuridiqueProvider)
        {
        }

        public SousLigneUser(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            IDetails details,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, null, details, entiteJuridiqueProvider)
        {
        }

        public SousLigneUser(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            DetailsCreator detailsCreator,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, null, detailsCreator, entiteJuridiqueProvider)
        {
        }
    }
}
