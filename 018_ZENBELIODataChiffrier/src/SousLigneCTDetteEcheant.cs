/*
 * Computes a sub-line's debit and credit operation amounts from the short-term portion of
 * long-term debts in section "250000" of the chiffrier. FormulaTotal sums the detail amounts.
 * Manquant subtracts the balance already on the sub-line from that sum, and the operation formulas
 * place the resulting gap on the debit or credit side according to its sign. Total and Manquant
 * are both cached, and ChiffrierChanged marks them stale so the next read recomputes them. The
 * inverse subclass swaps the two sides and measures the gap against the credit balance instead.
 */
using ZENBELIO.Data.Chiffrier.Details;
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

using System;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLigneCTDetteEcheant 
        : SousLigneBase
        , IDisposable
    {
        private const string Section  = "250000";
        private const string DetteLtEcheantACT = "245500";

        private readonly IChiffrier _chiffrier;
        protected readonly ITypeComptabiliteProvider typeComptabilite;

        private Montant _resultManquant;
        private Montant _resultTotal;
        private bool _resultManquantUpdated;
        private bool _resultTotalUpdated;

        public SousLigneCTDetteEcheant(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            // A null chiffrier throws here, before the event subscription below, so the handler is
            // never attached to a null source.
            _chiffrier = chiffrier ?? throw new ArgumentNullException(nameof(chiffrier));
            this.typeComptabilite = typeComptabilite;

            _resultManquantUpdated = false;
            _resultTotalUpdated = false;

            // Until Dispose removes this handler, the chiffrier's event holds a reference to this
            // sub-line.
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        ~SousLigneCTDetteEcheant()
        {
            Dispose();
        }

        /// <summary>
        /// Only clears the flags, so the next read of Total or Manquant recomputes from the current
        /// chiffrier.
        /// </summary>
        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultManquantUpdated = false;
            _resultTotalUpdated = false;
        }

        /// <summary>
        /// Operation accounting credits nothing. Otherwise a negative gap is credited as a positive
        /// amount: with Total 10,000 and BilanDebit 12,000, Manquant is -2,000 and the credit is
        /// 2,000.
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
        /// Operation accounting debits the full Total. Otherwise a gap of zero or more is debited
        /// as is, so Total 10,000 against BilanDebit 7,000 gives 3,000, and a negative gap gives
        /// zero; at most one side is non-zero.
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
        /// renegotiable debts stay out of the total. Sub-lines holding other detail types are
        /// skipped.
        /// </summary>
        protected virtual Montant FormulaTotal()
        {
            return _chiffrier.Sections[Section]
                             .SelectMany(l => l.SousLignes)
                             .Where(sl => sl.Details is IDetails<DetailDetteLongTerme>)
                             .SelectMany(sl => sl.Details.Cast<DetailDetteLongTerme>())
                             .Where(d => Montant.Zero.Equals(d.Renegociable))
                             .Aggregate(Montant.Zero, (m, d) => m + d.CapitalPortionCT1);
        }

        /// <summary>
        /// Total is read through its cache, so the detail sum is computed at most once between
        /// chiffrier changes.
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
    /// The base methods read Manquant, which dispatches to the FormulaManquant override below, so
    /// the swapped sides split Total minus BilanCredit. In operation accounting, Total lands on the
    /// credit side.
    /// </summary>
    public class SousLigneCTDetteEcheantInverse : SousLigneCTDetteEcheant
    {
        public SousLigneCTDetteEcheantInverse(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, chiffrier, entiteJuridiqueProvider)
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
