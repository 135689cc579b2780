/*
 * A ligne whose regularisation totals add the debit and credit totals of its own entry-line
 * collection to the base formulas. The add, remove and change events of that collection all call
 * OnLigneChanged, so anything that depends on the ligne is told to recompute. As an
 * IRegularisable, the ligne presents itself as a single regularised item: its section, number and
 * label come from the base class, its index is 0 and its GL code is empty. The summary amounts net
 * debit against credit, so only one side is ever nonzero.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Chiffrier.Regularisations;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Fiscal;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{

    /// <summary>
    /// Ligne de type régularisable.  Contient une liste des <see cref="ZENBELIO.Data.Chiffrier.Regularisations.LigneEcriture" />
    /// donnant le détail de la <see cref="ZENBELIO.Data.Chiffrier.Regularisations.Ecriture" /> auquel elle appartient.
    /// </summary>
    internal class LigneRegularisable : Ligne, IRegularisable
    {
        private readonly LigneEcritureCollection lignesEcriture;

        public LigneRegularisable(ISection section, ITypeComptabiliteProvider typeComptabilite, ILigneModel model, DetailsCreator detailsCreator, CategorieAmortissement defaultCategorieAmortissement,
            IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(section, typeComptabilite, model, detailsCreator, defaultCategorieAmortissement, entiteJuridiqueProvider)
        {
            // The handlers are attached here, before the collection is exposed, so every change to
            // it reaches OnLigneChanged.
            lignesEcriture = new LigneEcritureCollection();
            lignesEcriture.LigneEcritureAdded += lignesEcriture_LigneEcritureAdded;
            lignesEcriture.LigneEcritureRemoved += lignesEcriture_LigneEcritureRemoved;
            lignesEcriture.LigneEcritureChanged += lignesEcriture_LigneEcritureChanged;
        }

        /// <summary>
        /// For example, a base debit of 100 plus entry lines totalling 50 in debit gives 150.
        /// </summary>
        protected override Montant FormulaRegularisationsDebit()
        {
            return base.FormulaRegularisationsDebit() + lignesEcriture.TotalDebit;
        }

        protected override Montant FormulaRegularisationsCredit()
        {
            return base.FormulaRegularisationsCredit() + lignesEcriture.TotalCredit;
        }

        void lignesEcriture_LigneEcritureChanged(object sender, System.EventArgs e)
        {
            base.OnLigneChanged();
        }

        void lignesEcriture_LigneEcritureRemoved(object sender, LigneEcritureEventArgs e)
        {
            base.OnLigneChanged();
        }

        void lignesEcriture_LigneEcritureAdded(object sender, LigneEcritureEventArgs e)
        {
            base.OnLigneChanged();
        }
        public LigneEcritureCollection LignesEcriture
        {
            get { return lignesEcriture; }
        }

        #region IRegularisable Members

        public ISection RegulSection
        {
            get { return base.Section; }
        }

        public string RegulNoLigne
        {
            get { return base.NoLigne; }
        }

        public int RegulIndex
        {
            // The line itself is the only element adjusted, so its index is the first (0).
            get { return 0; }
        }

        public string RegulLibelle
        {
            get { return base.Libelle; }
        }

        /// <summary>
        /// This is always empty for this kind of ligne.
        /// </summary>
        public string RegulCodeGL
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Only the larger side keeps the difference. With RegulDebit 300 and RegulCredit 120, this
        /// gives debit 180 and credit 0. Equal sides give zero on both.
        /// </summary>
        public Montant RegulResumeDebit
        {
            get { return (RegulDebit <= RegulCredit) ? Montant.Zero : RegulDebit - RegulCredit; }
        }

        public Montant RegulResumeCredit
        {
            get { return (RegulCredit <= RegulDebit) ? Montant.Zero : RegulCredit - RegulDebit; }
        }

        /// <summary>
        /// The filtered variants use the same formulas as the plain summaries.
        /// </summary>
        public Montant RegulResumeFiltreDebit
        {
            get { return (RegulDebit <= RegulCredit) ? Montant.Zero : RegulDebit - RegulCredit; }
        }

        public Montant RegulResumeFiltreCredit
        {
            get { return (RegulCredit <= RegulDebit) ? Montant.Zero : RegulCredit - RegulDebit; }
        }
        #endregion
    }
}
