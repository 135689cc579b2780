/*
 * Computes the debit and credit of the opening-balance sub-line tied to section 300000, for the
 * operation and balance-sheet columns. In Operation mode the operation columns show the entered
 * details, and the balance-sheet columns show the summed debit and credit comparatives of the
 * section's lines, with no netting. In other modes the operation columns net the details and the
 * balance-sheet columns are zero. Each balance side is cached behind its own flag, which the
 * worksheet's ChiffrierChanged event clears through the handler the constructor subscribes.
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
    public class SousLigneSoldeDebutParticulier : EditableSousLigne, IDisposable
    {
        /// <summary>
        /// Read by direct index in Operation mode, so the worksheet must contain this section.
        /// </summary>
        private const string Section = "300000";
        private readonly IChiffrier _chiffrier;
        private bool _resultDebitUpdated;
        private bool _resultCreditUpdated;
        private Montant _resultDebit;
        private Montant _resultCredit;

        /// <summary>
        /// Unsubscribes from the worksheet's event; as an explicit member it is reached only
        /// through IDisposable.
        /// </summary>
        void IDisposable.Dispose()
        {
            _chiffrier.ChiffrierChanged -= ChiffrierChiffrierChanged;
        }

        public SousLigneSoldeDebutParticulier(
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

        ~SousLigneSoldeDebutParticulier()
        {
            Dispose();
        }

        protected override Montant FormulaOperationDebit()
        {
            #region Velocity - Operation
            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Details.OperationDebit;
            }
            #endregion Velocity - Operation

            #region Algo - Operation

            // Totals debit and credit over all details before netting. Debits of 300 against
            // credits of 100 give 200, which is shown on the debit side while credit returns zero.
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

            // Computes the same net as the debit side, but only a negative net reaches this
            // column, as its magnitude, so a net of -80 shows 80.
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
        /// In Operation mode this indexes section 300000 directly. The first call after a change
        /// sums ComparatifDebit over the section's lines and caches the total, and later calls
        /// return it.
        /// </summary>
        protected override Montant FormulaBilanDebit()
        {
            if (!_resultDebitUpdated)
            {
                _resultDebit = TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation
                                   ? _chiffrier.Sections[Section].Aggregate(Montant.Zero, (m, l) => m + l.ComparatifDebit)
                                   : Montant.Zero;

                _resultDebitUpdated = true;
            }

            return _resultDebit;
        }

        protected override Montant FormulaBilanCredit()
        {
            if (!_resultCreditUpdated)
            {
                // Outside Operation mode zero is cached, so the side still counts as computed
                // until the next change.
                _resultCredit = TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation
                                    ? _chiffrier.Sections[Section].Aggregate(Montant.Zero, (m, l) => m + l.ComparatifCredit)
                                    : Montant.Zero;

                _resultCreditUpdated = true;
            }

            return _resultCredit;
        }

        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultCreditUpdated = false;
            _resultDebitUpdated = false;
        }
    }
}
