using Commons.Logging;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Sous ligne de court terme action rachetable échéant inversé.
    /// </summary>
    public class SousLigneCTActionRachetableEcheantInverse : SousLigneCTActionRachetableEcheant
    {
        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="typeComptabiliteProvider">Provider de type de comptabilité.</param>
        /// <param name="ligneChiffrier">Ligne parent du chiffrier.</param>
        /// <param name="model">Modèle</param>
        /// <param name="chiffrier"><see cref="IChiffrier"/> du mandat.</param>
        /// <param name="entiteJuridiqueProvider"><see cref="IEntiteJuridiqueProvider"/> du mandat.</param>
        public SousLigneCTActionRachetableEcheantInverse(ITypeComptabiliteProvider typeComptabiliteProvider, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider) : base(typeComptabiliteProvider, ligneChiffrier, model, chiffrier, entiteJuridiqueProvider)
        {
        }

        /// <summary>
        /// Retourner la formule à appliquer pour trouver le résultat de la ligne d'écritures comptables au crédit.
        /// </summary>
        /// <returns>Montant résultant de la formule.</returns>
        protected override Montant FormulaOperationCredit()
        {
            // The inverse variant swaps sides: the credit takes what the base class would book as
            // debit.
            return base.FormulaOperationDebit();
        }

        /// <summary>
        /// Retourner la formule à appliquer pour trouver le résultat de la ligne d'écritures comptables au débit.
        /// </summary>
        /// <returns>Montant résultant de la formule.</returns>
        protected override Montant FormulaOperationDebit()
        {
            // Mirror of the credit override: the debit takes the base class's credit amount.
            return base.FormulaOperationCredit();
        }

        /// <summary>
        /// Retourner la formule à appliquer pour trouver le résultat de manquant.
        /// </summary>
        /// <returns>Montant résultant de la formule.</returns>
        protected override Montant FormulaManquant()
        {
            // The inverse variant measures the gap against the balance-sheet credit. Example:
            // Total 1 000, BilanCredit 600 gives Manquant 400.
            return (Montant)(this.Total.Value - this.BilanCredit.Value);
        }
    }
}
