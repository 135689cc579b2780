using System;
using System.Linq;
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
    /// Sous ligne de court terme pour apport reporté dans la section Produits d'exploitation.
    /// </summary>
    public class SousLigneCTApportReporte : SousLigneBase, IDisposable
    {
        #region Champs

        private const string Section = "287000";

        private readonly IChiffrier _chiffrier;
        protected readonly ITypeComptabiliteProvider typeComptabilite;

        /// <summary>
        /// Cache de valeur pour le résultat du manquant.
        /// </summary>
        private Montant _resultManquant;

        /// <summary>
        /// Cache de valeur pour le résultat du total.
        /// </summary>
        private Montant _resultTotal;

        /// <summary>
        /// Indique que le cache de valeur de la valeur du manquant doit être mis à jour.
        /// </summary>
        private bool _resultManquantUpdated;

        /// <summary>
        /// Indique que le cache de valeur de la valeur du total doit être mis à jour.
        /// </summary>
        private bool _resultTotalUpdated;

        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        /// <param name="typeComptabilite">Provider de type de comptabilité.</param>
        /// <param name="ligneChiffrier">Ligne parent du chiffrier.</param>
        /// <param name="model">Modèle</param>
        /// <param name="chiffrier"><see cref="IChiffrier"/> du mandat.</param>
        /// <param name="entiteJuridiqueProvider"><see cref="IEntiteJuridiqueProvider"/> du mandat.</param>
        public SousLigneCTApportReporte(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider) : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            // The field is assigned before the null check, and the exception is thrown before the
            // handler is attached, so a failed construction leaves no subscription on the
            // chiffrier.
            if ((_chiffrier = chiffrier) == null)
            {
                throw new ArgumentNullException("chiffrier");
            }

            this.typeComptabilite = typeComptabilite;

            this._resultManquantUpdated = false;
            this._resultTotalUpdated = false;

            // The subscription lets the cached Total and Manquant be dropped whenever the
            // chiffrier changes. It also keeps this object reachable for as long as the chiffrier
            // is.
            chiffrier.ChiffrierChanged += this.ChiffrierChiffrierChanged;
        }

        /// <summary>
        /// While subscribed, the chiffrier's event holds a reference to this object, so this
        /// finalizer only runs once the chiffrier is unreachable too. Call Dispose to detach
        /// earlier.
        /// </summary>
        ~SousLigneCTApportReporte()
        {
            if (this._chiffrier != null)
            {
                this.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Méthode invoquée suite au changement dans le chiffrier.
        /// </summary>
        /// <param name="sender">Le sender de l'événement..</param>
        /// <param name="e">Les args de l'événement..</param>
        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            // Ils devront être mis a jour dés que nécessaire
            this._resultManquantUpdated = false;
            // Both caches are reset together because Manquant is derived from Total; resetting
            // only one would pair a fresh value with a stale one.
            this._resultTotalUpdated = false;
        }

        protected override Montant FormulaOperationCredit()
        {
            // In this accounting type the whole short-term total goes to the debit and nothing to
            // the credit, whatever the gap.
            if (this.typeComptabilite.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Montant.Zero;
            }

            Montant manquantResult = this.Manquant;

            // A negative gap is booked as a positive credit. Example: Total 500, BilanDebit 800
            // gives Manquant -300, so credit 300 and debit 0.
            return manquantResult < 0 ? -1 * manquantResult : Montant.Zero;
        }

        protected override Montant FormulaOperationDebit()
        {
            if (this.typeComptabilite.TypeComptabilite == TypeComptabilite.Operation)
            {
                return this.Total;
            }

            Montant manquantResult = this.Manquant;

            // A zero or positive gap goes to the debit, so exactly one side is non-zero.
            return manquantResult < 0 ? Montant.Zero : manquantResult;
        }

        /// <summary>
        /// Retourner la formule à appliquer pour trouver le résultat du total.
        /// </summary>
        /// <returns>Montant résultant de la formule.</returns>
        protected virtual Montant FormulaTotal()
        {
            // Sums PortionCourtTerme over every detail of the section's sub-lines whose Details
            // implement IDetails<DetailApportReporte>. It returns Zero when no sub-line qualifies.
            // Cast throws InvalidCastException if such a collection yields an element of another
            // type.
            return this._chiffrier.Sections[Section].SelectMany(l => l.SousLignes).Where(sl => sl.Details as IDetails<DetailApportReporte> != null)
                .SelectMany(sl => sl.Details).Cast<DetailApportReporte>().Aggregate(Montant.Zero, (m, d) => m + d.PortionCourtTerme);

        }

        /// <summary>
        /// Retourner la formule à appliquer pour trouver le résultat du manquant.
        /// </summary>
        /// <returns>Montant résultant de la formule.</returns>
        protected virtual Montant FormulaManquant()
        {
            // Gap between the computed short-term total and the balance-sheet debit already
            // present. Example: Total 1 200, BilanDebit 900 gives 300.
            return (Montant)(this.Total.Value - this.BilanDebit.Value);
        }

        protected Montant Total
        {
            get
            {
                // Computed lazily and reused until the next ChiffrierChanged, so values read in
                // between reflect the state at the first read.
                if (!this._resultTotalUpdated)
                {
                    this._resultTotal = this.FormulaTotal();
                    this._resultTotalUpdated = true;
                }
                return this._resultTotal;
            }
        }

        private Montant Manquant
        {
            get
            {
                if (!this._resultManquantUpdated)
                {
                    this._resultManquant = this.FormulaManquant();
                    this._resultManquantUpdated = true;
                }
                return this._resultManquant;
            }
        }

        public void Dispose()
        {
            this._chiffrier.ChiffrierChanged -= this.ChiffrierChiffrierChanged;
        }
    }
}
