/*
 * Splits the long-term debts of section "250000" into a renegotiable part and a remainder, across
 * both the operation and current columns of a sub-line. Renegociable sums the renegotiable amount
 * of every long-term debt detail and stays cached until the chiffrier raises ChiffrierChanged.
 * Outside operation accounting, each formula starts from the comparative debit minus the
 * comparative credit minus that sum, and the sign of the result decides which side of each column
 * gets a value. In operation accounting, the renegotiable sum goes straight to the operation debit
 * and the current columns fall back to the base behaviour. The inverse subclass mirrors all of
 * this on the opposite sides.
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
    public class SousLigneCTDetteRenegociable 
        : SousLigneBase
        , IDisposable
    {
        private const string Section = "250000";

        private readonly IChiffrier _chiffrier;
        protected readonly ITypeComptabiliteProvider typeComptabilite;

        private Montant _result;
        private bool _resultUpdated;

        public SousLigneCTDetteRenegociable(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            _chiffrier = chiffrier ?? throw new ArgumentNullException(nameof(chiffrier));
            this.typeComptabilite = typeComptabilite;

            _resultUpdated = false;

            // Until Dispose removes this handler, the chiffrier's event holds a reference to this
            // sub-line.
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        ~SousLigneCTDetteRenegociable()
        {
            Dispose();
        }

        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultUpdated = false;
        }

        /// <summary>
        /// With ComparatifDebit 5,000, ComparatifCredit 1,000 and Renegociable 3,000, the
        /// difference is 1,000 and is credited. A negative difference gives zero here and goes to
        /// the debit instead.
        /// </summary>
        protected override Montant FormulaOperationCredit()
        {
            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                var operationCalcul = ComparatifDebit - ComparatifCredit - Renegociable;

                return operationCalcul >= Montant.Zero ? operationCalcul : Montant.Zero;
            }

            return Montant.Zero;
        }

        /// <summary>
        /// Debits a negative difference as a positive amount: if Renegociable were 6,000 in the
        /// example above, the difference would be -2,000 and the debit 2,000. In operation
        /// accounting, the whole renegotiable sum is debited.
        /// </summary>
        protected override Montant FormulaOperationDebit()
        {
            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                var operationCalcul = ComparatifDebit - ComparatifCredit - Renegociable;

                return operationCalcul < Montant.Zero ? operationCalcul * -1 : Montant.Zero;
            }

            return Renegociable;
        }

        /// <summary>
        /// Reads Renegociable once, so the test and the result use the same cached value. A
        /// negative difference returns the negated renegotiable sum, otherwise zero. Paired with
        /// FormulaCourantDebit, at most one of the two is non-zero.
        /// </summary>
        protected override Montant FormulaCourantCredit()
        {
            var renegociable = Renegociable;

            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                return (ComparatifDebit - ComparatifCredit - renegociable < Montant.Zero) ? renegociable * -1 : Montant.Zero;
            }

            return base.FormulaCourantCredit();
        }

        /// <summary>
        /// Uses the same test as the operation credit, so the renegotiable sum lands in the current
        /// debit exactly when a non-negative difference is credited in the operation column.
        /// </summary>
        protected override Montant FormulaCourantDebit()
        {
            var renegociable = Renegociable;

            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                return (ComparatifDebit - ComparatifCredit - renegociable >= Montant.Zero) ? renegociable : Montant.Zero;
            }

            return base.FormulaCourantDebit();
        }

        /// <summary>
        /// Unlike the short-term total, no detail is filtered out: every DetailDetteLongTerme in
        /// the section adds its Renegociable amount.
        /// </summary>
        protected Montant Renegociable
        {
            get
            {
                if (!_resultUpdated)
                {
                    _result = _chiffrier.Sections[Section]
                                        .SelectMany(l => l.SousLignes)
                                        .Where(sl => sl.Details is IDetails<DetailDetteLongTerme>)
                                        .SelectMany(sl => sl.Details.Cast<DetailDetteLongTerme>())
                                        .Aggregate(Montant.Zero, (m, d) => m + d.Renegociable);

                    _resultUpdated = true;
                }

                return _result;
            }
        }

        public void Dispose()
        {
            if (_chiffrier != null)
                _chiffrier.ChiffrierChanged -= ChiffrierChiffrierChanged;
        }
    }


    /// <summary>
    /// Starts from comparative credit minus comparative debit, so the operation sides swap relative
    /// to the base class. In operation accounting, the renegotiable sum goes to the operation
    /// credit.
    /// </summary>
    public class SousLigneCTDetteRenegociableInverse : SousLigneCTDetteRenegociable
    {
        public SousLigneCTDetteRenegociableInverse(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, chiffrier, entiteJuridiqueProvider)
        { }

        /// <summary>
        /// With ComparatifCredit 2,000, ComparatifDebit 1,000 and Renegociable 4,000, the
        /// difference is -3,000 and 3,000 is credited. A non-negative difference gives zero here
        /// and is debited instead.
        /// </summary>
        protected override Montant FormulaOperationCredit()
        {
            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                var operationCalcul = ComparatifCredit - ComparatifDebit - Renegociable;

                return operationCalcul < Montant.Zero ? operationCalcul * -1 : Montant.Zero;
            }

            return Renegociable;
        }

        protected override Montant FormulaOperationDebit()
        {
            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                var operationCalcul = ComparatifCredit - ComparatifDebit - Renegociable;

                return operationCalcul >= Montant.Zero ? operationCalcul : Montant.Zero;
            }

            return Montant.Zero;
        }

        /// <summary>
        /// Unlike the base class, these current columns depend only on the sign of the renegotiable
        /// sum, not on the difference. A positive or zero sum is credited as is, and a negative one
        /// is debited as a positive amount.
        /// </summary>
        protected override Montant FormulaCourantCredit()
        {
            var renegociable = Renegociable;

            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                return renegociable >= Montant.Zero ? renegociable : Montant.Zero;
            }

            return base.FormulaCourantCredit();
        }

        protected override Montant FormulaCourantDebit()
        {
            var renegociable = Renegociable;

            if (typeComptabilite.TypeComptabilite != TypeComptabilite.Operation)
            {
                return (renegociable < Montant.Zero) ? renegociable * -1 : Montant.Zero;
            }

            return base.FormulaCourantDebit();
        }
    }
}
