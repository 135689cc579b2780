using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Logging;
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
    /// Classe de base des sous ligne des chiffriers.
    /// </summary>
    public abstract class RegularisableSousLigne : SousLigneBase, IRegularisable, IDisposable
    {
        private readonly LigneEcritureCollection lignesEcriture;

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="typeComptabilite">Provider de type de comptabilité.</param>
        /// <param name="ligneChiffrier">Ligne parent du chiffrier.</param>
        /// <param name="model">Modèle</param>
        /// <param name="entiteJuridiqueProvider"><see cref="IEntiteJuridiqueProvider"/> du mandat.</param>
        protected RegularisableSousLigne(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IEntiteJuridiqueProvider entiteJuridiqueProvider) : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            // The collection is created and owned by this sub-line, and is never replaced
            // afterwards.
            this.lignesEcriture = new LigneEcritureCollection();
            // Adding, removing or editing an entry raises OnSousLigneChanged so that dependent
            // amounts get recomputed.
            this.lignesEcriture.LigneEcritureAdded += this.EcritureSousLigneChanged;
            this.lignesEcriture.LigneEcritureRemoved += this.EcritureSousLigneChanged;
            this.lignesEcriture.LigneEcritureChanged += this.EcritureSousLigneChanged;
        }

        /// <summary>
        /// The handlers point at the collection this object owns. Dispose only detaches them, and
        /// calling it twice is harmless.
        /// </summary>
        ~RegularisableSousLigne()
        {
            this.Dispose();
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Faire le nécessaire avant de supprimer la liaison entre la ligne et le modèle.
        /// </summary>
        public override void PrepareForDelete()
        {
            // The base preparation runs first, then every journal entry of this sub-line is
            // deleted.
            base.PrepareForDelete();

            // On supprime également les lignes d'écriture
            // Il faut copier dans une liste 
            foreach (ILigneEcriture ligneEcriture in new List<ILigneEcriture>(this.lignesEcriture))
            {
                // Iterates over a snapshot: if Delete takes the entry out of lignesEcriture,
                // enumerating the live collection would fail.
                ligneEcriture.Delete();
            }
        }

        #endregion

        #region IRegularisable Members

        /// <summary>
        /// Retourner les lignes d'écriture liées à cette regularisation.
        /// </summary>
        public LigneEcritureCollection LignesEcriture
        {
            get { return this.lignesEcriture; }
        }

        /// <summary>
        /// Retourne la section de cet élément.
        /// </summary>
        public ISection RegulSection
        {
            get { return this.Ligne.Section; }
        }

        /// <summary>
        /// Retourne le numéro de ligne de cet élément.
        /// </summary>
        public string RegulNoLigne
        {
            get { return this.NoLigne; }
        }

        /// <summary>
        /// Retourne l'index de l'élément par rapport au parent [1...].
        /// </summary>
        public int RegulIndex
        {
            get { return this.Index; }
        }

        ///<summary>
        /// Retourne le libellé de cet élément.
        /// </summary>
        public string RegulLibelle
        {
            get { return this.Libelle; }
        }

        /// <summary>
        /// Retourne le code du grand livre lié à cet élément.
        /// </summary>
        public string RegulCodeGL
        {
            get { return this.CodeGL; }

        }

        /// <summary>
        /// Retourner la valeur de régularisation du débit après résumé.
        /// </summary>
        public Montant RegulResumeDebit
        {
            // Net debit after offsetting the credit. Example: debit 700, credit 250 gives 450 here
            // and 0 on the credit side. When they are equal, both sides are zero.
            get { return RegulDebit > RegulCredit ? RegulDebit - RegulCredit : Montant.Zero; }
        }

        /// <summary>
        /// Retourner la valeur de régularisation du crédit après résumé.
        /// </summary>
        public Montant RegulResumeCredit
        {
            // Net credit. Example: credit 900, debit 300 gives 600 here and 0 for
            // RegulResumeDebit.
            get { return RegulCredit > RegulDebit ? RegulCredit - RegulDebit : Montant.Zero; }
        }

        /// <summary>
        /// Retourner la valeur de régularisation du débit après résumé avec prendre en compte le filtre.
        /// </summary>
        public Montant RegulResumeFiltreDebit
        {
            get { return RegulDebit > RegulCredit ? RegulDebit - RegulCredit : Montant.Zero; }
        }

        /// <summary>
        /// Retourner la valeur de régularisation du crédit après résumé avec prendre en compte le filtre.
        /// </summary>
        public Montant RegulResumeFiltreCredit
        {
            get { return RegulCredit > RegulDebit ? RegulCredit - RegulDebit : Montant.Zero; }
        }

        /// <summary>
        /// Méthode permettant de faire le calcul de la valeur de régularisation du débit.
        /// </summary>
        /// <returns>La valeur de régularisation.</returns>
        protected override Montant FormulaRegularisationsDebit()
        {
            // SousLigneAcImmo shares its immobilization's Details, so summing them here would
            // count the same regularizations twice. Its own journal entries are always added.
            return (this is SousLigneAcImmo ? Montant.Zero : Details.Aggregate(Montant.Zero, (m, d) => m + d.RegulDebit)) + 
                   this.lignesEcriture.TotalDebit;
        }

        /// <summary>
        /// Méthode permettant de faire le calcul de la valeur de régularisation du crédit.
        /// </summary>
        /// <returns>La valeur de régularisation.</returns>
        protected override Montant FormulaRegularisationsCredit()
        {
            // Same rule as the debit side: detail regularizations are skipped for SousLigneAcImmo,
            // and journal-entry totals are always included.
            return (this is SousLigneAcImmo ? Montant.Zero : Details.Aggregate(Montant.Zero, (m, d) => m + d.RegulCredit)) +
                   this.lignesEcriture.TotalCredit;
        }

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Méthode appelée lorsqu'une écriture est modifiée.
        /// </summary>
        /// <param name="sender">Objet ayant envoyé l'événement.</param>
        /// <param name="e">Informations de l'événement.</param>
        private void EcritureSousLigneChanged(object sender, LigneEcritureEventArgs e)
        {
            // Two overloads exist so that whichever handler signature an event declares, a change
            // is forwarded the same way.
            OnSousLigneChanged();
        }

        private void EcritureSousLigneChanged(object sender, EventArgs e)
        {
            OnSousLigneChanged();
        }

        #endregion

        /// <summary>
        /// Libérer les ressources utilisées par une sous ligne.
        /// </summary>
        public virtual void Dispose()
        {
            // Detaches from the owned collection. It does not delete the entries; PrepareForDelete
            // does.
            if (this.lignesEcriture == null)
                return;
            this.lignesEcriture.LigneEcritureAdded -= this.EcritureSousLigneChanged;
            this.lignesEcriture.LigneEcritureRemoved -= this.EcritureSousLigneChanged;
            this.lignesEcriture.LigneEcritureChanged -= this.EcritureSousLigneChanged;
        }
    }
}
