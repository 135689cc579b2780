/*
 * Splits a partners sub-line into operation and balance-sheet debit and credit. The operation
 * columns are recomputed on every call, while each balance-sheet side has its own cached value and
 * valid flag. ChiffrierChanged clears both flags, and each side is rebuilt on its next read. The
 * constructor subscribes to that event, and the explicit Dispose unsubscribes.
 */
using System;
using System.Linq;
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

namespace ZENBELIO.Data.Chiffrier
{
    /// <summary>
    /// Opening-balance sub-line for partners. The operation columns net the entered details, and in
    /// Operation mode the balance-sheet columns come from the comparatives of section 310000.
    /// </summary>
    public class SousLigneSoldeDebutAssocies : EditableSousLigne, IDisposable
    {
        private const string Section = "310000";
        private readonly IChiffrier _chiffrier;
        /// <summary>
        /// Separate flags let one balance side be computed without the other. Both start false, so
        /// the first read of each side computes it.
        /// </summary>
        private bool _resultDebitUpdated;
        private bool _resultCreditUpdated;
        private Montant _resultDebit;
        private Montant _resultCredit;

        /// <summary>
        /// Detaches the handler from the worksheet's event; because it is explicit, it runs only
        /// through IDisposable.
        /// </summary>
        void IDisposable.Dispose()
        {
            _chiffrier.ChiffrierChanged -= ChiffrierChiffrierChanged;
        }

        public SousLigneSoldeDebutAssocies(
            ITypeComptabiliteProvider typeComptabilite,
            ILigne ligneChiffrier,
            SousLigneModel model,
            IChiffrier chiffrier,
            DetailsCreator detailsCreator,
            IEntiteJuridiqueProvider juridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, detailsCreator, juridiqueProvider)
        {
            if ((_chiffrier = chiffrier) == null)
            {
                throw new ArgumentNullException("chiffrier");
            }

            _resultCreditUpdated = false;
            _resultDebitUpdated = false;
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        ~SousLigneSoldeDebutAssocies()
        {
            Dispose();
        }

        /// <summary>
        /// Outside Operation mode the sign of the net details picks the column: a net of zero or
        /// more goes to debit, and a negative net goes to credit.
        /// </summary>
        protected override Montant FormulaOperationDebit()
        {
            #region Velocity - Operation
            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Details.OperationDebit;
            }
            #endregion Velocity - Operation

            #region Algo - Operation

            // Sums each detail's debit and credit over the enumerated details, then nets them.
            // Debits of 100 and 50 against a credit of 400 give -250, so debit shows zero and the
            // credit side shows 250.
            Montant result = Details.Aggregate(Montant.Zero, (a, b) => a + b.OperationDebit) -
                             Details.Aggregate(Montant.Zero, (a, b) => a + b.OperationCredit);
            if (result >= Montant.Zero)
            {
                return result;
            }

            return Montant.Zero;

            #endregion Algo - Operation
        }

        protected override Montant FormulaOperationCredit()
        {
            #region Velocity - Operation
            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Details.OperationCredit;
            }
            #endregion Velocity - Operation

            #region Algo - Operation

            Montant result = Details.Aggregate(Montant.Zero, (a, b) => a + b.OperationDebit) -
                             Details.Aggregate(Montant.Zero, (a, b) => a + b.OperationCredit);
            if (result < Montant.Zero)
            {
                return -1 * result;
            }

            return Montant.Zero;

            #endregion Algo - Operation
        }

        /// <summary>
        /// Computed once per change: the first call after a ChiffrierChanged rebuilds the value,
        /// and later calls return the cached one.
        /// </summary>
        protected override Montant FormulaBilanDebit()
        {
            if (!_resultDebitUpdated)
            {
                // Indexes the section directly, with no Contains check as on the shareholders
                // line, so section 310000 must exist in Operation mode. Debit and credit are kept
                // as they stand and not netted.
                _resultDebit = TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation
                                   ? _chiffrier.Sections[Section].Aggregate(Montant.Zero, (m, l) => m + l.ComparatifDebit)
                                   : Montant.Zero;

                _resultDebitUpdated = true;
            }

            return _resultDebit;
        }

        /// <summary>
        /// Mirrors the debit side using ComparatifCredit. Outside Operation mode it caches zero and
        /// still marks the side as computed.
        /// </summary>
        protected override Montant FormulaBilanCredit()
        {
            if (!_resultCreditUpdated)
            {
                _resultCredit = TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation
                                    ? _chiffrier.Sections[Section].Aggregate(Montant.Zero, (m, l) => m + l.ComparatifCredit)
                                    : Montant.Zero;

                _resultCreditUpdated = true;
            }

            return _resultCredit;
        }

        /// <summary>
        /// Resets both sides at once; neither value is recomputed until its own Formula method is
        /// next called.
        /// </summary>
        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultCreditUpdated = false;
            _resultDebitUpdated = false;
        }
    }
}
