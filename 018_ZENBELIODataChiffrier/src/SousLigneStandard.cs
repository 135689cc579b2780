/*
 * Plain editable sub-line that adds no formulas of its own and only forwards its arguments to
 * EditableSousLigne. The three constructors differ only in how the details are supplied.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLigneStandard : EditableSousLigne
    {
        /// <summary>
        /// Passes no details source to the base.
        /// </summary>
        public SousLigneStandard(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            SousLigneModel model,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
        }

        /// <summary>
        /// Hands the base an existing details object.
        /// </summary>
        public SousLigneStandard(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            SousLigneModel model,
            IDetails details,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, details, entiteJuridiqueProvider)
        {
        }

        /// <summary>
        /// Hands the base a DetailsCreator instead of a ready details object.
        /// </summary>
        public SousLigneStandard(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            SousLigneModel model,
            DetailsCreator detailsCreator,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, detailsCreator, entiteJuridiqueProvider)
        {
        }
    }
}
