/*
 * Outside operation accounting, gives an editable sub-line the net of the operation debits and
 * credits over the chiffrier's lines, leaving out a fixed set of line numbers. Result sums
 * OperationDebit minus OperationCredit over the kept lines and caches the net until the chiffrier
 * raises ChiffrierChanged. A net of zero or more goes on the credit side and a negative net on the
 * debit side, while comparative amounts are always zero. In operation accounting, the base
 * editable formulas apply instead.
 */
using ZENBELIO.Data.Chiffrier.Model;
using ZENBELIO.Data.Entreprises;
using ZENBELIO.Data.Entreprises.Clients.Mandats;
using ZENBELIO.Data.Types;

using System;
using System.Collections.Generic;
using System.Linq;

namespace ZENBELIO.Data.Chiffrier
{
    public class SousLignePrelevement 
        : EditableSousLigne
        , IDisposable
    {
        private readonly IChiffrier _chiffrier;

        private bool _resultUpdated;
        private Montant _result;
        private Montant Result
        {
            get
            {
                // In operation accounting the cached value is zero, and the formulas below do not
                // read Result in that mode.
                if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
                {
                    if (!_resultUpdated)
                    {
                        _result = Montant.Zero;
                        _resultUpdated = true;
                    }
                }
                else
                {
                    if (!_resultUpdated)
                    {
                        // GetRows is lazy, so each of the two aggregates enumerates the chiffrier
                        // lines on its own.
                        var lignes   = GetRows();
                        var opDebit  = lignes.Aggregate(Montant.Zero, (m, l) => m + l.OperationDebit);
                        var opCredit = lignes.Aggregate(Montant.Zero, (m, l) => m + l.OperationCredit);

                        // Debits totalling 8,000 and credits totalling 5,000 give a net of 3,000.
                        _result = opDebit - opCredit;

                        _resultUpdated = true;
                    }
                }

                return _result;
            }
        }

        void IDisposable.Dispose()
        {
            _chiffrier.ChiffrierChanged -= ChiffrierChiffrierChanged;
        }

        /// <summary>
        /// Lines whose NoLigne equals one of these numbers are left out of the net computed by
        /// Result.
        /// </summary>
        private readonly string[] _ignoredLines =
        {
            "302000",
            "305000",
            "312500",
            "332500",
            "319000"
        };

        public SousLignePrelevement(ITypeComptabiliteProvider typeComptabilite, ILigne ligneChiffrier, SousLigneModel model, IChiffrier chiffrier, IEntiteJuridiqueProvider entiteJuridiqueProvider)
            : base(typeComptabilite, ligneChiffrier, model, entiteJuridiqueProvider)
        {
            _chiffrier = chiffrier ?? throw new ArgumentNullException(nameof(chiffrier));
            _resultUpdated = false;

            // Until the Dispose implementation removes this handler, the chiffrier's event holds a
            // reference to this sub-line.
            chiffrier.ChiffrierChanged += ChiffrierChiffrierChanged;
        }

        ~SousLignePrelevement()
        {
            Dispose();
        }

        /// <summary>
        /// Places the net on the side opposite to where it accumulated: the 3,000 net from the
        /// example is credited, and a zero net also returns zero here.
        /// </summary>
        protected override Montant FormulaOperationCredit()
        {
            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return base.FormulaOperationCredit();
            }
            
            return (Result >= Montant.Zero) ? Result : Montant.Zero;
        }

        /// <summary>
        /// A net of -1,200 is debited as 1,200, and a positive net gives zero here.
        /// </summary>
        protected override Montant FormulaOperationDebit()
        {
            if (TypeComptabiliteProvider.TypeComptabilite == TypeComptabilite.Operation)
            {
                return base.FormulaOperationDebit();
            }
            
            return (Result < Montant.Zero) ? -1 * Result : Montant.Zero;
        }

        /// <summary>
        /// Comparative amounts are zero in both accounting modes.
        /// </summary>
        protected override Montant FormulaComparatifCredit()
        {
            return Montant.Zero;
        }

        protected override Montant FormulaComparatifDebit()
        {
            return Montant.Zero;
        }

        /// <summary>
        /// Matching compares NoLigne against each ignored number by string equality.
        /// </summary>
        private IEnumerable<ILigne> GetRows()
        {
            return _chiffrier.Lignes.Where(l => !_ignoredLines.Any(i => i.Equals(l.NoLigne)));
        }

        private void ChiffrierChiffrierChanged(object sender, EventArgs e)
        {
            _resultUpdated = false;
        }
    }
}
