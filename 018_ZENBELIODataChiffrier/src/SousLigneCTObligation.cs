/*
 * Computes a sub-line's operation debit and credit from the short-term capital portion of
 * obligations in section "249000" of the chiffrier. FormulaTotal sums that portion over
 * non-renegotiable obligation details, and Manquant subtracts the sub-line's debit balance from
 * it. The operation formulas then place the gap on one side according to its sign. Total and
 * Manquant are cached, and ChiffrierChanged marks them stale so the next read recomputes them. The
 * LocAcq subclass swaps debit and credit and measures the gap against the credit balance.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLigneCTObligation 
        : SousLigneBase
        , IDisposable
    {
        private const string Section  = "249000";

        private readonly IChiffrier _chiffrier;
        private Montant _result;
        private bool _resultUpdated;
        protected readonly ITypeComptabiliteProvider typeComptabilite;

        private Montant _resultManquant;
        private Montant _resultTotal;
        private bool _resultManquantUpdated;
        private bool _resultTotalUpdated;

        public SousLigneCTObligation(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            _chiffrier = chiffrier ?? throw new ArgumentNullException(nameof(chiffrier));
            this.typeComptabilite = typeComptabilite;

            _resultUpdated = false;

            // Until Dispose removes this handler, the chiffrier's event holds a reference to this
            // sub-line.
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        ~SousLigneCTObligation()
        {
            Dispose();
        }

        /// <summary>
        /// Gathers every DetailObligation from the sub-lines of the section's lines and skips
        /// sub-lines whose details are of another type. The sequence is lazy, so each enumeration
        /// reads the chiffrier again.
        /// </summary>
        private IEnumerable<DetailObligation> GetDetails()
        {
            return _chiffrier.Sections[Section]
                             .SelectMany(l => l.SousLignes)
                             .Where(sl => sl.Details is IDetails<DetailObligation>)
                             .SelectMany(sl => sl.Details.Cast<DetailObligation>());
        }

        /// <summary>
        /// Sums the short-term capital portion of every detail from GetDetails, with no
        /// renegotiable filter, and keeps the sum once it is computed.
        /// </summary>
        private Montant Result
        {
            get
            {
                if (!_resultUpdated)
                {
                    _result = GetDetails().Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT1);
                    _resultUpdated = true;
                }

                return _result;
            }
        }

        /// <summary>
        /// Clears only the Total and Manquant flags, so the next read of either recomputes from the
        /// current chiffrier.
        /// </summary>
        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultManquantUpdated = false;
            _resultTotalUpdated = false;
        }

        /// <summary>
        /// Operation accounting credits nothing. Otherwise, with Total 4,000 and BilanDebit 5,500,
        /// Manquant is -1,500 and 1,500 is credited.
        /// </summary>
        protected override Montant FormulaOperationCredit()
        {
            if (typeComptabilite.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Montant.Zero;
            }

            var newResult = Manquant;

            return newResult < 0.00f ? -1 * newResult : Montant.Zero;
        }

        /// <summary>
        /// Operation accounting debits the whole Total. Otherwise a gap of zero or more is debited
        /// as is, so Total 4,000 against BilanDebit 2,500 gives 1,500, and a negative gap gives
        /// zero.
        /// </summary>
        protected override Montant FormulaOperationDebit()
        {
            if (typeComptabilite.TypeComptabilite == TypeComptabilite.Operation)
            {
                return Total;
            }

            var newResult = Manquant;

            return newResult < 0.00f ? Montant.Zero : newResult;
        }


        /// <summary>
        /// Only details whose Renegociable equals Montant.Zero add their CapitalPortionCT1, so
        /// renegotiable obligations stay out of the total.
        /// </summary>
        protected virtual Montant FormulaTotal()
        {
            return _chiffrier.Sections[Section]
                             .SelectMany(l => l.SousLignes)
                             .Where(sl => sl.Details is IDetails<DetailObligation>)
                             .SelectMany(sl => sl.Details.Cast<DetailObligation>())
                             .Where(d => Montant.Zero.Equals(d.Renegociable))
                             .Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT1);
        }

        /// <summary>
        /// Virtual so a subclass can measure the gap against another balance. Total is read from
        /// its cache.
        /// </summary>
        protected virtual Montant FormulaManquant()
        {
            return (Montant)(Total.Value - BilanDebit.Value);
        }

        protected Montant Total
        {
            get
            {
                if (!_resultTotalUpdated)
                {
                    _resultTotal = FormulaTotal();
                    _resultTotalUpdated = true;
                }

                return _resultTotal;
            }
        }

        private Montant Manquant
        {
            get
            {
                if (!_resultManquantUpdated)
                {
                    _resultManquant = FormulaManquant();
                    _resultManquantUpdated = true;
                }

                return _resultManquant;
            }
        }

        public void Dispose()
        {
            if (_chiffrier != null)
                _chiffrier.ChiffrierChanged -= ChiffrierChiffrierChanged;
        }
    }


    /// <summary>
    /// The swapped base methods still read Manquant, which dispatches to the override below, so the
    /// gap they split is Total minus BilanCredit. In operation accounting, Total goes to the credit
    /// side.
    /// </summary>
    public class SousLigneCTObligationLocAcq : SousLigneCTObligation
    {
        public SousLigneCTObligationLocAcq(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider juridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, chiffrier, juridiqueProvider)
        { }

        protected override Montant FormulaOperationCredit()
        {
            return base.FormulaOperationDebit();
        }

        protected override Montant FormulaOperationDebit()
        {
            return base.FormulaOperationCredit();
        }

        protected override Montant FormulaManquant()
        {
            return (Montant)(Total.Value - BilanCredit.Value);
        }
    }
}
